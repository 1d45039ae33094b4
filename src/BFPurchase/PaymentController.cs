using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace BFPurchase
{
    /// <summary>
    /// Real-money ruby purchases through the store. A product joins the store when its price is
    /// first asked; the price stays empty until the store knows it. A bought product's receipt goes
    /// to the game server, which delivers the rubies; only then does the purchase count as done.
    /// </summary>
    public class PaymentController : IStoreListener
    {
        readonly HashSet<string> productIDs = new HashSet<string>();
        IStoreController store;
        Action<bool, PurchaseFailureReason> purchaseCallback;

        public string GetRubyPrice(string iap)
        {
            if (!string.IsNullOrEmpty(iap) && productIDs.Add(iap))
            {
                ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                foreach (string id in productIDs) builder.AddProduct(id, ProductType.Consumable);
                UnityPurchasing.Initialize(this, builder);
            }
            Product product = store == null ? null : store.products.WithID(iap);
            return product == null ? string.Empty : product.metadata.localizedPriceString;
        }

        public void BuyRubyItem(string iap, Action<bool, PurchaseFailureReason> callback)
        {
            if (store == null)
            {
                callback(false, PurchaseFailureReason.PurchasingUnavailable);
                return;
            }
            purchaseCallback = callback;
            store.InitiatePurchase(iap);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            store = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Action<bool, PurchaseFailureReason> callback = purchaseCallback;
            purchaseCallback = null;
            FHHttpClient.ShopRequest.VerifyPurchase(e.purchasedProduct.definition.id, e.purchasedProduct.receipt, delegate (bool isOK)
            {
                if (callback != null) callback(isOK, PurchaseFailureReason.SignatureInvalid);
            });
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            if (purchaseCallback != null) purchaseCallback(false, reason);
            purchaseCallback = null;
        }
    }
}
