/*
 * Handles the chest tab of the shop. A tap stores the clicked item as the current chest, fills its
 * description from the chest's name id and opens the chest confirmation panel with this pack as
 * its parameter. That panel later calls ConformBuyChest to buy the item with rubies. Gift taps
 * open the nickname dialog.
 */
using UnityEngine;
using ArabicSupport;


public class BFUIChestPack : ShopPackContent
{
    public ShopChestItem currentChestItem;


    protected override void doOnItemClick(ShopItem shopItem)
    {
        base.doOnItemClick(shopItem);
        //populate data here
        currentChestItem = (ShopChestItem)shopItem;
        Debug.LogWarning("chest pack on click  : " + currentChestItem.chestShopConfig.id +"==="+ currentChestItem.itemType);
        onBuyChestByRuby();
        
    }

    void onBuyChestByRuby()
    {
        currentChestItem.description = FHLocalization.instance.GetString(currentChestItem.chestShopConfig.nameid);
        GuiManager.ShowPanel(GuiManager.instance.guiBFShopChestConform, this);
    }
    
    /// <summary>
    /// Uses the item stored by the last click, which is the same item the confirmation panel read
    /// when it opened.
    /// </summary>
    public void ConformBuyChest()
    {
		shopController.BuyChestByRuby (currentChestItem);
    }

    protected override void doOnItemGiftClick(ShopItemController itemController)
    {
        base.doOnItemGiftClick(itemController);
        GuiManager.ShowPanel(GuiManager.instance.guiBFGiftInputNickName, itemController);
    }

}
