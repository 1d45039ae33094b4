/*
 * Package slot that adds a package's contents on top of the base shop slot. It looks up the
 * package record by the item's id and fills the description, name, ruby and chest counts, and
 * sprites. It also sets the item's IAP id from the record.
 */
using UnityEngine;

public class ShopPackageItemController : ShopItemController 
{
	public UISprite packageSprite;
	public UISprite chestSprite;
	public UILabel gemLabel;
	public UILabel chestLabel;
	public UILabel packageDescription;
	
	override protected void doOnItemClick()
	{
		base.doOnItemClick();
	}
	
	override protected void doSetup(ShopPackContent manager, ShopItem shopItem)
	{
		// Runs first, so the value-based name the base writes is overwritten below with the
		// localized package name.
		base.doSetup(manager, shopItem);


		ConfigPackageShopRecord packageShopConfig = ConfigManager.configPackage.GetPackageShopByID(shopItem.id);
		
		packageDescription.text = ManualSingletonMono<FHLocalization>.instance.GetString(packageShopConfig.descriptionid);
		itemName.text =  ManualSingletonMono<FHLocalization>.instance.GetString(packageShopConfig.nameid);
		gemLabel.text = "x" + packageShopConfig.ruby.ToString();
		chestLabel.text = "x" + packageShopConfig.chest.ToString();
		packageSprite.spriteName = packageShopConfig.bgimage;
		chestSprite.spriteName = packageShopConfig.chestimage;
		// A disabled item's background is tinted gray.
		packageSprite.color = shopItem.item_enable ? Color.white : Color.gray;
		shopItem.IAPid = packageShopConfig.iap;
		this.shopItem = shopItem;
	}
}
