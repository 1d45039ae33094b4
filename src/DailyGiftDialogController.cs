using System.Collections.Generic;

/// <summary>
/// The daily gift dialog (guiDailyGift): one row per day of the run of daily logins with its gold;
/// days up to today are ticked as collected, today is marked, days already passed are dimmed.
/// </summary>
public class DailyGiftDialogController : UIBaseDialogHandler
{
    public List<UIDailyGiftItem> items = new List<UIDailyGiftItem>();

    public override void OnBeginShow(object parameter)
    {
        FHPlayerProfile profile = SingletonMono<FHPlayerProfile>.instance;
        for (int i = 0; i < items.Count; i++)
        {
            int day = i + 1;
            items[i].UpdateInfo(day, (int)BoxType.Gold, i < profile.dailyBonusGolds.Count ? (int)profile.dailyBonusGolds[i] : 0);
            items[i].SetCurrent(day == profile.dailyBonusDay);
            items[i].SetCollected(day <= profile.dailyBonusDay);
            items[i].Enable(day >= profile.dailyBonusDay);
        }
    }

    public void OnCloseClick()
    {
        GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiDailyGift);
    }
}
