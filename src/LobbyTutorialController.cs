/*
 * On lobby start, shows tutorial arrows based on stage progress and trophies. It also opens any
 * gift or ranking panel that FHSystem has flagged.
 */
using UnityEngine;

public class LobbyTutorialController : MonoBehaviour {
	public GameObject missionArrow;	
	public GameObject backArrow;

	void Start()
	{
		// The back arrow shows only after stage 3 or later has been reached with no trophies yet.
		missionArrow.SetActive(FHPlayerProfile.instance.playStage <= 0);
		if(FHPlayerProfile.instance.playStage > 2 && FHPlayerProfile.instance.trophy ==0) {
			backArrow.SetActive(true);
		}else {
			backArrow.SetActive(false);
		}



		// Each flag is cleared before its panel opens, so the panel is shown once per flag set.
		if (FHSystem.instance.isShowGift) {
			FHSystem.instance.isShowGift = false;
			GuiManager.ShowPanel (GuiManager.instance.guiBFBox );
		}
		if (FHSystem.instance.isShowRanking) {
			FHSystem.instance.isShowRanking = false;
			GuiManager.ShowPanel (GuiManager.instance.guiBFRanking );
		}



	}

	void Update()
	{
	}
}
