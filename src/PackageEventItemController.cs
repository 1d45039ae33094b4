/*
 * Fills one package entry from the package shop config on Start: localised name and description,
 * ruby and chest amounts, chest sprite, and the price the payment controller gives for the
 * package's iap key.
 */
using UnityEngine;

public class PackageEventItemController : MonoBehaviour
{
    public int packageID;
    public UISprite chestSprite;
    public UILabel gemLabel;
    public UILabel chestLabel;
    public UILabel packageDescription;
    public UILabel packageName;
    public UILabel packagePrice;

	void Start ()
    {
        // packageID must be set before Start, as it is read only once.
        ConfigPackageShopRecord configPackage = ConfigManager.configPackage.GetPackageShopByID(packageID);
        packageDescription.text = ManualSingletonMono<FHLocalization>.instance.GetString(configPackage.descriptionid);
        packageName.text = ManualSingletonMono<FHLocalization>.instance.GetString(configPackage.nameid);
        gemLabel.text = "x" + configPackage.ruby;
        chestLabel.text = "x" + configPackage.chest;
        chestSprite.spriteName = configPackage.chestimage;
        packagePrice.text = SingletonMono<FHSystem>.instance.paymentController.GetRubyPrice(configPackage.iap);
	}
}
