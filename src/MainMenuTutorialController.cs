/*
 * Shows the main menu's tutorial arrows. Start picks either the single-play or the battle arrow
 * and computes the gun-upgrade flag once, storing it on the profile. Update then re-reads that
 * flag and the setting-arrow conditions every frame.
 */
using UnityEngine;

public class MainMenuTutorialController : MonoBehaviour {
	public GameObject singleArrow;	
	public GameObject battleArrow;	
	public GameObject gunArrow;
	public GameObject settingArrow;

	void Start()
	{
		checkShowArrow();
	}
	void Update()
	{
		gunArrow.SetActive(FHPlayerProfile.instance.tutorialGun);
		if(FHPlayerProfile.instance.finishTutorialGun
			&& FHPlayerProfile.instance.user_name_changed == 0 &&
			FHPlayerProfile.instance.trophy > 0) {
			settingArrow.SetActive(true);
		}else {
			settingArrow.SetActive(false);
		}
	}
	
	void checkShowArrow() {
		singleArrow.SetActive(false);
		battleArrow.SetActive(false);

		Debug.LogWarning("play stage : " + FHPlayerProfile.instance.playStage);
		// At most one of the two arrows shows. The single-play arrow takes priority until a stage
		// has been played, and the battle arrow shows after that while there are no trophies.
		if (FHPlayerProfile.instance.playStage <= 0) {
			singleArrow.SetActive(true);
		} else if (FHPlayerProfile.instance.trophy <= 0) {
			battleArrow.SetActive(true);
		}



		FHPlayerProfile.instance.tutorialGun = getGunUpgradeTutorial();
	}
	
	/// <summary>
	/// If any gun has reached level 2, the tutorial is marked finished on the profile, so later
	/// calls return false at once. Otherwise the scan keeps the gun whose id matches the current
	/// one.
	/// </summary>
	bool getGunUpgradeTutorial() {
		
		if(FHPlayerProfile.instance.finishTutorialGun) {
			return false;
		}
		
		GunData currentGun= null;
		
		foreach( GunData d in FHPlayerProfile.instance.gunDicts.Values ) {
			
			if(d.Gunproperties.level >= 2) {
				FHPlayerProfile.instance.finishTutorialGun = true;
				return false;
			}
			
			if( d.gunid ==  FHPlayerProfile.instance.currentGunID) {
				currentGun = d;
			}
		}
		
		bool showTutorial = false;
		
		// All four checks must pass. For example, a count of 2 with exactly 5000 gold still
		// returns false, because gold must be above 5000.
		if(currentGun.count >= 2
		   && FHPlayerProfile.instance.gold > 5000
		   && FHPlayerProfile.instance.playStage > 0
		   && FHPlayerProfile.instance.trophy > 0 // battle 1회 이상
		   ) {
			showTutorial = true;
		}
		
		return showTutorial;
	}
}
