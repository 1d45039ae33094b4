/*
 * Handles the coin tab of the shop: a tap builds a description from the amount, any bonus and the
 * localized coin word, then buys the item with rubies, and gift taps open the nickname dialog.
 */
using UnityEngine;
using ArabicSupport;

public class BFUICoinPack : ShopPackContent
{

    protected override void doOnItemGiftClick(ShopItemController itemController)
    {
        base.doOnItemGiftClick(itemController);
        GuiManager.ShowPanel(GuiManager.instance.guiBFGiftInputNickName, itemController);
    }

    protected override void doOnItemClick(ShopItem item)
    {
        base.doOnItemClick(item);

        Debug.LogWarning("chest pack on click  : " + item.itemType);

        buyCoinByRuby(item);
    }

    void buyCoinByRuby(ShopItem shopItem)
    {
        string value = shopItem.value.ToString();
        // With value 100 and bonus 20 the amount text becomes "100 + 20"; a zero bonus leaves just
        // "100".
        if (shopItem.bonus > 0) {
            value += string.Format(" + {0}", shopItem.bonus);
        }
		
		string type = FHLocalization.instance.GetString(3052);
		
        shopItem.description = FHLocalization.instance.GetString(2060, value, type);
        shopController.BuyItemByRuby(shopItem);
    }
}
