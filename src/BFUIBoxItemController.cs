using UnityEngine;

/// <summary>
/// A gift row of the gift box. A gold gift is taken through the Big/Small mini-game, which pays it
/// out (at once if the player stops); other gifts are taken from the server, and a chest then opens
/// to show what it gave. Taking a gift ends the gift tutorial.
/// </summary>
public class BFUIBoxItemController : MonoBehaviour
{
    public GameObject getButton;
    public GameObject tutorialObject;
    public UILabel valueLabel;
    private BFUIBox box;
    private BoxItemInfo item;

    public void Setup(BFUIBox box, BoxItemInfo item)
    {
        this.box = box;
        this.item = item;
        valueLabel.text = item.value.ToString();
        ActiveTutorial(false);
    }

    public void ActiveTutorial(bool active)
    {
        tutorialObject.SetActive(active);
    }

    public void OnGetClick()
    {
        SavedSettings.instance.finishGiftTutorial = true;
        SavedSettings.Save();
        box.arrowController.gameObject.SetActive(false);
        if (item.type == BoxType.Gold)
        {
            GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFMiniGame, item.id + "$$" + item.value);
            box.RemoveBoxItem(this);
            return;
        }
        box.ShowWaiting(true);
        FHHttpClient.BoxItem.ReceiveGift(item.id, delegate (ReceiveGiftResponse response)
        {
            box.ShowWaiting(false);
            if (response.resultCode != FHHttpClient.OK)
            {
                SingletonMono<GuiManager>.instance.ShowError(response.resultCode, null);
                return;
            }
            box.RemoveBoxItem(this);
            FHPlayerProfile profile = SingletonMono<FHPlayerProfile>.instance;
            if (!box.isChestBox(item.type))
            {
                profile.gold = response.gold;
                profile.ruby = response.ruby;
                profile.heart = response.heart;
                return;
            }
            // The chest's gold is added when the open-chest dialog shows it.
            foreach (GunChestData gun in response.chest.gunChestDatas)
            {
                fillGunCard(gun, profile);
            }
            FHHttpClient.GunRequest.GetListGun(delegate (GetGunsResponse guns) { });
            GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFOpenChest, response.chest);
        });
    }

    /// <summary>Card look and progress from the config and the owned gun of the same kind (ids above 10000 are gun property ids).</summary>
    static void fillGunCard(GunChestData card, FHPlayerProfile profile)
    {
        int infoID = card.gunID > 10000 ? ConfigManager.configGunProperties.GetGunPropertiesByGunID(card.gunID).guninfoid : card.gunID;
        ConfigGunInfoRecord info = ConfigManager.configGunInfo.GetGunInfoByID(infoID);
        GunData owned = null;
        foreach (GunData gun in profile.gunDicts.Values)
        {
            if (gun.guninfo != null && gun.guninfo.guninfoid == infoID) owned = gun;
        }
        card.gunPrefab = info.gunprefabname;
        card.gunNameID = info.nameid;
        card.gunlevel = owned == null ? 1 : owned.Gunproperties.level;
        card.gunInvenCount = owned == null ? 0 : owned.count;
        ConfigGunUpgradeRecord next = ConfigManager.configGunUpgrade.GetGunUpgradeByRarity(info.gunrarityid, card.gunlevel + 1);
        card.gunRequire = next == null ? 0 : next.upgraderequire;
    }
}
