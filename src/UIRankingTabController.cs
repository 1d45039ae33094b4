/*
 * Ranking tab that, once set up, forwards its clicks to the ranking controller and highlights
 * itself when its rank type matches the one given.
 */
using UnityEngine;

public class UIRankingTabController : UITabController
{
	private BFUIRanking iRankingController;
	public BFRankingType RankType;

	public void Setup(BFUIRanking controller)
	{
		this.gameObject.SetActive(true);
		iRankingController = controller;
	}
	
	/// <summary>
	/// Raises the tab click event.
	/// </summary>
	public void OnTabClick()
	{
		iRankingController.OnClickTab(RankType);
	}

	public void SetEnable(BFRankingType rankType)
	{
		SetState(RankType == rankType);
	}
}
