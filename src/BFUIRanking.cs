/// <summary>
/// The ranking dialog: its tabs report clicks here, and the chosen tab shows as selected.
/// </summary>
public class BFUIRanking : UIBaseDialogHandler
{
    public UIRankingTabController[] tabs;
    public BFRankingType currentType;

    public override void OnInit()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].Setup(this);
        }
    }

    public override void OnBeginShow(object parameter)
    {
        base.OnBeginShow(parameter);
        OnClickTab(currentType);
    }

    public void OnClickTab(BFRankingType rankType)
    {
        currentType = rankType;
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetEnable(rankType);
        }
    }

    public void OnClose()
    {
        GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFRanking);
    }
}
