/*
 * Menu buttons call these handlers, and each public Show method opens one panel held by the
 * GuiManager singleton through the static GuiManager.ShowPanel. Start and Update are empty.
 */
using UnityEngine;

public class BFMenuPanelController : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowShop()
    {
        GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFShopHandler);
    }

	public	void	ShowRanking()
	{
		GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFRanking);
	}

    public void ShowOption()
    {
        GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFOption);
    }

    public void ShowDaily()
    {
        // Opens the same guiDailyGift panel that FHMainMenuPanel.Start opens when a daily bonus is
        // pending.
        GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiDailyGift);
    }

    public void ShowMission()
    {
        GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFMission);
    }

    public void ShowFriend()
    {
        GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFFacebook);
    }

    public void ShowBox()
    {
        GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFBox);
    }
}
