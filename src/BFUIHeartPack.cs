/*
 * Handles the heart tab of the shop: a tap builds the purchase description and buys the item with
 * rubies through the shop controller, and gift taps open the nickname dialog.
 */
using UnityEngine;
using ArabicSupport;

public class BFUIHeartPack : ShopPackContent
{
    protected override void doOnItemGiftClick(ShopItemController itemController)
    {
        base.doOnItemGiftClick(itemController);

        GuiManager.ShowPanel(GuiManager.instance.guiBFGiftInputNickName, itemController);
    }


    protected override void doOnItemClick(ShopItem item)
    {
        base.doOnItemClick(item);

        buyHeartByRuby(item);
    }

    void buyHeartByRuby(ShopItem shopItem)
    {
        string value = shopItem.value.ToString();
        if (shopItem.bonus > 0) {
            value += string.Format(" + {0}", shopItem.bonus);
        }

        // The plural word is used for more than one heart, e.g. value 5 uses string 3057 and value
        // 1 uses 3053; the bonus plays no part in the choice.
        string type = shopItem.value > 1 ? FHLocalization.instance.GetString(3057) : FHLocalization.instance.GetString(3053);

        shopItem.description = FHLocalization.instance.GetString(2060, value, type);
        shopController.BuyItemByRuby(shopItem);
    }

}
