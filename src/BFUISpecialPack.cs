/*
 * Fills a scrolling grid with one cloned pack per shop item, replacing the fixed slots the base
 * chest pack uses. Each setup first empties the grid and shows a localized description. It then
 * hides the description only when there is something to list. Each clone gets its
 * ShopItemController set up with this pack as the manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class BFUISpecialPack : BFUIChestPack
{
	public GameObject samplePack;
	public UIGrid grid;
	public UIScrollView scrollview;
	public UILabel descriptionLabel;

	protected override void doSetup(BFUIShopController shopHandler, List<ShopItem> shopItems)
	{
		Debug.LogWarning("special setup : " + (shopItems != null ? shopItems.Count : 0));

		descriptionLabel.gameObject.SetActive(true);
		descriptionLabel.text = ManualSingletonMono<FHLocalization>.instance.GetString(3049);

		// The loop ends only once each destroyed child has left the grid's transform. Clearing
		// runs before the input check, so a null or empty list leaves an empty grid with the
		// description showing.
		while (grid.transform.childCount > 0)
		{
			NGUITools.Destroy(grid.GetChild(0).gameObject);
		}

		if (shopItems == null || shopHandler == null || shopItems.Count <= 0)
			return;
		
		descriptionLabel.gameObject.SetActive(false);

		shopController = shopHandler;
		
		for (int i = 0 ; i < shopItems.Count ; i++ )
		{
			GameObject go = GameObject.Instantiate(samplePack);
			go.SetActive(true);
			go.transform.SetParent(grid.transform);
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;

			ShopItemController packController = go.GetComponent<ShopItemController>();
			if (packController == null)
			{
				Debug.LogError("cannot find shop item handler: Pack" + i.ToString());
				continue;
			}
			packController.Setup(this, shopItems[i]);
			// Runs on every pass, so the scroll view and grid are re-laid out after each new pack
			// is added.
			scrollview.ResetPosition();
			grid.Reposition();
		}
	}
}
