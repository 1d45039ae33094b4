/*
 * Reveals one reward card, either a gun or gold, with an animator trigger and an animated slider,
 * and hands control back through a stored callback. ShowCard and ShowGold each switch which card
 * parts are visible, set the labels and store the callback, and AfterShowCard later runs it.
 */
using System;
using UnityEngine;

public class GunCardController : MonoBehaviour
{
    public Animator gunCardController;
    public UILabel cardNumber;
    public UITexture gunTexture;
    public UILabel cardName;
    public UILabel totalTitleLabel;
    public GameObject goldIcon;
    public SliderController gunSliderController;
    public GoldSliderController goldSliderController;
    private Action afterShowCard;

	public void ShowCard(GunChestData gundata, int count, Action afterShow)
    {
        goldIcon.SetActive(false);
        goldSliderController.gameObject.SetActive(false);
        gunTexture.gameObject.SetActive(true);
        gunSliderController.gameObject.SetActive(true);
        // The gun's barrel sprite from its sample prefab is registered with the gun sprite manager
        // and copied into the card texture.
        if (gundata != null)
        {
            Debug.LogWarning("gunconfig : "+gundata.gunPrefab);
            FHGun gunPrefabSample = SingletonMono<FHGunManager>.instance.LoadGunSamplePrefab(gundata.gunPrefab);
            PackedSprite sprite = gunPrefabSample.barrelSprite.transform.GetComponent<PackedSprite>() ;
            SingletonMono<FHGunManager>.instance.gunSpriteManager.AddSprite(sprite);
            FHUtils.ImportSpriteToTexture(sprite, gunTexture);
        }

        gunCardController.SetTrigger("ShowCard");
        afterShowCard = afterShow;
        cardName.text = ManualSingletonMono<FHLocalization>.instance.GetString(gundata.gunNameID);
        cardNumber.text = "x" + count;
        totalTitleLabel.gameObject.SetActive(true);
        totalTitleLabel.text = ManualSingletonMono<FHLocalization>.instance.GetString(6000,gundata.gunlevel);
        Debug.LogWarning("total value : "+gundata.gunInvenCount+gundata.gunCount+ "= guninven : "+ gundata.gunInvenCount);
        // The progress slider is shown only for normal event guns.
        gunSliderController.gameObject.SetActive(gundata.gunTypeEvent == GunTypeEvent.Normal);
        gunSliderController.InitValue(gundata.gunInvenCount, gundata.gunRequire);
        // The slider counts from the copies already owned to owned plus new after 0.3 seconds:
        // owning 3 and gaining 2 animates 3 to 5 out of gunRequire.
        gunSliderController.SetValue(gundata.gunInvenCount + gundata.gunCount, 0.3f);

        SingletonMono<FHAudioManager>.instance.PlaySound("open_chest");
    }

    public void ShowGold(long gold, Action afterShow)
    {
        totalTitleLabel.gameObject.SetActive(false);
        cardName.text = ManualSingletonMono<FHLocalization>.instance.GetString(6001);
        cardNumber.text = "+" + gold;
        gunSliderController.gameObject.SetActive(false);
        gunTexture.gameObject.SetActive(false);
        goldSliderController.gameObject.SetActive(true);
        goldIcon.SetActive(true);
        // The profile's gold is credited here, so each ShowGold call adds the amount again; the
        // slider animates from the old balance to the new one.
        goldSliderController.InitValue(SingletonMono<FHPlayerProfile>.instance.gold);
        SingletonMono<FHPlayerProfile>.instance.gold += gold;
        goldSliderController.SetValue(SingletonMono<FHPlayerProfile>.instance.gold, 0.3f);

        gunCardController.SetTrigger("ShowCard");
        afterShowCard = afterShow;
        SingletonMono<FHAudioManager>.instance.PlaySound("open_chest");
    }

    /// <summary>
    /// Runs the callback stored by the latest ShowCard or ShowGold, if any.
    /// </summary>
    public void AfterShowCard()
    {
        if (afterShowCard != null)
        {
            afterShowCard();
        }
    }

    public void HideCard()
    {
        gunCardController.SetTrigger("Hide");
    }
}
