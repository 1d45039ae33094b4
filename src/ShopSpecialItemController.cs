/*
 * Special-offer chest slot. It fills a sprite, a name, a fixed description and a time-limit label
 * from the chest record found by the item's value. Then it runs the chest setup, which sets
 * itemName again: first to the value, then to the same localized name.
 */
using UnityEngine;

public class ShopSpecialItemController : ShopChestItemController 
{
	public UILabel descriptionLabel;
	public UILabel limitTimeLabel;
	public UISprite itemSprite;

	override protected void doSetup(ShopPackContent manager, ShopItem shopItem)
	{
		ConfigChestShopRecord record = ConfigManager.configChestShop.GetChestShopItemByID(shopItem.value);
		itemSprite.spriteName = record.imagename;

		itemName.text = ManualSingletonMono<FHLocalization>.instance.GetString(record.nameid);

		descriptionLabel.gameObject.SetActive(false);
		descriptionLabel.gameObject.SetActive(true);
		descriptionLabel.text = ManualSingletonMono<FHLocalization>.instance.GetString(6024);

		// Localized string 6023 is used as a format with the record's time limit as its argument.
		limitTimeLabel.text = string.Format(ManualSingletonMono<FHLocalization>.instance.GetString(6023), record.timelimit);
		
		base.doSetup (manager, shopItem);
	}
}
