/*
 * Base controller for one shop slot. Setup stores the item and manager, fills the labels, and asks
 * the manager for a price string through SetupPrice. It retries on a timer while the price is
 * empty. Click and gift actions are forwarded back to the manager, and subclasses override doSetup
 * and doOnItemClick.
 */
using UnityEngine;

public class ShopItemController : MonoBehaviour 
{
	public UILabel itemName;
	public UILabel itemPrice;

	public GameObject eventObject;
	public UILabel	eventTextLabel;

	protected ShopPackContent	iManager;
	[HideInInspector]
	public ShopItem shopItem;

	[SerializeField] GameObject giftButton;

	// handle setup price
	int trycount = 0;

	//  end setup price

	public void Setup(ShopPackContent manager, ShopItem shopItem)
	{
		doSetup(manager, shopItem);
	}

	virtual protected void doSetup(ShopPackContent manager, ShopItem shopItem)
	{
		this.shopItem = shopItem;
		iManager = manager;
		gameObject.SetActive(true);

		// The "0,0" format keeps at least two digits: in en-US, 1500 gives "1,500" and 5 gives
		// "05".
		itemName.text = shopItem.value.ToString("0,0");
		if (eventObject != null)
		{
			eventObject.SetActive( shopItem.bonus > 0 );

			if (shopItem.bonus > 0)
			{
				eventTextLabel.text = ManualSingletonMono<FHLocalization>.instance.GetString(1042, shopItem.bonus.ToString("0,0")); 
			}
		}

		// If the price is empty, retries every 0.5 s at most four more times; each Setup starts
		// with all four.
		trycount = 0;
		tryGetPrice();

		// The gift button appears only once the player has made a purchase.
		if( giftButton != null ) giftButton.SetActive( FHPlayerProfile.instance.isPurchased );
	}

	void tryGetPrice()
	{
		string priceText = iManager.SetupPrice(shopItem);

		if (itemPrice != null)
		{
			itemPrice.text = priceText;
		}

		if (string.IsNullOrEmpty(priceText))
		{
			if (trycount < 4)
			{
				// Invoke calls the method by its string name, so renaming tryGetPrice breaks the
				// retry. At most five price requests are made in total, over about two seconds.
				Invoke("tryGetPrice", 0.5f);
				trycount++;
			}
		}

	}
		
	public void Active()
	{
		gameObject.SetActive(true);
	}
	
	public void DisActive()
	{
		gameObject.SetActive(false);
	}

	public void OnItemClick()
	{
		doOnItemClick();
	}

	virtual protected void doOnItemClick()
	{
		iManager.OnItemClick(shopItem);
	}

	public void OnItemGift()
	{
		// The manager is told first, then the nickname panel opens with this controller as its
		// argument.
		iManager.OnItemGiftClick( this );
		GuiManager.ShowPanel( GuiManager.instance.guiBFGiftInputNickName, this );
	}
	
	public void RequestItemGift(string nickname)
	{
		// Passes through the manager to the shop controller's ruby gift.
		iManager.RequestItemGift(this, nickname);
	}
}
