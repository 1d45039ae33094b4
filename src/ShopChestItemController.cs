/*
 * Chest shop items pair a shop entry with its chest config and the slot's world position. The
 * controller looks up the chest record by the item's value, not its id. It then sets the icon and
 * name, and on click it hands the manager the wrapped item instead of the plain one.
 */
using UnityEngine;

public class ShopChestItem : ShopItem
{
	public ConfigChestShopRecord chestShopConfig = null;
	public Vector3 pos;

	/// <summary>
	/// Copies seven fields from the given item: id, type, value, bonus, price, description and
	/// chest data.
	/// </summary>
	public ShopChestItem(ShopItem shopitem)
	{
		id = shopitem.id;
		itemType = shopitem.itemType;
		value = shopitem.value;
		bonus = shopitem.bonus;
		price = shopitem.price;
		description = shopitem.description;
		chestData = shopitem.chestData;
	}
}


public class ShopChestItemController : ShopItemController
{
	private ShopChestItem shopChestItem = null;
	public UISprite	icon;

	/// <summary>
	/// Base setup runs first, so the item name from the base is replaced here by the localized
	/// chest name. When no record matches, the wrapped item stays null.
	/// </summary>
	override protected void doSetup(ShopPackContent manager, ShopItem shopItem)
	{
		base.doSetup(manager, shopItem);

		ConfigChestShopRecord chestRecord = ConfigManager.configChestShop.GetChestShopItemByID(shopItem.value);
		if (chestRecord != null)
		{
			icon.spriteName = chestRecord.imagename;
			itemName.text = ManualSingletonMono<FHLocalization>.instance.GetString(chestRecord.nameid);

			shopChestItem = new ShopChestItem(shopItem);
			shopChestItem.chestShopConfig = chestRecord;
			// Records the world position at setup time; it is not updated if the slot moves later.
			shopChestItem.pos = this.transform.position;
			
			string eveText = ManualSingletonMono<FHLocalization>.instance.GetString(1042);
			
			if (eventObject != null)
			{
				eventObject.SetActive( shopItem.bonus > 0 );
								
				if (!string.IsNullOrEmpty(eveText))
				{
					// Replaces the base's bonus-formatted event text with string 1042 minus its
					// last six characters.
					eveText = eveText.Remove(eveText.Length - 6, 6);
				}
				
				eventTextLabel.text = eveText;
			}
		}
	}
	
	override protected void doOnItemClick()
	{
		Debug.LogWarning("on chest item click : " + shopChestItem.chestShopConfig.imagename);

		iManager.OnItemClick(shopChestItem);
	}
}
