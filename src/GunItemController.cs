/*
 * One card in the gun inventory list. Setup stores the owning GunInventoryController and fills the
 * card through UpdateGundataInfo. That method pairs the gun with the upgrade config for its next
 * level, sets the slider and upgrade button, draws the icon from the prefab's barrel sprite,
 * starts an expiry clock and fills the stat labels. Selecting a card marks it active and tells the
 * controller, and only an active card passes the choose click on. A finished upgrade rebuilds the
 * card from the new count, then notifies the controller and the player profile.
 */
using UnityEngine;

public class GunItemController : MonoBehaviour
{
	private const string CAN_UPGRADE_SPRITE = "FB_ui_weapon_bar_03";
	private const string NORMAL_UPGRADE_SPRITE = "FB_ui_weapon_bar_02";

	private const string CHOOSE_COMMON_GUN_SPRITE = "FB_ui_weaponcard_00_1";
	private const string NORMAL_COMMON_GUN_SPRITE = "FB_ui_weaponcard_00";
	
	private const string CHOOSE_RARE_GUN_SPRITE = "FB_ui_weaponcard_01_1";
	private const string NORMAL_RARE_GUN_SPRITE = "FB_ui_weaponcard_01";

	private const string CHOOSE_EPIC_GUN_SPRITE = "FB_ui_weaponcard_02_1";
	private const string NORMAL_EPIC_GUN_SPRITE = "FB_ui_weaponcard_02";

	private const string CHOOSE_LEGEND_GUN_SPRITE = "FB_ui_weaponcard_03_1";
	private const string NORMAL_LENGEND_GUN_SPRITE = "FB_ui_weaponcard_03";

	private const string CHOOSE_ULTIMATE_GUN_SPRITE = "FB_ui_weaponcard_04_1";
	private const string NORMAL_ULTIMATE_GUN_SPRITE = "FB_ui_weaponcard_04";

	private GunInventoryController controller;

	/// <summary>
	/// Marks this card as the selected one; it picks the background sprite and gates OnSelectClick
	/// and OnChooseClick.
	/// </summary>
	private bool isActive = false;

	public GunUpgradeData	gunUpgradeData;

	/// <summary>
	/// Recomputed by updateGunStatus on every data update; OnUpgradeClick opens the detail panel
	/// only when it is true.
	/// </summary>
	private bool				canUpgrade = false;

	public UISprite backgroundSprite;
	public FHUILabelStringID        nameLabel;
	public UILabel			levelLabel;
	public ClockController expireTimeClock;
	public UITexture		icon;
	public GunSliderController gunsliderController;
	public UIButton upgradeButton;
	public GameObject upgradePanel;
	public GameObject chooseButton;

	public UILabel gunTypeLabel;
	public UILabel gunRateLabel;
	public UILabel powerRateLabel;
	public UILabel betbonusLabel;
	public UILabel maxhitLabel;

	public GameObject upgradeTutorial;

	public void Setup(GunInventoryController controller, GunData data)
	{
		this.controller = controller;

		UpdateGundataInfo(data);

		upgradeTutorial.SetActive(false);
	}

	public void ActiveTutorial(bool active = true)
	{
		upgradeTutorial.SetActive(active);
	}

	public void UpdateGundataInfo(GunData data)
	{
		gunUpgradeData = new GunUpgradeData ();
		gunUpgradeData.data = data;
		// Queries the config for the next level: a level 3 gun of rarity 2 looks up (2, 4).
		// updateGunStatus treats a null result as maxed.
		gunUpgradeData.upgradeData = ConfigManager.configGunUpgrade.GetGunUpgradeByRarity(data.guninfo.gunrarityid, data.Gunproperties.level + 1);
		updateGunStatus ();

		FHGun gunSample = SingletonMono<FHGunManager>.instance.LoadGunSamplePrefab(data.guninfo.gunprefabname);
		PackedSprite gunIcon = gunSample.barrelSprite.transform.GetComponent<PackedSprite>();
		FHUtils.ImportSpriteToTexture(gunIcon, icon);
		expireTimeClock.gameObject.SetActive (data.expireTime != 0);
		Debug.LogWarning("time from login : " + Singleton<TimeManager>.instance.TimeFromLogin);
		// Remaining time is expireTime minus TimeFromLogin: with 5000 and 3200, the clock gets
		// 1800.
		double expire = data.expireTime - Singleton<TimeManager>.instance.TimeFromLogin;
		Debug.LogWarning("expire time : " + expire);

		// When the clock runs out, the gun list is requested again, and on result code 200 the
		// controller's OnBeginShow(null) runs.
		expireTimeClock.SetTime(expire, delegate() {
			FHHttpClient.GunRequest.GetListGun(delegate(GetGunsResponse response) {
				if (response.resultCode == 200)
					controller.OnBeginShow(null);
			});
		});

		nameLabel.StringID = data.guninfo.nameid;
		levelLabel.text = ManualSingletonMono<FHLocalization>.instance.GetString(6000,data.Gunproperties.level);
		gunTypeLabel.text = ManualSingletonMono<FHLocalization>.instance.GetString(data.guninfo.typeDescript);
		gunRateLabel.text = data.Gunproperties.gunrate.ToString();
		powerRateLabel.text = data.Gunproperties.GetPowerRate().ToString();
		// Shows the bet bonus as level minus one, so a level 1 gun shows 0.
		betbonusLabel.text = (data.Gunproperties.level - 1).ToString();

		maxhitLabel.text = data.Gunproperties.maxhits.ToString();
		// The upgrade panel shows only when expireTime is 0 or less.
		upgradePanel.SetActive(data.expireTime <= 0);
	}

	private void updateGunStatus()
	{
		if (gunUpgradeData.upgradeData != null)
		{
			int currentCount = gunUpgradeData.data.count;
			int requireCount = gunUpgradeData.upgradeData.upgraderequire;

			gunsliderController.InitValue(currentCount, requireCount);

			// The owned count must reach the requirement: a count of 5 against upgraderequire 5
			// allows an upgrade, and 4 does not.
			canUpgrade = currentCount >= requireCount;
		} 
		else
		{
			canUpgrade = false;
			gunsliderController.SetMax();
		}

		// Both the button's enabled flag and its visual state follow canUpgrade.
		upgradeButton.enabled = canUpgrade;
		upgradeButton.SetState(canUpgrade ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, false);
	}

	public void OnUpgradeClick()
	{
		if (canUpgrade)
			GuiManager.ShowPanel(SingletonMono<GuiManager>.instance.guiBFGunDetail, this);
	}

	public void FinishUpgrade(int gunid, int guncount)
	{
		Debug.LogWarning("gun choose : " + SingletonMono<FHPlayerProfile>.instance.currentGunID + "==== " + gunUpgradeData.data.gunid + "===" + gunid);
	
		// Rebuilds the card from the returned id and count before the controller and the profile
		// are told.
		GunData updatedItem = new GunData(gunid, guncount);
		UpdateGundataInfo (updatedItem);
		controller.FinishUpgrade ();
		
		SingletonMono<FHPlayerProfile>.instance.UpgradeGun(updatedItem);
	}

	public void OnSelectClick()
	{
		// Clicking a card that is already active does nothing; otherwise it turns active and
		// passes its gunid to the controller.
		if (isActive)
			return;

		SetCurrentGun (true);
		controller.SelectGun (gunUpgradeData.data.gunid);
	}

	public void OnChooseClick()
	{
		if (!isActive)
			return;

		controller.ChooseGun ();
	}

	public void SetCurrentGun(bool isActive)
	{
		this.isActive = isActive;
		backgroundSprite.spriteName = getSpriteName ();

		chooseButton.SetActive(isActive);
	}

	private string getSpriteName()
	{ 
		string ret = string.Empty;
		// Rarity picks the card frame and isActive picks its highlighted or normal version; a
		// rarity id outside the five cases leaves the sprite name empty.
		switch (gunUpgradeData.data.guninfo.gunrarityid)
		{
			case (int) GunRarity.Common:
				ret = isActive ? CHOOSE_COMMON_GUN_SPRITE : NORMAL_COMMON_GUN_SPRITE;
				break;
			case (int) GunRarity.Rare:
				ret = isActive ? CHOOSE_RARE_GUN_SPRITE : NORMAL_RARE_GUN_SPRITE;
				break;
			case (int) GunRarity.Epic:
				ret = isActive ? CHOOSE_EPIC_GUN_SPRITE : NORMAL_EPIC_GUN_SPRITE;
				break;
			case (int) GunRarity.Lengend:
				ret = isActive ? CHOOSE_LEGEND_GUN_SPRITE : NORMAL_LENGEND_GUN_SPRITE;
				break;
			case (int) GunRarity.Ultimate:
				ret = isActive ? CHOOSE_ULTIMATE_GUN_SPRITE : NORMAL_ULTIMATE_GUN_SPRITE;
				break;
		}
		
		return ret;
	}
}
