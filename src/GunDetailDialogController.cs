using UnityEngine;

/// <summary>
/// The gun detail dialog (guiBFGunDetail), opened from a card that has the cards for its gun's next
/// level: the gun's name and level, and the properties the card shows (gun rate, power rate, max
/// hits, bet bonus) with the change the next level brings. Upgrading replaces the gun by its next
/// level's gun, on the server and on the card.
/// </summary>
public class GunDetailDialogController : UIBaseDialogHandler
{
	public FHUILabelStringID nameLabel;
	public UILabel levelLabel;
	public GunPropertiesChange gunRate;
	public GunPropertiesChange powerRate;
	public GunPropertiesChange maxHits;
	public GunPropertiesChange betBonus;

	private GunItemController item;

	public override void OnBeginShow(object parameter)
	{
		base.OnBeginShow(parameter);
		item = (GunItemController)parameter;
		GunData data = item.gunUpgradeData.data;
		nameLabel.StringID = data.guninfo.nameid;
		SetLevel(data);
		float[] now = Values(data.Gunproperties);
		float[] next = Values(ConfigManager.configGunProperties.GetGunPropertiesByLevel(data.guninfo.guninfoid, data.Gunproperties.level + 1));
		GunPropertiesChange[] rows = Rows;
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i].SetGunProp(now[i], next[i] - now[i]);
		}
	}

	public void OnUpgradeClick()
	{
		GunData old = item.gunUpgradeData.data;
		FHHttpClient.GunRequest.UpgradeGun(old.gunid, delegate (UpgradeGunResponse response)
		{
			if (response.resultCode != FHHttpClient.OK)
			{
				SingletonMono<GuiManager>.instance.ShowError(response.resultCode, null);
				return;
			}
			item.FinishUpgrade(response.gunID, response.gunCount);
			SetLevel(item.gunUpgradeData.data);
			float[] from = Values(old.Gunproperties);
			float[] to = Values(item.gunUpgradeData.data.Gunproperties);
			GunPropertiesChange[] rows = Rows;
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i].updateGunProp(from[i], to[i]);
			}
		});
	}

	public void OnCloseClick()
	{
		GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFGunDetail);
	}

	private void SetLevel(GunData data)
	{
		levelLabel.text = ManualSingletonMono<FHLocalization>.instance.GetString(6000, data.Gunproperties.level);
	}

	private GunPropertiesChange[] Rows
	{
		get { return new GunPropertiesChange[] { gunRate, powerRate, maxHits, betBonus }; }
	}

	/// <summary>The values in the order of Rows; the bet bonus is level minus one, as on the card.</summary>
	private static float[] Values(ConfigGunPropertiesRecord properties)
	{
		return new float[] { properties.gunrate, properties.GetPowerRate(), properties.maxhits, properties.level - 1 };
	}
}
