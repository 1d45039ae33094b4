/*
 * Runs the main menu. On Start it claims the static instance if none is set and turns on both mode
 * buttons and their "laydar" child objects. Only in the MainMenu scene, it then shows either the
 * daily gift panel or the event web view. The single-play and table-room handlers turn off the
 * matching child object before loading their scene, so they rely on Start having found those
 * children. UpdateUserInfo and UpdateShopEvent pass updates on to the HUD panel and the shop event
 * object, and each skips a null reference.
 */
using UnityEngine;

public class FHMainMenuPanel : MonoBehaviour 
{
	public UIButton SingleMode;
	public UIButton BattleMode;
	public GameObject shopEventObject;

	int nMode;

	public FHPlayerHudPanel uiUser;

	public EventController eventController;

	GameObject SingleTween;
	GameObject BattleTween;

	bool enterOnPressBackBtn = false;

	public static FHMainMenuPanel instance;

	void Start () 
	{
		// The first instance to start keeps the slot; a later copy still runs but is not the one
		// reached through instance.
		if (FHMainMenuPanel.instance == null) 
			FHMainMenuPanel.instance = this;

		nMode = 1;


		if(SingleMode != null && BattleMode != null)
		{

            SingleMode.enabled = true;
            BattleMode.enabled = true;

            SingleTween = SingleMode.transform.FindChild("Bg").transform.FindChild("laydar").gameObject;
            SingleTween.SetActive(true);

            BattleTween = BattleMode.transform.FindChild("Bg").transform.FindChild("laydar").gameObject;
            BattleTween.SetActive(true);

        }

        if (SingletonMono<FHSceneManager>.instance.GetCurrentSceneName() == "MainMenu")
        {

			// The daily bonus flag is cleared as it is used, so the gift panel takes the slot
			// once; otherwise the event web view is tried.
			if (FHNetworkManager.IsDailyBonus) {
				FHNetworkManager.IsDailyBonus = false;
				GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiDailyGift);
			} else {
				ShowEventWebView();
			}

        }
	}
	
	void LoadTablesScene()
	{
		BattleTween.SetActive(false);
		SingletonMono<FHSceneManager>.instance.LoadSceneWithLoading("TablesRoom");
	}

	public void OnOnlinePlayClick()
	{
		LoadTablesScene ();
	}
	
	public	void	OnBFSinglePlayClick()
	{
		SingleTween.SetActive(false);
		SingletonMono<FHSceneManager>.instance.LoadSceneWithLoading("singlelobby");
	}
	
	public	void	UpdateShopEvent(bool isEvent)
	{
		if (shopEventObject != null)
		{
			shopEventObject.SetActive(isEvent);
		}
	}
	
	public	void	UpdateUserInfo()
	{
		if (uiUser != null)
		{
			uiUser.UpdateUI ();
		}
	}

	public void ShowShop()
	{
		GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFShopHandler);
	}

	public void OnPressBackBtn()
	{
		SingletonMono<FHSceneManager>.instance.BackToPreviousScene();
	}

	public void ShowEventWebView()
	{
		// IsShowEvent stays true after the first showing, so the event opens only once until that
		// flag is reset elsewhere.
		if(eventController != null && !FHNetworkManager.IsShowEvent)
		{
			FHNetworkManager.IsShowEvent = true;
			eventController.ShowEvent();
		}
	}
}
