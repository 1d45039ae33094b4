/*
 * Drives the battle scene's tutorial arrows. The boss arrow tracks the boss on screen each frame
 * while a boss is set through SetBoss, and it is hidden otherwise. Start hides all four arrows,
 * and CheckBattleArrow later shows the ranking and retry arrows.
 */
using UnityEngine;

public class BattleSceneTutorial : SingletonMono<BattleSceneTutorial> {
	public GameObject RankingArrow;
	public GameObject RankingArrowNotGift;
	public GameObject RetryArrow;

	public GameObject BossArrow;
	public GameObject Boss;
	public Camera uiCamera;


	/// <summary>
	/// Projects the world point through the main camera and moves it 100 screen pixels up. It then
	/// maps the point back through GuiManager's UI camera, not through this class's uiCamera field.
	/// </summary>
	private Vector3 getTutorialPos(Vector3 worldPos)
	{
		
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(worldPos);
		
		screenPoint.z = 0f;
		screenPoint.y += 100f;

		return GuiManager.instance.uiCamera.ScreenToWorldPoint(screenPoint);
	}

	void Update(){

		if (Boss != null)
		{
			Vector3 bossUIPos = getTutorialPos(Boss.transform.position);

			BossArrow.transform.position = bossUIPos;
			BossArrow.SetActive(true);
		}
		else
		{
			BossArrow.SetActive(false);
		}
	}

	void Start(){
		RankingArrow.SetActive(false);
		RankingArrowNotGift.SetActive(false);
		RetryArrow.SetActive(false);
		BossArrow.SetActive(false);

	}

	/// <summary>
	/// Acts only while the online tutorial is unfinished, and then leaves the arrows as they are. A
	/// trophy count of 0 or less shows the retry arrow.
	/// </summary>
	public void CheckBattleArrow(bool isUp, int trophy ){

		if (!SavedSettings.instance.finishOnlineTutorial) {
			RankingArrow.SetActive (isUp);
			RankingArrowNotGift.SetActive (isUp);
			RetryArrow.SetActive (trophy <= 0);
		}
	}

	public void SetBoss(GameObject boss)
	{
		Boss = boss;
	}
}
