/*
 * One day's slot in the daily gift list. It toggles its animator and widget look, the current-day
 * background and the collected check mark. UpdateInfo stores the gold value that DailyGold
 * returns.
 */
using UnityEngine;

public class UIDailyGiftItem : MonoBehaviour {
		
	public GameObject dayLabelBg;
	public GameObject checker;

	int nGold = 0;
	
	public int DailyGold
	{
		get { return nGold; }
	}
	
	public void Enable(bool enable)
	{
		this.GetComponent<Animator>().enabled = enable;
		if(enable) {
			UIHelper.EnableWidget(gameObject, 1.0f);
		}
		else {
			UIHelper.DisableWidget(gameObject, 0.5f);
		}
	}

	public void SetCurrent(bool current)
	{
		dayLabelBg.SetActive(current);
	}

	public void SetCollected(bool collected)
	{
		checker.SetActive(collected);
	}

	/// <summary>
	/// Writes the day into the direct child "DayLabel" and "+value" into the direct child "Label".
	/// </summary>
	public void UpdateInfo(int _day, int _type, int _value)
	{
		nGold = _value;

		//day
		gameObject.transform.FindChild("DayLabel").transform.GetComponent<UILabel>().text = _day.ToString();
		gameObject.transform.FindChild("Label").transform.GetComponent<UILabel>().text = "+" + _value.ToString();
	}
}
