/*
 * Shows the heart count and a minutes:seconds countdown to the next heart. Heart data is fetched
 * from the server on the first frame and whenever the local countdown runs out. isUpdating keeps
 * Update idle while a request is pending. An error dialog then either retries from the main menu
 * or loads the main menu from any other scene.
 */
using PeldaRio.DataModel;
using UnityEngine;

public class BFUITime : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the most recently woken instance is the one exposed.
	/// </summary>
	public static BFUITime Instance;

	public UILabel timeLabel;
	public UILabel heartLabel;

	private double timeCoolDown;
	private bool isFirst;
    private bool isUpdating;

	void Awake()
	{
		Instance = this;
	}

	void Start ()
	{
		isFirst = true;
	}

    private void updateHeartInfor(HeartInfo heartInfor)
    {
        // On failure isUpdating stays true, so Update does nothing until the error dialog's
        // callback clears it, and it clears it only in the main menu.
        if (heartInfor.resultCode == FHHttpClient.OK) { 
            isUpdating = false;
		    SingletonMono<FHPlayerProfile>.instance.heart = heartInfor.heart;
		    timeCoolDown = heartInfor.timeCoolDown;
		    updateUI();
        } else { 
            SingletonMono<GuiManager>.instance.ShowError(heartInfor.resultCode,(r) =>{
                if (SingletonMono<FHSceneManager>.instance.GetCurrentSceneName() == "MainMenu")
                {
                    isFirst = true;
                    isUpdating = false;
                } else
                {
                    SingletonMono<FHLoadingManager>.instance.LoadToScene("MainMenu");
                }
                return true;
            });
        }
	}

	void updateUI()
	{
		// A cooldown of 125.7 seconds shows as 02:05: 2 whole minutes and 5 whole seconds, both
		// truncated.
		var minutes = (int)(timeCoolDown / 60);
		var seconds = (int)(timeCoolDown % 60);
		heartLabel.text = SingletonMono<FHPlayerProfile>.instance.heart.ToString();
		timeLabel.text = minutes.ToString("00") + ":" + seconds.ToString("00");
	}

	void Update ()
	{
        if (isUpdating) return;
		if (isFirst)
		{
            isUpdating = true;
			isFirst = false;
            FHHttpClient.UserInfor.GetHeartInfor(updateHeartInfor);
		} else
		{
			//set to 0 if heart >= 5, dont call api
			if (SingletonMono<FHPlayerProfile>.instance.heart >= 5)
			{
				if (timeCoolDown != 0) timeCoolDown = 0;
				updateUI();
				return;
			}

			// Counts down locally between server calls. At zero or below, a new fetch starts
			// instead of a label refresh.
			timeCoolDown -= Time.deltaTime;
			if (timeCoolDown <= 0)
			{
                isUpdating = true;
                FHHttpClient.UserInfor.GetHeartInfor(updateHeartInfor);
			}
			else if (!isUpdating) updateUI();
		}
	}

	public double GetRemainHeartTime()
	{
		return timeCoolDown;
	}

}
