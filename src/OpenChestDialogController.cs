/*
 * Opens a reward chest one item at a time. OnBeginShow instantiates the chest prefab matching the
 * box type under the anchor, and OnEndShow immediately reveals the first reward. Each later
 * OnOpenChestClick reveals the next until the gun list is empty, then hides the panel. Gold, if
 * any, is revealed first, then guns in list order. isOpening blocks clicks from prepareOpen until
 * the card's callback clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenChestDialogController : UIBaseDialogHandler
{
    public Transform chestAnchor;
    public GameObject normalChestPrefab;
    public GameObject goodChestPrefab;
    public GameObject rareChestPrefab;
    public GameObject specialChestPrefab;
    public GameObject blueChestPrefab;
    public GameObject redChestPrefab;
    public GameObject greenChestPrefab;
    public GameObject blackChestPrefab;
    public GameObject whiteChestPrefab;
    public GunCardController gunCardController;

    private const string CHEST_PREFABS_PATH = "Prefabs/Chest/";
    private ChestController chestController;
    private bool isOpening;
    private int indexItemChest;
    private List<GunChestData> gunChest;
    private GunChestData currentGunChest;
    private ChestItemData chestData;
    
	/// <summary>
	/// Only the normal, good, rare and special templates are deactivated here; instantiated copies
	/// are activated in OnBeginShow.
	/// </summary>
	void Start()
    {
        normalChestPrefab.SetActive(false);
        rareChestPrefab.SetActive(false);
        goodChestPrefab.SetActive(false);
        specialChestPrefab.SetActive(false);
        Debug.LogWarning("open chest : "+normalChestPrefab.name);

    }

    public override void OnBeginShow(object parameter)
    {
        base.OnBeginShow(parameter);
        chestData = (ChestItemData)parameter;
        gunChest = chestData.gunChestDatas;

        GameObject chestObject = null;
        // Each SP box type shares the prefab of its plain colour.
        switch (chestData.boxType)
        {
            case BoxType.NormalChest:
                chestObject = normalChestPrefab;
                break;
            case BoxType.GoodChest:
                chestObject = goodChestPrefab;
                break;
            case BoxType.RareChest:
                chestObject = rareChestPrefab;
                break;
            case BoxType.SpecialChest:
                chestObject = specialChestPrefab;
                break;
            case BoxType.BlueChest:
            case BoxType.BlueChestSP:
                chestObject = blueChestPrefab;
                break;
            case BoxType.RedChest:
            case BoxType.RedChestSP:
                chestObject = redChestPrefab;
                break;
            case BoxType.GreenChest:
            case BoxType.GreenChestSP:
                chestObject = greenChestPrefab;
                break;
            case BoxType.BlackChest:
            case BoxType.BlackChestSP:
                chestObject = blackChestPrefab;
                break;
            case BoxType.WhiteChest:
            case BoxType.WhiteChestSP:
                chestObject = whiteChestPrefab;
                break;
        }
        GameObject newChestObject = Instantiate(chestObject, chestAnchor);
        // Local position and scale are reset so the copy sits exactly on the anchor.
        newChestObject.transform.localPosition = Vector3.zero;
        newChestObject.transform.localScale = Vector3.one;
        newChestObject.SetActive(true);
        chestController = newChestObject.GetComponent<ChestController>();
    }

    public override void OnEndShow()
    {
        base.OnEndShow();
        OnShowChestClick();
    }

    public void OnShowChestClick()
    {
        prepareOpen();
        // The label gets the count left after prepareOpen: three guns and no gold show 2, since
        // the first gun is already taken.
        chestController.ShowChest(gunChest.Count, afterOpenChest);
        SingletonMono<FHAudioManager>.instance.PlaySoundChest((int) chestData.boxType);
    }

    public void OnOpenChestClick()
    {
        if (isOpening)
        {
            return;
        }
        gunCardController.HideCard();
        // Once every gun has been shown, the next click closes the dialog instead of opening.
        if (gunChest.Count <= 0)
        {
            GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFOpenChest);
            return;
        }
        isOpening = true;
        prepareOpen();
        chestController.OpenChest(gunChest.Count, afterOpenChest);
    }

    /// <summary>
    /// Picks the next reward: gold while chestData.gold is positive, leaving the list untouched,
    /// else the first gun, which is removed from the list.
    /// </summary>
    private void prepareOpen()
    {
        isOpening = true;
        if (chestData.gold > 0)
        {
            currentGunChest = null;
        }
        else
        {
            currentGunChest = gunChest[0];
            gunChest.Remove(currentGunChest);
        }
    }

    private void afterOpenChest()
    {
        if (currentGunChest != null)
        {
            gunCardController.ShowCard(currentGunChest, currentGunChest.gunCount, afterShowCard);
        }
        else
        {
            gunCardController.ShowGold(chestData.gold ,afterShowCard);
            // Zeroing gold makes the next prepareOpen take guns.
            chestData.gold = 0;
        }
    }

    /// <summary>
    /// Called by the card when its reveal finishes, which re-enables OnOpenChestClick.
    /// </summary>
    private void afterShowCard()
    {
        isOpening = false;
    }

    public override void OnBeginHide(object parameter)
    {
        // The chest instance is destroyed so the next show builds a fresh one for its box type.
        Destroy(chestController.gameObject);
        base.OnBeginHide(parameter);
    }
}
