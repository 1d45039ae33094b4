/*
 * Represents one gun entry in a chest preview. Setup resolves the gun id from the card data, loads
 * that gun's prefab and copies its barrel sprite into the icon texture. Active shows or hides the
 * entry together with its count label.
 */
using UnityEngine;

public class CFChestGunItemChestController : MonoBehaviour
{
    
    public UITexture icon;

    public UILabel gunLabel;

    public UILabel gunLevel;

    public GameObject gunlevelObject;

    string gunCount;

    public void Setup(CardChestData cardData)
    {
        gunCount = cardData.min;

        gunlevelObject.SetActive(false);

        // int.Parse throws if the card's gun field is not a number.
        int gunID = int.Parse(cardData.gun);

        // Ids above 10000 go through gun properties, which show the level badge and swap in that
        // record's guninfoid; lower ids are used directly as gun info ids.
        if (gunID > 10000)
        {
            ConfigGunPropertiesRecord configGunProperty = ConfigManager.configGunProperties.GetGunPropertiesByGunID(gunID);

            gunlevelObject.SetActive(true);

            gunLevel.text = configGunProperty.level.ToString();

            gunID = configGunProperty.guninfoid;
            
        }

        ConfigGunInfoRecord gunInfo = ConfigManager.configGunInfo.GetGunInfoByID(gunID);

        // Without a matching info record the icon keeps whatever texture it already had.
        if (gunInfo !=null)
        {
            FHGun gunSample = FHGunManager.instance.LoadGunSamplePrefab(gunInfo.gunprefabname);

            PackedSprite gunSprite = gunSample.barrelSprite.transform.GetComponent<PackedSprite>();

            FHGunManager.instance.gunSpriteManager.AddSprite(gunSprite);

            FHUtils.ImportSpriteToTexture(gunSprite, icon);
        }
    }

    public void Active(bool isActive)
    {
        this.gameObject.SetActive(isActive);
        
		this.gunLabel.text = gunCount;
		
		// The count text is shown only while the entry is active.
		this.gunLabel.text = isActive ?this.gunCount.ToString():string.Empty;
    }

}
