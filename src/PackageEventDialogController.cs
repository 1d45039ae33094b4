/*
 * Package-event popup whose title and description are localised formats filled with the player's
 * level. Closing with the toggle on saves today's day of month. The shop button closes first, so
 * that choice is saved, then opens the shop on the package page.
 */
using System;
using UnityEngine;

public class PackageEventDialogController : UIBaseDialogHandler
{
    public UIToggle dontShowToggle;
    public UILabel titleLabel;
    public UILabel descriptionLabel;

    public override void OnBeginShow(object parameter)
    {
        base.OnBeginShow(parameter);
        titleLabel.text = String.Format(ManualSingletonMono<FHLocalization>.instance.GetString(3212),
            SingletonMono<FHPlayerProfile>.instance.level);
        descriptionLabel.text = String.Format(ManualSingletonMono<FHLocalization>.instance.GetString(3213),
            SingletonMono<FHPlayerProfile>.instance.level);
    }

    public void OnShopClick()
    {
        OnCloseClick();
        GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFShopHandler, BFShopContentType.SelectPackagePack);
    }

    public void OnDontShowClick()
    {
        Debug.LogWarning(" on don't show " + dontShowToggle.value);
    }

    public void OnCloseClick()
    {
        if (dontShowToggle.value)
        {
            // Only the day of the month is stored, e.g. 14 for the fourteenth of any month.
            SavedSettings.instance.dontShowPackageDay = DateTime.Now.Day;
            SavedSettings.Save();
        }
        GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiPackageEvent);
    }
}
