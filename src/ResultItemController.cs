/*
 * Displays one row of the online result table. Setup stores the row data, counts the score up over
 * one second, then counts the bonus and starts the table gold countdown. It also marks the row as
 * the local player's when the name matches the profile user name. The rank methods pass new ranks
 * to the rank widgets and then save them to the profile.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ResultItemController : MonoBehaviour
{

    private int currentScore;
    private int currentBonus;

    public ResultData resultData;
    public UILabel nameLabel;
    public UILabel scoreLabel;
    public UILabel tableBonusLabel;
    public UILabel trophyLabel;

    public ResultRankingController localRank;
    public ResultRankingController globalRank;
    public bool isUp;
    private TableGoldController tableGoldController;

    [HideInInspector]
    public bool isMyRank;


    public void Setup(ResultData resultData, TableGoldController tableGoldController) {
        this.tableGoldController = tableGoldController;
        Debug.LogWarning(resultData.name + "===" + resultData.bonus);
        this.resultData = resultData;

        nameLabel.text = resultData.name;
        trophyLabel.text = resultData.trophy.ToString();
        UpdateScore();
        showRankInfo();
    }

    public void ClearData() {
        nameLabel.enabled = false;
        scoreLabel.enabled = false;
        trophyLabel.enabled = false;
    }

    void SetScore(int score) {

        // Uses thousands separators, so 12345 shows as 12,345.
        scoreLabel.text = score.ToString("0,0");
    }
    void UpdateScore() {
        // The count starts from currentScore, which is 0 here, and the bonus step starts only once
        // this count completes.
        DOTween.To(() => currentScore, x => SetScore(x), resultData.score, 1).OnComplete(() =>
        {
            UpdateBonus();
        });
    }

    void SetBonus(long bonus) {
        tableBonusLabel.text = "+" + bonus.ToString("0,0");
    }

    void UpdateBonus() {
        if (tableBonusLabel != null) {
            // Each row that reaches this step starts the shared table gold countdown.
            tableGoldController.DescreaseGold();
            DOTween.To(() => currentBonus, x => SetBonus(x), resultData.bonus, 1);
        }
    }

    void showRankInfo() {
        if (SingletonMono<FHPlayerProfile>.instance.user_name == resultData.name) {
            isMyRank = true;
            GetComponent<UISprite>().spriteName = "FB_ui_result_onebar";
            localRank.gameObject.SetActive(true);
            globalRank.gameObject.SetActive(true);            
        }
        else {
            localRank.gameObject.SetActive(false);
            globalRank.gameObject.SetActive(false);
        }
    }

    public void UpdateRankCountry(int rank) {
        // Setup reads the old rank from the profile, so it has to run before the profile value is
        // overwritten.
        localRank.Setup(this, rank, ResultRankType.Local);
        FHPlayerProfile.instance.ranking = rank;
    }

    public void UpdateRankGlobal(int rank) {
        globalRank.Setup(this, rank, ResultRankType.Global);
        FHPlayerProfile.instance.global_ranking = rank;
    }
}
