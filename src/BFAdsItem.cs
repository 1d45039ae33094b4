/*
 * Defines the ad kinds an ad entry can have and a list item component that stores its controller
 * and entry and labels itself by the entry's kind; Interstitial is the default kind of a new
 * entry.
 */
using UnityEngine;

public class AdsItemInfo
{
    public enum AdsType
    { 
        Banner = 0,
        Interstitial = 1,
        RewardVideo = 2,
        NativeExpress = 3
    }
    public AdsType type = AdsType.Interstitial;
}

public class BFAdsItem : MonoBehaviour
{
    [SerializeField]
    protected UILabel descriptionText;

    protected BFAdsController manager;
    protected AdsItemInfo info;
    /// <summary>
    /// Each of the four enum values writes its own fixed label text; any other value leaves the
    /// label unchanged, and the manager and info are only stored.
    /// </summary>
    public void Setup(BFAdsController manager, AdsItemInfo info)
    {
        this.manager = manager;
        this.info = info;
        if (info.type == AdsItemInfo.AdsType.Banner)
        {
            descriptionText.text = "Banner Ads";
        }
        if (info.type == AdsItemInfo.AdsType.Interstitial)
        {
            descriptionText.text = "Interstitial";
        }
        if (info.type == AdsItemInfo.AdsType.NativeExpress)
        {
            descriptionText.text = "NativeExpress";
        }
        if (info.type == AdsItemInfo.AdsType.RewardVideo)
        {
            descriptionText.text = "RewardVideo";
        }
    }

    public void OnGetGiftClick()
    {
    }
}
