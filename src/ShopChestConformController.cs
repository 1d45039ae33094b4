/*
 * Runs the confirmation dialog for buying a chest. OnBeginShow takes the chest pack as its
 * parameter and reads the pack's current chest item. It picks a chest prefab from the item's value
 * and fills in the name, price, special note, minimum gold and gun slideshow. OnEndShow spawns the
 * chosen prefab under chestAnchor and plays the chest sound. OnBeginHide clears the choice and
 * destroys the spawned chest, and the buy button calls back into the pack.
 */
using UnityEngine;

public class ShopChestConformController : UIBaseDialogHandler
{
    const string CHEST_PREFABS_PATH = "Prefabs/Chest/";

    public GameObject chestIconAnchor;
    public GameObject grayBackground;

    public UILabel chestName;
    public UILabel priceValue;
    public UILabel goldMin;
    public UILabel cardMin;
    public UILabel description;

    public CFChestGunCardController gunCardController;

    public Transform chestAnchor;

    BFUIChestPack chestPackController;

    public GameObject normalChestPrefab;
    public GameObject goodChestPrefab;
    public GameObject rareChestPrefab;
    public GameObject specialChestPrefab;
    public GameObject blackChestPrefab;
    public GameObject greenChestPrefab;
    public GameObject redChestPrefab;
    public GameObject whiteChestPrefab;
    public GameObject blueChestPrefab;
    
    GameObject chestObject;
    GameObject chestPrefab;

    int chestType;

    private void Start()
    {
        // Hides the four base chest prefabs so that only the clones spawned in OnEndShow are
        // visible.
        normalChestPrefab.SetActive(false);
        goodChestPrefab.SetActive(false);
        rareChestPrefab.SetActive(false);
        specialChestPrefab.SetActive(false);
    }

    public override void OnBeginShow(object parameter)
    {
        grayBackground.SetActive(true);
        base.OnBeginShow(parameter);
        // The parameter must be a BFUIChestPack; that pack opens this panel with itself as the
        // parameter.
        chestPackController = (BFUIChestPack)parameter;
        ShopChestItem shopChestItem = chestPackController.currentChestItem;
		Debug.LogWarning("onbeginshow : "+shopChestItem.chestShopConfig.id);
        chestType = shopChestItem.value;
        // e.g. 13 gives the rare chest, and 15 and 20 both give blue; a value outside 11 to 24
        // leaves chestPrefab as it was, which is null on first show and after each hide, so no
        // chest spawns.
        switch(chestType)
        {
            case 11://normal
                chestPrefab = normalChestPrefab;
                break;
            case 12://good
                chestPrefab = goodChestPrefab;
                break;
            case 13://rare
                chestPrefab = rareChestPrefab;
                break;
            case 14://special
                chestPrefab = specialChestPrefab;
                break;
            case 15:
            case 20:
                chestPrefab = blueChestPrefab;
                break;
            case 16:
            case 21:
                chestPrefab = redChestPrefab;
                break;
            case 17:
            case 22:
                chestPrefab = greenChestPrefab;
                break;
            case 18:
            case 23:
                chestPrefab = blackChestPrefab;
                break;
            case 19:
            case 24:
                chestPrefab = whiteChestPrefab;
                break;
        }
        
        chestName.text = FHLocalization.instance.GetString(shopChestItem.chestShopConfig.nameid);
        priceValue.text = shopChestItem.price.ToString();
        // A nonzero specialid shows note string 6024; otherwise the description label is hidden.
        if (shopChestItem.chestShopConfig.specialid != 0)
        {
            description.gameObject.SetActive(true);
            description.text = FHLocalization.instance.GetString(6024);
            
        }
        else{
            description.gameObject.SetActive(false);
        }
		
		goldMin.text = shopChestItem.chestData.min_gold.ToString ();
		
		this.gunCardController.Setup(shopChestItem.chestData);
    }

    public override void OnEndShow()
    {
        // Spawning waits until the show has ended, and the spawned clone is kept so that
        // OnBeginHide can destroy it.
        if(chestPrefab != null)
        {
            chestObject = Instantiate(chestPrefab, chestAnchor);
            chestObject.transform.localPosition = Vector3.zero;
			chestObject.transform.localScale = Vector3.one;
            chestObject.SetActive(true);
            chestObject.GetComponent<ChestController>().ShowChest(0, null);
			
			//play rotate chest sound here
			SingletonMono<FHAudioManager>.instance.PlaySoundChest(chestType);
        }
        
        base.OnEndShow();
    }

    public override void OnBeginHide(object parameter)
    {
		// Clearing the choice stops a later show with an unlisted chest value from reusing the
		// previous chest.
		chestPrefab=null;
        base.OnBeginHide(parameter);
        Destroy(chestObject);
        grayBackground.SetActive(false);
    }

    public void OnBuyClick()
    {
        // The pack buys its stored current item, which is the same item read in OnBeginShow.
        chestPackController.ConformBuyChest();
    }

    public void OnOutSideClick()
    {
        GuiManager.HidePanel(GuiManager.instance.guiBFShopChestConform);
    }

}
