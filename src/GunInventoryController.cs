using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gun inventory dialog: one card per owned gun. Clicking a card selects it; choosing the
/// selected card makes it the current gun.
/// </summary>
public class GunInventoryController : UIBaseDialogHandler
{
    public GameObject itemPrefab;
    public UIGrid grid;
    private List<GunItemController> items = new List<GunItemController>();
    private GunItemController selectedItem;

    public override void OnBeginShow(object parameter)
    {
        base.OnBeginShow(parameter);
        for (int i = 0; i < items.Count; i++)
        {
            DestroyImmediate(items[i].gameObject);
        }
        items.Clear();
        selectedItem = null;
        FHPlayerProfile profile = SingletonMono<FHPlayerProfile>.instance;
        foreach (GunData data in profile.gunDicts.Values)
        {
            GameObject itemObject = Instantiate(itemPrefab, grid.transform);
            itemObject.SetActive(true);
            GunItemController item = itemObject.GetComponent<GunItemController>();
            item.Setup(this, data);
            bool isCurrent = data.gunid == profile.currentGunID;
            item.SetCurrentGun(isCurrent);
            if (isCurrent)
            {
                selectedItem = item;
                item.ActiveTutorial(profile.tutorialGun);
            }
            items.Add(item);
        }
        grid.Reposition();
    }

    /// <summary>
    /// The clicked card has already made itself active; the others are switched off.
    /// </summary>
    public void SelectGun(int gunid)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].gunUpgradeData.data.gunid == gunid)
            {
                selectedItem = items[i];
            }
            else
            {
                items[i].SetCurrentGun(false);
            }
        }
    }

    public void ChooseGun()
    {
        SingletonMono<FHPlayerProfile>.instance.currentGunID = selectedItem.gunUpgradeData.data.gunid;
        FHHttpClient.GunRequest.ChooseGun(selectedItem.gunUpgradeData.data.gunid);
        OnClose();
    }

    /// <summary>
    /// Called by a card after its upgrade, before the profile is updated: the upgrade tutorial is done.
    /// </summary>
    public void FinishUpgrade()
    {
        FHPlayerProfile profile = SingletonMono<FHPlayerProfile>.instance;
        profile.tutorialGun = false;
        profile.finishTutorialGun = true;
        for (int i = 0; i < items.Count; i++)
        {
            items[i].ActiveTutorial(false);
        }
    }

    public void OnClose()
    {
        GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFGunInventory);
    }
}
