/*
 * Shows one rank change for the local player's result row and sets that row's isUp flag from the
 * old and new rank.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultRankingController : MonoBehaviour
{
    public UISprite stateSprite;
    public UILabel rankChangeLabel;
    public UILabel rankLabel;
    public UILabel newRankLabel;

    private ResultItemController parentController;
    public void Setup(ResultItemController parent, int rank, ResultRankType type) {
        var previousRank = type == ResultRankType.Local ? FHPlayerProfile.instance.ranking : FHPlayerProfile.instance.global_ranking;
        parentController = parent;
        var spriteName = "FB_ui_result_red";
        Debug.LogWarning("update ranking :" + type + "===" + previousRank + "===" + rank);
        // A previous rank of 0 means there was none: the arrow is hidden, the new-rank label shows
        // and isUp is true. Otherwise the difference is old minus new. For example, 50 to 42 gives
        // 8, the red sprite and isUp true; 42 to 50 gives -8 and the blue sprite; equal ranks give
        // the draw sprite.
        if (previousRank != 0) {
            var diffRank = (double)previousRank - rank;
            parent.isUp = false;
            Debug.LogWarning("diff rank : " + diffRank);
            stateSprite.gameObject.SetActive(true);
            if (diffRank == 0) {
                spriteName = "FB_ui_result_draw";
            }
            else if (diffRank > 0) {
                parent.isUp = true;
                spriteName = "FB_ui_result_red";
            }
            else if (diffRank < 0) {
                spriteName = "FB_ui_result_blue";
            }

            rankChangeLabel.text = diffRank.ToString();
        }
        else {
            stateSprite.gameObject.SetActive(false);
            parent.isUp = true;
        }

        Debug.LogWarning("new rank :" + FHPlayerProfile.instance.ranking.ToString() + "=== current rank " + previousRank.ToString());
        rankLabel.text = "(" + rank.ToString() + ")";
        stateSprite.spriteName = spriteName;
        rankChangeLabel.gameObject.SetActive(previousRank != 0);
        newRankLabel.gameObject.SetActive(previousRank == 0);
    }
}
