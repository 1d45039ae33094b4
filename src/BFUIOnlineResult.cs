/*
 * Runs the result panel after an online match. SetupResult gathers each seated player's score and
 * trophy change, credits the local player's gold and trophies, sorts the rows and gives the table
 * money to the top row. After a delay, ShowResult fills the row controllers, marks the local
 * player's row and plays the "Result" tween. OnShowResultFinish or OnShowLoseFinish enables the
 * buttons, and UpdateRank only applies once the rows are shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FH.MessageBox;
using ZalteVo.Facebook;

public class BFUIOnlineResult : MonoBehaviour, ICollectibleTarget
{
    public GameObject myBarBackGround;
    public GameObject resultObj;

    public UILabel resultBattleLabel;
    private bool isCanClose;
    /// <summary>
    /// -1 means no rank has been received yet; UpdateRank leaves the rows alone while either rank
    /// is -1.
    /// </summary>
    private int rankLocal = -1;
    private int rankGlobal = -1;
    private int starCounts = 0;
    public FHSceneOnlineController sceneOnline;
    public GameObject[] starObjects;

    private List<ResultData> listResult = new List<ResultData>();

    public List<ResultItemController> resultItemControllers;

    public GameObject withoutGiftObject;
    public GameObject withGiftObject;

    //table gold;
    private Vector3 tableGoldPos;
    public GameObject tableGoldTarget;
    public TableGoldController tableGoldController;

    private bool isShowedResult;

    public UILabel boxCountLabel;
    private int totalGift;

    public GameObject boxObject;
    public GameObject RankingObject;

    void Start()
    {
        isCanClose = false;
        gameObject.SetActive(false);
    }

    public void SetupResult(int[] trophy, int[] getscore, long tableMoney, long playergold, int _boss, Vector3 tableGoldPos)
    {
        Debug.LogWarning("setup result : " + _boss + "===" + tableMoney + "===" + playergold);
        this.tableGoldPos = tableGoldPos;
        isCanClose = false;
        gameObject.SetActive(true);
        // The result window starts at zero scale until ShowResult plays its tween on it.
        resultObj.transform.localScale = new Vector3(0, 0, 0);
        // A positive _boss value slows play and ramps it back to normal speed before the results
        // show; otherwise they show after one second. Both coroutines yield before calling
        // ShowResult, so listResult is already filled below by the time it is read.
        if (_boss > 0) {
            StartCoroutine(PrepareShow());
            // Locations 0 and 1 get the gold explosion with -1, and every other location gets 1.
            if (sceneOnline.userMe.location == 0 || sceneOnline.userMe.location == 1) {
                FHGuiCollectibleManager.instance.SpawnGoldExplosion(new Vector3(0,0,0), -1f);
            }
            else {
                FHGuiCollectibleManager.instance.SpawnGoldExplosion(new Vector3(0,0,0), 1f);
            }
        }
        else {
            StartCoroutine(ResultShow());
        }
        FHPlayerProfile.instance.gold = playergold;
        listResult.Clear();
        for (int i = 0; i < sceneOnline.players.Length; i++) {
            if (sceneOnline.players[i] != null && sceneOnline.players[i].playerOnline != null && sceneOnline.players[i].playerOnline.uid != null)
            {
                ResultData data = new ResultData();
                data.location = sceneOnline.players[i].playerOnline.location;
                data.name = sceneOnline.players[i].playerName;
                // Score and trophy arrays are indexed by seat location, not by the players array
                // index.
                data.score = getscore[data.location];
                data.trophy = trophy[data.location];
                if (FHPlayerProfile.instance.user_name == data.name) {
                    // The tutorial flag is set only if the trophy total was already positive
                    // before this match's change is added.
                    if (FHPlayerProfile.instance.trophy > 0) {
                        SavedSettings.instance.finishOnlineTutorial = true;
                        SavedSettings.Save();
                    }

                    FHPlayerProfile.instance.trophy += data.trophy;
                }
                listResult.Add(data);
            }

        }
        // Sorts by trophy change descending, then by score descending; e.g. two rows with 30
        // trophies and scores 800 and 900 put the 900 row first.
        listResult.Sort((r1, r2) =>
        {
            var compare = r2.trophy.CompareTo(r1.trophy);
            Debug.LogWarning("compare : " + compare);
            if (compare == 0) {
                return r2.score.CompareTo(r1.score);
            }
            return compare;
        });

        // Only the top row gets the table money, and checkMyResult uses bonus > 0 to choose its
        // label and star rule.
        listResult[0].bonus = tableMoney;

        //check share score
        if (FHPlayerProfile.instance.IsLoggedByFB()) {
            UpdateFacebookScore();
        }

    }

    private void UpdateFacebookScore() {
        if (FBLogin.HavePublishActions) {
            FBShare.PostScore(FHPlayerProfile.instance.trophy, isOK =>
            {
                Debug.Log("UpdateScoreFacebook: " + isOK);
                return;
            });   
        }
    }


    IEnumerator PrepareShow()
    {
        // WaitForSeconds uses scaled time, so these four steps take 1/0.2 + 1/0.4 + 1/0.6 + 1/0.8
        // ≈ 10.4 real seconds before normal speed returns.
        Time.timeScale = 0.2f;
        yield return new WaitForSeconds(1f);
        Time.timeScale = 0.4f;
        yield return new WaitForSeconds(1f);
        Time.timeScale = 0.6f;
        yield return new WaitForSeconds(1f);
        Time.timeScale = 0.8f;
        yield return new WaitForSeconds(1f);
        Time.timeScale = 1f;
        ShowResult();
    }

    IEnumerator ResultShow()
    {
        yield return new WaitForSeconds(1f);
        ShowResult();
    }

    void ShowResult()
    {
        Debug.LogWarning("show result");

        bool isDone = false;
        for(int i = 0; i < resultItemControllers.Count; i ++) {
            if (listResult.Count > i) {
                ResultItemController itemController = resultItemControllers[i];
                itemController.Setup(listResult[i], tableGoldController);
                // isMyRank is set inside Setup, so it can be read right after. The local row gets
                // the highlight bar reparented onto it and skips the shift below.
                if (itemController.isMyRank) {
                    checkMyResult(itemController);
                    isDone = true;
                    myBarBackGround.transform.SetParent(itemController.transform);
                    myBarBackGround.transform.localPosition = Vector3.zero;
                    myBarBackGround.transform.localScale = Vector3.one;
                    continue;
                }
            }
            else {
                resultItemControllers[i].ClearData();
            }
            
            // Every row after the local player's row moves 45 units down from its current
            // position.
            if (isDone) {
                Debug.LogWarning("item : " + i + "===" + resultItemControllers[i].transform.localPosition);
                resultItemControllers[i].transform.localPosition = new Vector3( resultItemControllers[i].transform.localPosition.x, resultItemControllers[i].transform.localPosition.y - 45, resultItemControllers[i].transform.localPosition.z);
            }
        }

        isShowedResult = true;
        DoTween("Result", resultObj);

    }

    private void checkMyResult(ResultItemController myController) {
        SingletonMono<BattleSceneTutorial>.instance.CheckBattleArrow(myController.isUp, myController.resultData.trophy);
        if (myController.resultData.bonus > 0) {
            resultBattleLabel.text = ManualSingletonMono<FHLocalization>.instance.GetString(3092);
            // With the bonus, a trophy change of 30 or more gives 3 stars, 16 to 29 gives 2 and
            // lower gives 1, so 20 gives 2. Without the bonus, one trophy or more gives 1 star,
            // else 0.
            if (myController.resultData.trophy >= 30) {
                starCounts = 3;
            }
            else if (myController.resultData.trophy > 15) {
                starCounts = 2;
            }
            else
                starCounts = 1;

            SingletonMono<FHAudioManager>.instance.PlaySound("play_result2", 0f);
        }
        else {
            resultBattleLabel.text = ManualSingletonMono<FHLocalization>.instance.GetString(3089);
            if (myController.resultData.trophy >= 1)
                starCounts = 1;
            else
                starCounts = 0;

            SingletonMono<FHAudioManager>.instance.PlaySound("play_result3", 0f);
        }
    }

    public void OnShowResultFinish()
    {
        Debug.LogWarning("Onshow Result Finish:");
        // The gift total arrives asynchronously, and Update redraws it every frame, so the box
        // label changes once the response sets totalGift.
        FHHttpClient.BoxItem.RequestGetTotalGift(response =>
        {
            if (response.resultCode == FHHttpClient.OK) {
                totalGift = response.total;
            }
            return;
        });
        isCanClose = true;
        StartCoroutine(ShowRankStar());
    }

    /// <summary>
    /// Lights up to three stars in order, 0.5 s apart, each with a sound.
    /// </summary>
    IEnumerator ShowRankStar() {
        if (starCounts > 0) {
            SingletonMono<FHAudioManager>.instance.PlaySound("get_star", 0f);
            starObjects[0].transform.FindChild("enable").gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
        if (starCounts > 1) {
            SingletonMono<FHAudioManager>.instance.PlaySound("get_star", 0f);
            starObjects[1].transform.FindChild("enable").gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
        if (starCounts > 2) {
            SingletonMono<FHAudioManager>.instance.PlaySound("get_star", 0f);
            starObjects[2].transform.FindChild("enable").gameObject.SetActive(true);
        }
    }

    public void OnShowLoseFinish()
    {
        isCanClose = true;
    }



    /// <summary>
    /// Plays the iTweenEvent on this object whose name matches, aimed at obj. It returns that
    /// event's "time" value, 2 if it has none, or 0 if the name is empty or no event matches.
    /// </summary>
    protected float DoTween(string tweenName, GameObject obj)
    {
        if (string.IsNullOrEmpty(tweenName)) return 0;

        var tw = (from c in gameObject.GetComponents<iTweenEvent>()
                  where c.tweenName == tweenName
                  select c).FirstOrDefault();
        if (tw != null) {
            tw.SetObjectTarget(obj);
            tw.Play();
            if (!tw.Values.ContainsKey("time")) {
                return 2f;
            }
            return (float)tw.Values["time"];
        }
        return 0f;
    }

    public void UpdateRank(int rankCountry, int rankGlobal) {
        rankLocal = rankCountry;
        this.rankGlobal = rankGlobal;
        if (isShowedResult) {
            foreach (var c in resultItemControllers) {
                Debug.LogWarning(c.isMyRank);
                // The rank rows change only after ShowResult has run and both ranks are set. The
                // bar's visibility follows isUp, which the global rank's Setup writes last because
                // it runs after the country one.
                if (c.isMyRank && rankLocal != -1 && rankGlobal != -1) {
                    c.UpdateRankCountry(rankCountry);
                    c.UpdateRankGlobal(rankGlobal);
                    myBarBackGround.gameObject.SetActive(c.isUp);
                }
            }
        }
    }

    void Update()
    {
        var hasGift = totalGift > 0;
        withGiftObject.SetActive(hasGift);
        withoutGiftObject.SetActive(!hasGift);
        boxCountLabel.text = string.Format("{0}", totalGift);
    }

    /// <summary>
    /// All exit buttons do nothing until OnShowResultFinish or OnShowLoseFinish sets isCanClose.
    /// </summary>
    public void OnRetry()
    {
        if (isCanClose) {
            sceneOnline.LogoutRoomWithRetry();
            return;
        }
    }

    public void OnGiftBoxClick() {
        if (isCanClose) {
            // Sets a flag on FHSystem and then closes with DialogResult.Yes; the ranking button
            // does the same with its own flag.
            FHSystem.instance.isShowGift = true;
            sceneOnline.UserClose(DialogResult.Yes);
        }
    }

    public void OnRankingClick() {
        if (isCanClose) {
            FHSystem.instance.isShowRanking = true;
            sceneOnline.UserClose(DialogResult.Yes);
        }
    }

    public void OnClose()
    {
        if (isCanClose) {
            sceneOnline.UserClose(DialogResult.Yes);
            return;
        }

    }

    /// <summary>
    /// The collectible target is the UI position of tableGoldTarget, the same for every type.
    /// </summary>
    public Vector3 GetTargetPos(string type) {
        Vector3 screenPos = FHGuiCollectibleManager.instance.GetUIPos(tableGoldTarget.transform.position);
        Debug.LogError("get target pos : " + type + "===" + screenPos);
        return screenPos;
    }

    public void OnReachTarget(string type) {
        Debug.LogWarning("reach target : " + type);
    }
}
