/*
 * Runs the free gem button. A clock counts down to the next free gem, then the button switches to
 * an animated sprite and a click claims the gem from the server. The time left is the profile's
 * bonus time minus the seconds elapsed since the last sync, and tempOffsetTime records the
 * login-relative time of that sync. Clicking before the countdown ends shows the remaining time
 * instead.
 */
using UnityEngine;

public class FreeGemController : MonoBehaviour
{
    private const string BG_OFF_SPRITE_NAME = "FB_ui_icon_free_off";
    private const string BG_ON_SPRITE_NAME = "FB_ui_icon_free_0";

    public UILabel messageText;
    public ClockController clockController;

    private bool canGetGem;

    public UISpriteAnimation onBG;

    void Start()
    {
        refreshTime();
    }

    private void refreshTime()
    {
        // Returns to the static off sprite before the countdown restarts, since activeFreeGem may
        // have left the animation running.
        onBG.GetComponent<UISpriteAnimation>().enabled = false;
        onBG.GetComponent<UISprite>().spriteName = BG_OFF_SPRITE_NAME;
        canGetGem = false;
        // Bonus time 600, 1000 seconds since login and a sync at 900 gives 600 - (1000 - 900) =
        // 500 seconds left. A negative result is clamped to zero, so the clock ends at once.
        var timeRemain = SingletonMono<FHPlayerProfile>.instance.freeBonusTime - (Singleton<TimeManager>.instance.TimeFromLogin - SingletonMono<FHSystem>.instance.tempOffsetTime);
        timeRemain = timeRemain < 0 ? 0 : timeRemain;
        clockController.SetTime(timeRemain, () =>
        {
            //NOTE: time is up -> can get gem
            activeFreeGem();
        });
    }

    private void activeFreeGem()
    {
        canGetGem = true;
        onBG.namePrefix = BG_ON_SPRITE_NAME;
        onBG.GetComponent<UISpriteAnimation>().enabled = true;
    }

    public void OnGetGemClick()
    {
        if (canGetGem)
        {
            FHHttpClient.UserInfor.GetGem((response) =>
            {
                // A non-OK result code changes nothing, so the button stays claimable.
                if(response.resultCode != FHHttpClient.OK){
                    return;
                }
                if(response.success){
                    //NOTE: give gem to user
                    FHMainMenuManager.Instance.GetGift(Vector3.zero);
                    showTextMessage(ManualSingletonMono<FHLocalization>.instance.GetString(3210));
                    SingletonMono<FHAudioManager>.instance.PlaySound("sound_buy_heart");
                }
                // The server's remaining time and the sync time are applied even when success is
                // false, resyncing the countdown.
                SingletonMono<FHPlayerProfile>.instance.freeBonusTime = response.timeRemain;
                SingletonMono<FHSystem>.instance.tempOffsetTime = Singleton<TimeManager>.instance.TimeFromLogin;
                refreshTime();
            });
        }
        else
        {
            // endTime is passed to TimeSpan.FromSeconds, so 3725 formats as 1 : 2 : 5. Hours come
            // from TotalHours and can exceed 23, and no field is zero-padded.
            var timeRemain = clockController.endTime;
            var span = System.TimeSpan.FromSeconds(timeRemain);
            string timeRemainString = string.Format("{0} : {1} : {2}",(int)span.TotalHours,span.Minutes,span.Seconds);
            var message = string.Format(ManualSingletonMono<FHLocalization>.instance.GetString(3209), timeRemainString);
            showTextMessage(message);
        }
    }

    private void showTextMessage(string message){
        messageText.text = message;
        messageText.gameObject.SetActive(true);
        messageText.GetComponent<TweenPosition>().enabled = true;
        // Both tweens restart from their beginning, so the message replays on each call even while
        // it is still showing.
        messageText.GetComponent<TweenPosition>().ResetToBeginning();
        messageText.GetComponent<TweenAlpha>().enabled = true;
        messageText.GetComponent<TweenAlpha>().ResetToBeginning();
    }
}
