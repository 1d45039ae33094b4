/*
 * Runs a big-or-small card guessing mini game inside a dialog. OnBeginShow reads a "giftID$$gold"
 * string, resets the board and starts the frame lights and a 5-second countdown. The player then
 * picks big or small (a timeout picks big) or presses stop. OnGo spins the card and asks the
 * server for the result, and CheckCardProcessTime waits for both the minimum spin time and the
 * reply before judging the round. It then either ends the game on a loss or six wins, or starts a
 * new countdown. statePlay, isRandCardStop and finalCardNum are shared between these coroutines
 * and the server callbacks.
 */
using System.Collections;
using UnityEngine;

public class BFUIMiniGame : UIBaseDialogHandler
{
	/// <summary>
	/// countDownStart reads this: playing ends the countdown, and select_BigSmall lets a timeout
	/// pick big.
	/// </summary>
	private enum STATE_PLAY
	{
		None = 0,
		playing = 1,
		select_BigSmall = 2

	}

    public UIButton     BtnStop;
    public UIButton[]   BtnBigSmall;

    public  UILabel     betMoney;
    public  UISprite    sprRandCard;
    public GameObject   objMarkWin;
    public GameObject   objMarkLose;
    public GameObject[] objwinStars;
    public GameObject[] objFrameEffects;
    public GameObject   objWinEffect;

    public UILabel  countDownLabel;

    public GameObject   objUIResult;

    STATE_PLAY          statePlay = STATE_PLAY.None;
    /// <summary>
    /// The pick sent to the server: 0 for stop, 1 for small, 2 for big.
    /// </summary>
    int stateBigSmall = 0;          
    /// <summary>
    /// An index into cardName; OnGo sets it to -1 while the server reply is pending.
    /// </summary>
    int finalCardNum    = 0;
    int winCount        = 0;
    int frameEffectCount = 0;
    int giftID          = 0;
    int startGold       = 0;
    long finishGold     = 0;

    /// <summary>
    /// Index i holds card rank i+2: index 0 is the 2, index 8 is the 10, and indexes 9 to 11 are J,
    /// Q and K.
    /// </summary>
    string[] cardName   = new string[] { "FB_ui_mini_card_2", "FB_ui_mini_card_3", "FB_ui_mini_card_4", "FB_ui_mini_card_5", "FB_ui_mini_card_6",
                                "FB_ui_mini_card_7", "FB_ui_mini_card_8", "FB_ui_mini_card_9", "FB_ui_mini_card_10", "FB_ui_mini_card_j",
                                "FB_ui_mini_card_q", "FB_ui_mini_card_k"};
    bool    isRandCardStop  = true;
    /// <summary>
    /// The card spins for at least this many seconds.
    /// </summary>
    float   randTime        = 4;
    int     countDownSelect = 5;
    /// <summary>
    /// Holds the shared blackBorder colour from before darkening, so that closing can restore it.
    /// </summary>
    Color blackBorderColor;
    FHTextFadeOut fadeOutTimeOutEffect;
    /// <summary>
    /// The direction of the frame light sweep; it persists between showings.
    /// </summary>
    bool bUpCount = true;
	// Use this for initialization
	void Start () {
        // Shows the profile's gold until OnBeginShow replaces it with startGold.
        betMoney.text = SingletonMono<FHPlayerProfile>.instance.gold.ToString("0,0");
	}

    public override void OnInit()
    { }

    void ToggleDarkBackground(bool isShowed)
    {
        if (isShowed)
        {
            // The colour is saved before alpha is set to 0.8, so the false branch can put it back.
            blackBorderColor = SingletonMono<GuiManager>.instance.blackBorder.GetComponent<UISprite>().color;
            SingletonMono<GuiManager>.instance.blackBorder.GetComponent<UISprite>().alpha = 0.8f;
        }
        else
        {
            SingletonMono<GuiManager>.instance.blackBorder.GetComponent<UISprite>().color = blackBorderColor;
        }
    }
    public override void OnBeginShow(object parameter)
    {
        ToggleDarkBackground(true);

        objUIResult.SetActive(false);
        string szText = string.Empty;

        // Any parameter that is not a string leaves szText empty.
        if (parameter is string)
        {
            szText = (string)parameter;
        }


        // For example, "17$$2500.9" gives giftID 17 and startGold 2500, because the double is
        // truncated by the int cast.
        string[] split = szText.Split(new string[] { "$$" },
            System.StringSplitOptions.RemoveEmptyEntries);

        giftID = int.Parse(split[0]);
        startGold = (int)double.Parse(split[1]);
                     
        countDownSelect = 5;
        countDownLabel.gameObject.SetActive(true);
        countDownLabel.text = countDownSelect.ToString();
        // Cached here because countDownStart calls StartEffect on it.
        fadeOutTimeOutEffect = countDownLabel.GetComponent<FHTextFadeOut>();

        statePlay = STATE_PLAY.select_BigSmall;
        winCount = 0;
        for(int i=0; i<objwinStars.Length; i++)
        {
            objwinStars[i].SetActive(false);
        }
        objWinEffect.SetActive(false);
        objMarkWin.SetActive(false);
        objMarkLose.SetActive(false);
        isRandCardStop = true;
        betMoney.text = startGold.ToString("#,0");
     
        BtnStop.gameObject.SetActive(true);
        BtnBigSmall[0].state = UIButtonColor.State.Normal;
        BtnBigSmall[1].state = UIButtonColor.State.Normal;

        // Enabled again because OnBig, OnSmall and OnStop disable both buttons.
        BtnBigSmall[0].enabled = true;
        BtnBigSmall[1].enabled = true;

        StartCoroutine(frameEffectUpdate());

        StartCoroutine(countDownStart());
    }

    public void OnClose()
    {
        StopCoroutine("frameEffectUpdate");
        GuiManager.HidePanel(SingletonMono<GuiManager>.instance.guiBFMiniGame);
        ToggleDarkBackground(false);
    }

    /// <summary>
    /// Every 0.1 s it lights exactly one frame and moves the index up or down, reversing at the
    /// ends. With 4 frames, the lit sequence is 0,1,2,3,3,2,1,0,0,1, so each end shows twice.
    /// </summary>
    IEnumerator frameEffectUpdate()
    {
        yield return new WaitForSeconds(0.1f);

        for(int i=0; i<objFrameEffects.Length; i++)
        {
            objFrameEffects[i].SetActive(false);
        }

        objFrameEffects[frameEffectCount].SetActive(true);

        if(bUpCount)
        {
            frameEffectCount++;

            if(frameEffectCount >= objFrameEffects.Length)
            {
                frameEffectCount = objFrameEffects.Length - 1;
                bUpCount = false;
            }
        }
        else
        {
            frameEffectCount--;

            if(frameEffectCount < 0)
            {
                frameEffectCount = 0;
                bUpCount = true;
            }
        }

        // Each step starts the next as a nested coroutine, so the sweep continues while the object
        // stays active.
        yield return StartCoroutine(frameEffectUpdate());
    }

    IEnumerator randCardProcess()
    {
        // The chain ends here only after CheckCardProcessTime has set the flag, and that happens
        // once finalCardNum is a valid index.
        if(isRandCardStop)
        {
            sprRandCard.spriteName = cardName[finalCardNum];
            yield break;
        }

        yield return new WaitForSeconds(0.1f);

        // The int overload of Random.Range excludes its upper bound, so this picks any index 0 to 11,
        // king included.
        int randNum = Random.Range(0, cardName.Length);
        sprRandCard.spriteName = cardName[randNum];

        yield return StartCoroutine(randCardProcess());
    }

    IEnumerator CheckCardProcessTime()
    {
        // The card spins at least randTime seconds, and on until the server reply in OnGo has set
        // finalCardNum, so the round is judged on its own card.
        yield return new WaitForSeconds(randTime);
        while (finalCardNum < 0)
        {
            yield return null;
        }
        SingletonMono<FHAudioManager>.instance.StopSoundLoop("mini_run");

        // This makes randCardProcess show the final card on its next tick, and it lets OnBig and
        // OnSmall act again.
        isRandCardStop = true;

        objMarkWin.SetActive(false);
        objMarkLose.SetActive(false);

        // Big (2) wins on index 6 or more, which is cards 8 to K; small (1) wins below 6, which is
        // cards 2 to 7. Index 6, for example, is the 8 card, so big wins.
        if (stateBigSmall == 2)
        {
            if(finalCardNum >= 6)
            {
                SingletonMono<FHAudioManager>.instance.PlaySound("mini_success");
                objMarkWin.SetActive(true);
                objWinEffect.SetActive(true);
            }
            else
            {
                SingletonMono<FHAudioManager>.instance.PlaySound("mini_fail");
                objMarkLose.SetActive(true);
            }
        }
        else if(stateBigSmall == 1)
        {
            if (finalCardNum < 6)
            {
                SingletonMono<FHAudioManager>.instance.PlaySound("mini_success");
                objMarkWin.SetActive(true);
                objWinEffect.SetActive(true);
            }
            else
            {
                SingletonMono<FHAudioManager>.instance.PlaySound("mini_fail");
                objMarkLose.SetActive(true);
            }
        }

        // Stars are lit up to the server's count, so that count must not exceed
        // objwinStars.Length.
        for(int i=0; i<winCount; i++)
        {
            objwinStars[i].SetActive(true);
        }
        // startGold now holds the gold value the server returned for this round.
        betMoney.text = startGold.ToString("#,0");
        // A loss ends the game at once, with both buttons disabled.
        if (objMarkLose.activeSelf)
        {
            BtnBigSmall[0].SetState(UIButtonColor.State.Disabled, true);
            BtnBigSmall[1].SetState(UIButtonColor.State.Disabled, true);
            StartCoroutine(ShowMiniGameResult());
            yield break;
        }
        // After a win it pauses 2 seconds; six wins end the game, and fewer start another pick
        // round.
        yield return new WaitForSeconds(2f);
        if(winCount >= 6)
        {
            BtnBigSmall[0].SetState(UIButtonColor.State.Disabled, true);
            BtnBigSmall[1].SetState(UIButtonColor.State.Disabled, true);
            StartCoroutine(ShowMiniGameResult());
        }
        else
        {
            statePlay = STATE_PLAY.select_BigSmall;
            countDownSelect = 5;
            countDownLabel.gameObject.SetActive(true);
            countDownLabel.text = countDownSelect.ToString();
            StartCoroutine(countDownStart());
            objWinEffect.SetActive(false);
            BtnStop.gameObject.SetActive(true);

            BtnBigSmall[0].enabled = true;
            BtnBigSmall[1].enabled = true;
            BtnBigSmall[0].SetState(UIButtonColor.State.Normal, true);
            BtnBigSmall[1].SetState(UIButtonColor.State.Normal, true);
        }
    }

    public void OnStop()
    {
        SingletonMono<FHAudioManager>.instance.PlaySound("mini_stop");
        countDownLabel.gameObject.SetActive(false);
        // 0 tells the server that neither big nor small was chosen.
        stateBigSmall = 0;
        BtnBigSmall[0].enabled = false;
        BtnBigSmall[1].enabled = false;
        BtnBigSmall[0].SetState(UIButtonColor.State.Disabled, true);
        BtnBigSmall[1].SetState(UIButtonColor.State.Disabled, true);
        BtnStop.gameObject.SetActive(false);
        
        FHHttpClient.RequestMiniGameResult(giftID, stateBigSmall, (int result, SimpleJSON.JSONNode json) =>
        {
            if (result == FHHttpClient.OK)
            {
                // total_gold becomes the profile's gold, while gold is the amount shown on the bet
                // label and the result panel.
                finishGold = (long)json["data"]["total_gold"].AsDouble;
                startGold = (int)json["data"]["gold"].AsDouble;
                betMoney.text = startGold.ToString("#,0");
                winCount = json["data"]["count"].AsInt;
                SingletonMono<FHPlayerProfile>.instance.gold = finishGold;
                if (objUIResult != null)
                {
                    StartCoroutine(ShowMiniGameResult());
                }

            }
            else
            {
                Debug.LogError("RequestMiniGameResult - Error");
                OnClose();
            }
        });
    }
    IEnumerator ShowMiniGameResult()
    {
        Debug.LogWarning("show mini game result : " + finishGold);
        // The result panel shows startGold, and the game closes 2 seconds later.
        objUIResult.GetComponent<BFUIMiniGameResult>().SetResultMoney(startGold);
        objUIResult.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        yield return new WaitForSeconds(1.0f);
        OnClose();
    }

    void OnGo()
    {
        // Setting playing makes any running countdown stop at its next tick.
        statePlay = STATE_PLAY.playing;
        countDownLabel.gameObject.SetActive(false);
        BtnStop.gameObject.SetActive(false);

        objMarkWin.SetActive(false);
        objMarkLose.SetActive(false);

        isRandCardStop = false;
        // -1 keeps CheckCardProcessTime waiting until the reply below gives a real card.
        finalCardNum = -1;
        StartCoroutine(randCardProcess());    
        StartCoroutine(CheckCardProcessTime());
        // The request is sent after both coroutines start, so the reply may arrive before or after
        // randTime.
        FHHttpClient.RequestMiniGameResult(giftID, stateBigSmall, (int result, SimpleJSON.JSONNode json) =>
        {
            // A failed bet has no card to show, so the game closes.
            if (result != FHHttpClient.OK)
            {
                SingletonMono<FHAudioManager>.instance.StopSoundLoop("mini_run");
                OnClose();
                return;
            }
            finishGold = (long)json["data"]["total_gold"].AsDouble;
            startGold = (int)json["data"]["gold"].AsDouble;
            winCount = json["data"]["count"].AsInt;
            // Subtracting 2 turns the server's result into an index, so 2 maps to the 2 card and
            // 13 to the king.
            finalCardNum = json["data"]["result"].AsInt - 2;
        });

        // The loop is stopped in CheckCardProcessTime or in the failure branch above.
        SingletonMono<FHAudioManager>.instance.PlaySoundLoop("mini_run");
    }

    public void OnBig()
    {
        // Picks are ignored while the card is spinning.
        if (!isRandCardStop) { return; }
        stateBigSmall = 2;
        BtnBigSmall[0].enabled = false;
        BtnBigSmall[1].enabled = false;
        // Both buttons stop taking input; the chosen one stays Normal and the other shows as
        // disabled.
        BtnBigSmall[1].SetState(UIButtonColor.State.Disabled, true);
        BtnBigSmall[0].SetState(UIButtonColor.State.Normal, true);
        OnGo();
    }
    public void OnSmall()
    {
        if (!isRandCardStop) { return; }
        stateBigSmall = 1;
        BtnBigSmall[0].enabled = false;
        BtnBigSmall[1].enabled = false;
        BtnBigSmall[1].SetState(UIButtonColor.State.Normal, true);
        BtnBigSmall[0].SetState(UIButtonColor.State.Disabled, true);
        OnGo();
    }

    /// <summary>
    /// Ticks once a second: from 5 it shows 4, 3, 2 and 1, and after the fifth tick it reaches 0
    /// and picks big, about 5 seconds in all.
    /// </summary>
    IEnumerator countDownStart()
    {
        fadeOutTimeOutEffect.StartEffect();
        yield return new WaitForSeconds(1);

        // This stops a chain left over from a round once OnStop or OnGo has hidden the label or
        // set playing.
        if (!countDownLabel.gameObject.activeSelf || statePlay == STATE_PLAY.playing) { yield break; }
        countDownSelect--;
        if (countDownSelect <= 0)
        {
            if (statePlay == STATE_PLAY.select_BigSmall)
            {
                OnBig();
            }
            yield break;
        }

        countDownLabel.text = countDownSelect.ToString();
        yield return StartCoroutine(countDownStart());
    }
}
