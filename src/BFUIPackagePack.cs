/*
 * Handles the package tab, whose items are paid for through in-app store payment. doSetup clears
 * the grid and clones the hidden sample pack once for each item. Items whose IAP id is already in
 * the controller's purchase list are marked disabled before they are set up. A tap on a disabled
 * item shows an error; otherwise it requests store payment for that IAP id, and prices are read
 * from the shop controller by IAP id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ArabicSupport;

public class BFUIPackagePack : ShopPackContent
{
    public GameObject samplePack;
    public UIGrid grid;
    public UIScrollView scrollview;
    public UILabel descriptionText;

    protected override void doSetup(BFUIShopController shopHandler,List<ShopItem> shopItems)
    {
		Debug.LogWarning("package setup : " + (shopItems != null ? shopItems.Count : 0));
        samplePack.SetActive(false);
        descriptionText.text = FHLocalization.instance.GetString(3048);

        // Always destroys child 0, so the loop only ends because each destroy lowers childCount
        // right away.
        while (this.grid.transform.childCount > 0)
        {
            NGUITools.Destroy(grid.GetChild(0).gameObject);
        }

        // With no items or no handler, the grid stays empty, only the default description is set
        // and shopController is not replaced.
        if (shopItems == null || shopHandler == null || shopItems.Count <= 0)
        {
            return;
        }
        shopController = shopHandler;

		// Replaces the default description with string 3047, with the player's level filled in for
		// {0}.
		descriptionText.text = String.Format(FHLocalization.instance.GetString(3047), FHPlayerProfile.instance.level);

        for (int i = 0; i < shopItems.Count; i++)
        {
            //init new game object
            GameObject itemObject = GameObject.Instantiate(samplePack);
            itemObject.SetActive(true);
            itemObject.transform.SetParent(grid.transform);
            itemObject.transform.localPosition = Vector3.zero;
            itemObject.transform.localScale = Vector3.one;
            
            //setup pack data
            ShopItemController shopItemHandler = itemObject.GetComponent<ShopItemController>();
            if (shopItemHandler == null)
            {
                Debug.LogError("cannot find shop item handler: Pack" + i);
            }
            else
            {
				// The enable flag is set before Setup so the item controller receives it;
				// doOnItemClick then refuses disabled items.
				if(shopController.purchaseListIDs.Contains(shopItems[i].IAPid))
					shopItems[i].item_enable=false;
                shopItemHandler.Setup(this, shopItems[i]);
                // The scroll view and grid are laid out again after each added item, not just once
                // at the end.
                scrollview.ResetPosition();
                grid.Reposition();
            }
        }
    }

    protected override void doOnItemClick(ShopItem item)
    {
        base.doOnItemClick(item);
        // Disabled items, which are already-purchased packages, show error string 6025 and make no
        // payment request.
        if (!item.item_enable)
        {
            SingletonMono<GuiManager>.instance.ShowError(500, null, ManualSingletonMono<FHLocalization>.instance.GetString(6025), FH.MessageBox.MessageBoxButtons.OK, null);
            return;
        }
        RequestPlayStorePayment(item.IAPid);
    }

    public void RequestPlayStorePayment(string _buyitemid)
    {
        shopController.RequestPlayStorePayment(_buyitemid);
    }

    protected override string doOnSetupPrice(ShopItem item)
    {
        return shopController.GetPurchasePriceItem(item.IAPid);
    }

}
