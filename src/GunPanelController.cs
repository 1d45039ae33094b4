/*
 * Shows the icon of the player's current gun and rebuilds it when the profile's gun ID changes,
 * which is checked each fixed step. The icon comes from the gun's sample prefab: its barrel sprite
 * is registered with the gun sprite manager and copied into the UITexture. Guns whose info ID is
 * 10000 or more also start a clock to their expiry, which requests the gun list when it runs out.
 */
using UnityEngine;

public class GunPanelController : MonoBehaviour
{
    public UITexture icon;

    public ClockController clockController;

    private int currentId;

    public void Start()
    {
        currentId = SingletonMono<FHPlayerProfile>.instance.currentGunID;
        ChangeGunByID(currentId);
    }

    public void OnGunClick()
    {
        GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFGunInventory);
    }

    public void ChangeGunByID(int id)
    {
        // An ID of 0 leaves the current icon and clock as they are.
        if (id == 0) return;
        Debug.LogWarning("change to id : " + id);
        ConfigGunPropertiesRecord configGun = ConfigManager.configGunProperties.GetGunPropertiesByGunID(id);
        ConfigGunInfoRecord gunInfo = ConfigManager.configGunInfo.GetGunInfoByID(configGun.guninfoid);
        if (gunInfo != null)
        {
            FHGun gun = SingletonMono<FHGunManager>.instance.LoadGunSamplePrefab(gunInfo.gunprefabname);
            PackedSprite gunIcon = gun.barrelSprite.transform.GetComponent<PackedSprite>();
            SingletonMono<FHGunManager>.instance.gunSpriteManager.AddSprite(gunIcon);
            FHUtils.ImportSpriteToTexture(gunIcon, icon);
            if (gunInfo.guninfoid >= 10000)
            {
                GunData gunData = SingletonMono<FHPlayerProfile>.instance.GetGunByID(id);
                // The time left is the expire time minus the seconds since login, so an expiry of
                // 5000 at 4200 gives 800.
                clockController.SetTime(gunData.expireTime - Singleton<TimeManager>.instance.TimeFromLogin,
                    ()=>{
                        FHHttpClient.GunRequest.GetListGun((response)=>{
                            if(response.resultCode == 200){
                                Debug.LogWarning("ok");
                            }
                        });
                    });
            }
        }
    }

    public void FixedUpdate()
    {
        // Compares with the last shown ID, so the icon is rebuilt only when the ID changes, not on
        // every step.
        if (currentId != SingletonMono<FHPlayerProfile>.instance.currentGunID)
        {
            currentId = SingletonMono<FHPlayerProfile>.instance.currentGunID;
            ChangeGunByID(currentId);
        }
    }
}
