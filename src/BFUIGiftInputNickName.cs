/*
 * Asks for a recipient nickname before a shop item is gifted. OnBeginShow keeps the
 * ShopItemController that a pack passes in and fills the prompt with the item's amount and
 * localized kind. OK forwards the typed nickname to that controller's RequestItemGift and then
 * closes. Close and Cancel both clear the prompt and the stored controller and hide the panel.
 */
using UnityEngine;

public class BFUIGiftInputNickName : UIBaseDialogHandler
{
    [SerializeField]
    private UILabel text;

    [SerializeField]
    private UILabel nickName;

    private ShopItemController shopItemController;

    public override void OnInit()
    {
        this.shopItemController = null;
    }

    public override void OnBeginShow(System.Object parameter)
    {
        // Cleared first, so if the parameter is of another type, OK only closes the dialog and
        // sends no gift.
        this.shopItemController = null;

        if(parameter is ShopItemController)
        {
            shopItemController = (ShopItemController)parameter;

            ShopItem shopItem = this.shopItemController.shopItem;
            string value = shopItem.value.ToString();
            // Item types other than coin, heart or chest keep an empty kind, so the prompt shows
            // the amount alone.
            string type = string.Empty;

            if (shopItem.itemType == BFShopContentType.SelectCoinPack)
            {
                type = FHLocalization.instance.GetString(3052); //coin
            }
            else if (shopItem.itemType == BFShopContentType.SelectHeartPack)
            {
                type = FHLocalization.instance.GetString(3053); //heart
            }
            else if (shopItem.itemType == BFShopContentType.SelectChestPack)
            {
                // For chests, shopItem.value is used as the chest shop id: the amount slot becomes
                // the chest's localized name and the kind slot stays empty.
                type=string.Empty;
                int id = ConfigManager.configChestShop.GetChestShopItemByID(shopItem.value).nameid;
                value = FHLocalization.instance.GetString(id);
            }
            this.text.text = FHLocalization.instance.GetString(3051,value,type);
        }
    }

    public void OnClose()
    {
        this.text.text = string.Empty;
        this.shopItemController = null;
        GuiManager.HidePanel(GuiManager.instance.guiBFGiftInputNickName);
    }

    public void OnOK()
    {
        if(this.shopItemController!=null)
        {
            this.shopItemController.RequestItemGift(this.nickName.text);
        }
        OnClose();
    }

    public void OnCancel()
    {
        this.text.text = string.Empty;
        this.shopItemController = null;
        GuiManager.HidePanel(GuiManager.instance.guiBFGiftInputNickName);
    }
}
