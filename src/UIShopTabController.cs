/*
 * Shop tab button. Setup shows the tab and shows its event marker when the tab has an event.
 * Clicks go to the shop controller, and the tab's selected state is set by comparing against the
 * active shop type.
 */
using UnityEngine;

public class UIShopTabController : UITabController 
{
	private BFUIShopController	iShopHandler;
	public BFShopContentType ShopType;
	public GameObject eventObject;



	public void Setup(BFUIShopController handler, BFShopContentType shoptype = BFShopContentType.None, bool isEvent = false)
	{
		gameObject.SetActive(true);
		// Passing None keeps the ShopType already set on the tab.
		if (shoptype != BFShopContentType.None)
		{
			ShopType = shoptype;
		}
		eventObject.SetActive( isEvent );
		iShopHandler = handler;
	}

	public void OnTabClick()
	{
		iShopHandler.OnTabClick(this);
	}

	public void SetEnableByShopType(BFShopContentType shopType)
	{
		SetState(ShopType == shopType);
	}
}
