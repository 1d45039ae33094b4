/*
 * Drives the shop dialog: it loads six shop categories from the server, builds one tab and one
 * content pane per pack content, and handles ruby purchases, gifts and store in-app purchases.
 * Opening the dialog calls showItems, which on an empty or partial item dictionary starts
 * loadingShopData; its six asynchronous replies fill dictShopItems under a lock until all six are
 * present, then showItems builds the tabs. Purchases go through selectedShopItem, which the buy
 * methods set and purchaseItemFinish clears after showing the result. ChangeStatus swaps the main
 * view for a waiting view while a request is pending and restores the tab layout afterward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BFPurchase;

public class BFUIShopController : UIBaseDialogHandler
{
    /// <summary>
    /// Number of category replies that must be stored before the tabs are built; it matches the six
    /// requests loadingShopData sends.
    /// </summary>
    public const int TOTAL_SHOP = 6;

    #region PRIVATE_VARIABLES
    const int BUILD_ID = 0;
    private BFShopContentType currentShoptype;
    /// <summary>
    /// Filled by showItems in the same order as packContents, so index i of both lists refers to
    /// the same tab and pane.
    /// </summary>
    private List<UIShopTabController> tabControllers = new List<UIShopTabController>();

    private int countLoaded;
    private ShopItem selectedShopItem;
    private string tempCurrentPurchaseID;

    public GameObject waitingObject;
    private bool isLoading;
    /// <summary>
    /// Guards isLoading and dictShopItems, which the request callbacks read and change.
    /// </summary>
    private object LOCK = new object();

    /// <summary>
    /// Items per category as returned by the server; each category can be stored only once per
    /// load.
    /// </summary>
    private Dictionary<BFShopContentType, List<ShopItem>> dictShopItems = new Dictionary<BFShopContentType, List<ShopItem>>();
    #endregion
    #region PUBLIC_VARIABLES
    public List<ShopPackContent> packContents;
    public GameObject main;	
	
	public BFUICoinPack			selectCoinPack;
	public BFUIRubyPack			selectRubyPack;
	public BFUIHeartPack		selectHeartPack;
	
	/// <summary>
	/// Categories whose reply was flagged as an event; each tab is told whether its category is in
	/// this list.
	/// </summary>
	public List<BFShopContentType> eventsList;
	
	/// <summary>
	/// Store product IDs bought successfully while this dialog exists, each recorded once.
	/// </summary>
	public List<string> purchaseListIDs    = new List<string>();
	public GameObject status;
	public GameObject confirmAlert;
	public GameObject tabs;
	public UILabel coinLabel;
	public UILabel diamondLabel;
	
	private string paymentDialogTitle;
	
	private float tabHeight;
	public UIButton freeGoldButton;
    public static BFUIShopController instance;
    #endregion
    /// <summary>
    /// Starts a fresh load: resets the counter, the dictionary and the event list, hides every pack
    /// pane and sends one request per category, all sharing loadingShopDataFinished as the reply
    /// handler. Setting isLoading shows the waiting object through Update until loading ends.
    /// </summary>
    private void loadingShopData()
    {
        this.countLoaded = 0;
        isLoading = true;

        this.dictShopItems = new Dictionary<BFShopContentType, List<ShopItem>>();
        this.eventsList = new List<BFShopContentType>();
        foreach(var item in packContents){
            item.gameObject.SetActive(false);
        }

        FHHttpClient.ShopRequest.GetListItemRequest(BFShopContentType.SelectCoinPack, new Action<ShopDataResponse>(this.loadingShopDataFinished));
        FHHttpClient.ShopRequest.GetListItemRequest(BFShopContentType.SelectHeartPack, new Action<ShopDataResponse>(this.loadingShopDataFinished));
        FHHttpClient.ShopRequest.GetListItemRequest(BFShopContentType.SelectRubyPack, new Action<ShopDataResponse>(this.loadingShopDataFinished));

        FHHttpClient.ShopRequest.GetListItemRequest(BFShopContentType.SelectChestPack, new Action<ShopDataResponse>(this.loadingShopDataFinished));
        FHHttpClient.ShopRequest.GetListItemRequest(BFShopContentType.SelectPackagePack, new Action<ShopDataResponse>(this.loadingShopDataFinished));
        FHHttpClient.ShopRequest.GetListItemRequest(BFShopContentType.SelectSpecialPack, new Action<ShopDataResponse>(this.loadingShopDataFinished));
       
    }

    private void loadingShopDataFinished(ShopDataResponse response)
    {
        // Handles one category reply. Replies arriving after isLoading was cleared, by a completed
        // load or by an earlier failure, are ignored.
        lock (LOCK)
        {
            if (isLoading)
            {
                // The first failed reply aborts the whole load: stored items are dropped and the
                // error dialog's handler restarts loading from scratch.
                if (response.resultCode != FHHttpClient.OK)
                {
                    isLoading = false;
                    if (this.dictShopItems != null)
                    {
                        this.dictShopItems.Clear();
                    }
                    SingletonMono<GuiManager>.instance.ShowError(response.resultCode, (result) => {
                        this.loadingShopData();
                        return true;
                    });
                }
                else
                {
                    if (response.isEvent)
                    {
                        this.eventsList.Add(response.shopType);
                    }
                    if (this.dictShopItems == null)
                    {
                        this.dictShopItems = new Dictionary<BFShopContentType, List<ShopItem>>();
                    }
                    // A category already stored is logged and the method returns before the
                    // completion check, so this reply does not count.
                    if (this.dictShopItems.ContainsKey(response.shopType))
                    {
                        Debug.LogError("contain key :");
                        return;
                    }
                    this.dictShopItems.Add(response.shopType, response.shopItems);
                }
                Debug.LogWarning("loading shop data finish : " + dictShopItems.Count);
                // Example: after the fifth distinct category Count is 5 and nothing happens; the
                // sixth makes it 6, loading ends and the tabs are built.
                if (this.dictShopItems.Count >= TOTAL_SHOP)
                {
                    isLoading = false;

                    this.showItems();
                }
            }
        }
    }

    /// <summary>
    /// Mirrors isLoading onto the waiting object every frame, so the callbacks only need to change
    /// the flag.
    /// </summary>
    void Update()
    {
        waitingObject.SetActive(isLoading);   
    }

    public override void OnInit()
    {
        // Caches the localized title used by every payment result dialog.
        this.paymentDialogTitle = ManualSingletonMono<FHLocalization>.instance.GetString(2009);
        this.tabControllers.Clear();
    }

    private void showItems()
    {
        // Fewer than four stored categories, as on first opening with an empty dictionary, means
        // data is not ready: the dictionary is cleared and a new load starts, whose completion
        // calls back into this method.
        if (dictShopItems == null || dictShopItems.Count < 4)
        {
			dictShopItems.Clear();
            this.loadingShopData();
			return ;
		}
		Debug.LogWarning("show item : " + dictShopItems.Count);
		
		if (tabs == null)
		{
			return ;
		}	
        tabControllers.Clear();
        for (int i = 0; i < packContents.Count; i++)
        {
            ShopPackContent content = packContents[i];
            // Pane index i expects a child named Tab followed by i under tabs, for example Tab0 to
            // Tab5 for six panes.
            UIShopTabController tabController = tabs.transform.FindChild("Tab"+i).gameObject.GetComponent<UIShopTabController>();
            tabControllers.Add(tabController);
            tabController.Setup(this, content.ShopType, this.eventsList.Contains(content.ShopType));

            List<ShopItem> shopItems = null;
            // A category with no stored reply yields null, which is passed to the pane as is.
            this.dictShopItems.TryGetValue(content.ShopType, out shopItems);
            content.Setup(this, shopItems);
        }
		// reset ui
		resetGUI();
    }

    /// <summary>
    /// Registers this dialog as the static instance when none is set, shows the player's balances,
    /// picks the requested category or falls back to coins, hides the tabs and then calls
    /// showItems, which either builds the tabs from loaded data or starts loading.
    /// </summary>
    public override void OnBeginShow(object parameter)
    {
        if (BFUIShopController.instance == null) BFUIShopController.instance = this;
		// The format 0,0 adds the current culture's group separators, so 1234567 shows as
		// 1,234,567 under an English culture.
		coinLabel.text = SingletonMono<FHPlayerProfile>.instance.gold.ToString("0,0");
        diamondLabel.text = SingletonMono<FHPlayerProfile>.instance.ruby.ToString("0,0");
		
        if (parameter != null && parameter is BFShopContentType)
        {
            Debug.LogWarning(parameter.ToString());
            this.currentShoptype = (BFShopContentType)parameter;
        }
        else
        {
            this.currentShoptype = BFShopContentType.SelectCoinPack;
        }
		
        this.reset();
        this.showItems();
    }

    private void reset()
    {
        // Without includeInactive, only tab controllers that are currently active are found and
        // hidden.
        foreach (var item in tabs.GetComponentsInChildren<UIShopTabController>())
        {
            item.gameObject.SetActive(false);
        }
    }

    public override void OnBeginHide(object parameter)
    {
        Debug.LogWarning("onbegin hide shop");
        base.OnBeginHide(parameter);
        // Clears the static reference only if it still points to this dialog, so another
        // registered instance is left alone.
        if (BFUIShopController.instance == this)
        {
            BFUIShopController.instance = null;
        }
    }
	
	public void OnTabClick(UIShopTabController item)
	{
		// Clicking the tab that is already current does nothing.
		if (this.currentShoptype != item.ShopType)
		{ 
			setContentByType(item.ShopType);
		}
	}
	
	private void setContentByType(BFShopContentType shopType)
	{
		currentShoptype = shopType;		
		setContentByType();
	}
	
	private void setContentByType()
	{
		// Highlights the tab matching currentShoptype and activates the matching pane; it relies
		// on tabControllers holding at least one entry per pack content, which showItems provides.
		for (int i = 0; i < packContents.Count; i++)
		{
            tabControllers[i].SetEnableByShopType(currentShoptype);
            ShopPackContent content = packContents[i];
            content.Active(currentShoptype);		
        }
	}
	
	
	public void OnBtnClose()
	{
		GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFShopHandler);
	}
	
	/// <summary>
	/// Reset button & tab & scrollbar
	/// </summary>
	private void resetGUI()
	{
		setContentByType();
	}
	
	#region CONFIRM_ALERT
	/// <summary>
	/// buy item by using ruby
	/// </summary>
	public void showConfirmAlert(string text, float ruby)
	{
		// Plays the scale-in tween and fills the Description label and the Button's Label child
		// with the text and ruby price; the accept button is re-enabled because AcceptConfirm
		// disables it after each use.
		confirmAlert.GetComponent<TweenScale>().PlayForward();
		UILabel description = confirmAlert.transform.FindChild("Description").GetComponent<UILabel>();
		UIButton acceptButton = confirmAlert.transform.FindChild("Button").GetComponent<UIButton>();
		UILabel price = acceptButton.transform.FindChild("Label").GetComponent<UILabel>();
		acceptButton.isEnabled = true;
		description.text = text;
		price.text = ruby.ToString();
		confirmAlert.gameObject.SetActive(true);
	}
	
	public void AcceptConfirm()
	{
        // Buys selectedShopItem with rubies. If the profile's rubies are below the price, a ruby
        // purchase suggestion is shown instead of a request; otherwise the waiting view is shown
        // and the purchase request is sent.
        if (this.selectedShopItem != null)
        {
            if (SingletonMono<FHPlayerProfile>.instance.ruby < this.selectedShopItem.price)
            {
                string str = ManualSingletonMono<FHLocalization>.instance.GetString(3079);
                SingletonMono<GuiManager>.instance.ShowRubyPurchaseSuggest(str);
            }
            else
            {
                ChangeStatus(true);
                FHHttpClient.ShopRequest.PurchaseItemRequest(this.selectedShopItem.id.ToString(), (status, purchaseData) =>
                {
                    // On status 200 the server's gold, ruby and heart totals replace the local
                    // profile and are saved; any status is then passed to purchaseItemFinish,
                    // which reads selectedShopItem when the reply arrives.
                    if (status == 200)
                    {
                        Debug.LogWarning("gold after purchase : " + purchaseData.gold);
                        SingletonMono<FHPlayerProfile>.instance.gold = purchaseData.gold;
                        SingletonMono<FHPlayerProfile>.instance.ruby = purchaseData.ruby;
                        SingletonMono<FHPlayerProfile>.instance.heart = purchaseData.heart;
                        SingletonMono<FHPlayerProfile>.instance.ForceSave();
                    }
                    this.purchaseItemFinish(status, this.selectedShopItem, string.Empty);
                });                
            }
        }
        else
        {
            // With no selected item the method returns here, so the alert stays open.
            Debug.LogError("selected item error");
            return;
        }
		CloseConfirmAlert();
		// The accept button stays disabled until showConfirmAlert runs again, so repeated presses
		// do not send more requests.
		UIButton acceptButton = confirmAlert.transform.FindChild("Button").GetComponent<UIButton>();
		acceptButton.isEnabled = false;
	}
	
	public void CloseConfirmAlert()
	{
		// Only an active alert is tweened out; the coroutine deactivates it after the tween's
		// duration so the reverse animation can finish first.
		if(confirmAlert.activeSelf == true)
        {
			confirmAlert.GetComponent<TweenScale>().PlayReverse();
			StartCoroutine(this.OnClosedConfirmAlert());
		}
	}
	
	IEnumerator OnClosedConfirmAlert()
	{
		yield return new WaitForSeconds(confirmAlert.GetComponent<TweenScale>().duration);
		confirmAlert.SetActive(false);
	}
	#endregion CONFIRM_ALERT
	

	
	/// <summary>
	/// Called when [buy item finish].
	/// </summary>
	private void purchaseItemFinish(int code, ShopItem item, string nickname="")
	{
        Debug.LogWarning("purchase item callback :" + nickname + "==="+ item.itemType + "===" + item.description);
		// Shows the outcome of a ruby purchase or gift. A non-empty nickname marks a gift and
		// selects the gift messages; every path ends the waiting state, clears selectedShopItem
		// and shows the message, which may be empty, in a dialog titled with paymentDialogTitle.
		ChangeStatus(false);
		string message = string.Empty;
		if (code == 200)
        {
			// The request callback has already written the new balances to the profile, so the
			// labels just read them back.
			coinLabel.text = SingletonMono<FHPlayerProfile>.instance.gold.ToString("0,0");
            diamondLabel.text = SingletonMono<FHPlayerProfile>.instance.ruby.ToString("0,0");

            switch (item.itemType)
            {
                case BFShopContentType.SelectChestPack:
                    {
                        if (!string.IsNullOrEmpty(nickname))
                        {
                            ConfigChestShopRecord chestItem = ConfigManager.configChestShop.GetChestShopItemByID(item.value);
                            int nameid = chestItem.nameid;
                            message = ManualSingletonMono<FHLocalization>.instance.GetString(1029, ManualSingletonMono<FHLocalization>.instance.GetString(nameid), nickname);
                        }
                        else
                        {
                            // Own chest purchases with a bonus show an empty message; the chest is
                            // awarded in both cases.
                            if (item.bonus > 0)
                            {
                                message = string.Empty;
                            }
                            else
                            {
                                message = ManualSingletonMono<FHLocalization>.instance.GetString(1038, item.description);
                            }
                            FHMainMenuManager.Instance.GetChest(item.value, Vector3.zero);
                        }
                        SingletonMono<FHAudioManager>.instance.PlaySound("sound_buy_heart");
                    }
                    break;
                case BFShopContentType.SelectHeartPack:
                    {
                        if (!string.IsNullOrEmpty(nickname))
                        {
                            message = ManualSingletonMono<FHLocalization>.instance.GetString(1032, item.value, nickname);
                        }
                        else
                        {
                            if (item.bonus > 0)
                            {
                                message = string.Empty;
                            }
                            else
                            {
                                message = ManualSingletonMono<FHLocalization>.instance.GetString(1033, item.price, item.value);
                            }

                        }
                        FHGuiCollectibleManager.instance.SpawnHeartExplosion(new Vector3(0f, 0f, 0f), 0f);
                    }
                    break;
                case BFShopContentType.SelectCoinPack:
                    {
                        if (!string.IsNullOrEmpty(nickname))
                        {
                            message = ManualSingletonMono<FHLocalization>.instance.GetString(1030, item.value, nickname);
                        }
                        else
                        {
                            // Coin packs choose between two message templates by bonus; both
                            // receive price, value and bonus.
                            if (item.bonus > 0)
                            {
                                message = ManualSingletonMono<FHLocalization>.instance.GetString(1026, item.price, item.value, item.bonus);
                            }
                            else
                            {
                                message = ManualSingletonMono<FHLocalization>.instance.GetString(1027, item.price, item.value, item.bonus);
                            }
                        }
                        FHGuiCollectibleManager.instance.SpawnGoldExplosion(new Vector3(0f, 0f, 0f), 0f);
                    }
                    break;
                case BFShopContentType.SelectPackagePack:
                    {
                        
                    }
                    break;
                case BFShopContentType.SelectSpecialPack:
                    {
                        message = ManualSingletonMono<FHLocalization>.instance.GetString(1038, item.description);
                        FHMainMenuManager.Instance.GetChest(item.value, Vector3.zero);
                        SingletonMono<FHAudioManager>.instance.PlaySound("sound_buy_heart");
                    }
                    break;
            }
		}
		else if (code == 901)
        {
            // Statuses 901, 500 and 5 each get their own message; 500 has a gift variant naming
            // the recipient, and any other non-200 status falls through to a generic message.
            message = ManualSingletonMono<FHLocalization>.instance.GetString(1001);
		}
		else if (code == 500)
        {
            if (nickname != string.Empty)
            {
                message = ManualSingletonMono<FHLocalization>.instance.GetString(1031, nickname);
            }
            else
            {
                message = ManualSingletonMono<FHLocalization>.instance.GetString(1002);
            }
		}
		else if (code == 5)
        {
            message = ManualSingletonMono<FHLocalization>.instance.GetString(1003);
		}
        else {
            message = ManualSingletonMono<FHLocalization>.instance.GetString(1005);
        }
        // Cleared after every result; AcceptConfirm treats a null selection as nothing to buy.
        this.selectedShopItem = null;
        GUIMessageDialog.Show(null, message, paymentDialogTitle);
	}
	
	private void giftItemCallBack(int code, string nickname, ShopItemController itemController)
	{
	}
	
	public void BuyChestByRuby(ShopChestItem item)
	{
        // Skips the confirm alert: the chest confirmation panel is hidden and the purchase goes
        // straight to AcceptConfirm, whose ruby check still applies.
        this.selectedShopItem = item;
        GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFShopChestConform);
        this.AcceptConfirm();
	}
	
	public void BuyItemByRuby(ShopItem item)
	{		
		// Stores the item and asks for confirmation; the purchase itself happens only when
		// AcceptConfirm is called.
		Debug.LogWarning(item.description);
        this.selectedShopItem = item;
        this.showConfirmAlert(item.description, item.price);	
	}
	
	public void GiftItemByRuby(ShopItemController itemController, string nickname)
	{
        // Sends a gift request for the item to the named player with no ruby check or confirm
        // alert here; on 200 the returned balances replace the profile, and the result goes to
        // purchaseItemFinish with the nickname so gift messages are used.
        ChangeStatus(true);
        this.selectedShopItem = itemController.shopItem;
        FHHttpClient.ShopRequest.GiftItemRequest(this.selectedShopItem.id.ToString(), nickname, (status, purchaseData) =>
        {
            if (status == 200)
            {
                SingletonMono<FHPlayerProfile>.instance.gold = purchaseData.gold;
                SingletonMono<FHPlayerProfile>.instance.ruby = purchaseData.ruby;
                SingletonMono<FHPlayerProfile>.instance.heart = purchaseData.heart;
                SingletonMono<FHPlayerProfile>.instance.ForceSave();
            }
            this.purchaseItemFinish(status, this.selectedShopItem, nickname);
        });
	}
	#region PURCHASE
	
	// calc料金が得る
	public string GetPurchasePriceItem(string buyItemid)
	{	
		return SingletonMono<FHSystem>.instance.paymentController.GetRubyPrice(buyItemid);
	}	

	
	// Request play store payment function
	public void RequestPlayStorePayment(string buyItemid)
	{		
		// Remembers the product ID for rubyIAPCallback, which does not receive it; with no payment
		// controller nothing happens and the waiting view is not shown.
		Debug.LogWarning("play store payment : " + buyItemid);		
		tempCurrentPurchaseID = buyItemid;
		
		if (SingletonMono<FHSystem>.instance.paymentController != null)
		{
            ChangeStatus(true);
			SingletonMono<FHSystem>.instance.paymentController.BuyRubyItem(buyItemid, rubyIAPCallback);
		}
	}

    /// <summary>
    /// Handles the store purchase result. A failure whose reason is UserCancelled, the default when
    /// no reason is given, closes the waiting view silently; other failures also show a message.
    /// </summary>
    private void rubyIAPCallback(bool isSuccess, UnityEngine.Purchasing.PurchaseFailureReason reason = UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled)
    {
        if (!isSuccess)
        {
            if (reason != UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled)
            {
                GUIMessageDialog.Show(null, ManualSingletonMono<FHLocalization>.instance.GetString(1002), paymentDialogTitle);
            }
            ChangeStatus(false);
        }
        else
        {
            // On success the product ID is recorded once, a message and gift effect are shown, the
            // profile is marked as having purchased, the ruby label is refreshed from the profile
            // and the shop closes.
            string str2 = ManualSingletonMono<FHLocalization>.instance.GetString(1023);
            if (!this.purchaseListIDs.Contains(tempCurrentPurchaseID))
            {
                this.purchaseListIDs.Add(tempCurrentPurchaseID);
            }
            GUIMessageDialog.Show(null, str2, paymentDialogTitle);
            FHMainMenuManager.Instance.GetGift(Vector3.zero);
            SingletonMono<FHPlayerProfile>.instance.isPurchased = true;
            this.diamondLabel.text = SingletonMono<FHPlayerProfile>.instance.ruby.ToString("0,0");
            ChangeStatus(false);

            GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFShopHandler);
        }
    }
	
	// 購入・プレゼントなどの郵件が送る状態を管理する関り
	public void ChangeStatus(bool waiting)
	{
        // Uses a timeout of 60 for the waiting view.
        this.ChangeStatus(waiting, 60);
	}
	public void ChangeStatus(bool waiting, float timeout)
	{
        Debug.LogWarning("change status :"+ waiting);
        // Waiting hides the main panel and starts the status view with the timeout; leaving it
        // restores the main panel and reapplies the current tab selection through resetGUI, so
        // tabControllers must already be filled.
        if (waiting)
        {
            main.SetActive(false);
            status.SetActive(true);
            status.GetComponentInChildren<UIShopStatus>().Setup(timeout);

        }
        else
        {
            main.SetActive(true);
            status.SetActive(false);
            this.resetGUI();
        }
	}

    #endregion PURCHASE
}
