/*
 * Handles the ruby tab: a tap requests store payment for the item's IAP id, and the displayed
 * price is fetched from the shop controller by that same id.
 */
using UnityEngine;
using ArabicSupport;

public class BFUIRubyPack : ShopPackContent
{
    protected override void doOnItemClick(ShopItem item)
    {
        base.doOnItemClick(item);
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
