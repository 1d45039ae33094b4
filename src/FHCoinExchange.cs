/*
 * Holds one purchase's state, callback, item and gift nickname. CompleteTransaction reports the
 * result code, the item and the nickname to the callback if one is set. It then calls Reset, which
 * clears all four so the next purchase starts from None.
 */
using UnityEngine;

public class FHCoinExchange : SingletonMono<FHCoinExchange>
{
	TransactionState state = TransactionState.None;
	PurchaseItemCallback purchaseCallBack = null;
    ShopItem itemPurchased = null;
    string giftnickname;

    private enum TransactionState
    {
        None = 0,
        Request = 1,
        SendSMS = 2,
        Poll = 3,
        Close=4,
    }

    private void Reset()
    {
        giftnickname = string.Empty;
        state = TransactionState.None;
        purchaseCallBack = null;
        itemPurchased = null;
    }

    private void CompleteTransaction(int code)
    {
        if (purchaseCallBack!=null)
        {
            purchaseCallBack(code, itemPurchased, giftnickname);
        }

        Reset();
    }


}
