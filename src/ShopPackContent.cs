/*
 * Holds one shop tab's item slots. Public methods forward to protected virtual hooks that
 * subclasses override. Item controllers call back into this content through SetupPrice and
 * OnItemClick. The base click and gift-click hooks do nothing, and the base price is the item's
 * number formatted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopPackContent : MonoBehaviour
{
	const int NUMBER_PACKS_ITEMS = 5;

	private IList<ShopItemController>	itemHandlers;
	protected ConfigPayPortRecord payPort;

	protected BFUIShopController shopController;
	public BFShopContentType ShopType;
	/// <summary>
	/// Hides the children without destroying them, so a later setup can reuse them.
	/// </summary>
	public void Clear()
	{
		for (int i = 0; i < gameObject.transform.childCount; ++i)
		{
			gameObject.transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	public void Setup(BFUIShopController shopHandler, List<ShopItem> shopItems)
	{
		doSetup(shopHandler, shopItems);
	}

	virtual protected void doSetup(BFUIShopController shopHandler, List<ShopItem> shopItems)
	{
		if (shopItems == null || shopHandler == null)
			return ;
		
		shopController = shopHandler;
		
		// Item i goes to the direct child named "Pack" plus i; for example, three items fill Pack0
		// to Pack2. A missing child or controller is logged and skipped, and any items beyond the
		// existing children are not shown.
		for (int i = 0 ; i < shopItems.Count; ++i)
		{
			Transform item = gameObject.transform.FindChild("Pack" + i.ToString());
			if (item == null)
			{
				Debug.LogError("cannot find item : Pack" + i.ToString());
				continue;
			}
			ShopItemController packController = item.gameObject.GetComponent<ShopItemController>();
			if (packController == null)
			{
				Debug.LogError("cannot find shop item handler: Pack" + i.ToString());
				continue;
			}
			packController.Setup(this, shopItems[i]);
		}
	}
	
	public void Setup()
	{
	}

	public void OnItemGiftClick(ShopItemController itemController)
	{
		doOnItemGiftClick(itemController);
	}

	virtual protected void doOnItemGiftClick(ShopItemController itemController)
	{

	}

	public void RequestItemGift(ShopItemController itemController, string nickname)
	{
		doRequestItemGift(itemController, nickname);
	}

	protected void doRequestItemGift(ShopItemController itemController, string nickname)
	{
		shopController.GiftItemByRuby(itemController, nickname);
	}

	public void OnItemClick(ShopItem item)
	{
		doOnItemClick(item);
	}

	public void Active(BFShopContentType shopType)
	{
		// Only content whose ShopType equals the requested type stays active, so calling this on
		// every content shows one tab's page.
		bool active = (ShopType == shopType);
		gameObject.SetActive(active);
	}

	public string SetupPrice(ShopItem item)
	{
		return doOnSetupPrice(item);
	}

	virtual protected void doOnItemClick(ShopItem item)
	{

	}

	virtual protected string doOnSetupPrice( ShopItem item )
	{
		// Group separator comes from the current culture; in en-US, 1500 gives "1,500" and 5 gives "5".
		return item.price.ToString("#,0");
	}
}
