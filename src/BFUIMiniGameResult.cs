/*
 * Fills the mini game result panel with a gold amount and a success or failure title. In
 * SetResultMoney, a positive amount shows the success title and the result bar and spawns a gold
 * burst at the origin; zero or a negative amount shows the failure title and hides the bar.
 * SetResultTitle sets only the title and the bar from a flag.
 */
using UnityEngine;
using System.Collections;

public class BFUIMiniGameResult : MonoBehaviour
{
    public   GameObject resultBar;
    public   UILabel    titleLabel;
    public   UILabel    goldLabel;

    void Start()
    {
    }

    void Update()
    {
    }

    public void SetResultTitle(bool isSuccess)
    {
        if (isSuccess)
        {
            titleLabel.text = FHLocalization.instance.GetString((int)LocalizeIds.MINI_RESULT_SUCCESS);
            resultBar.SetActive(true);
        }
        else
        {
            titleLabel.text = FHLocalization.instance.GetString((int)LocalizeIds.MINI_RESULT_FAILURE);
            resultBar.SetActive(false);
        }
    }

    public void SetResultMoney(int _gold)
    {
        // Formatted with group separators, so 12500 shows as "12,500" in an invariant-style
        // culture.
        goldLabel.text = _gold.ToString("#,0");
        Debug.LogWarning("set result : " + _gold+"==="+goldLabel.text);
        // Only a positive amount counts as success, so zero shows the failure title.
        if (_gold > 0)
        {
            titleLabel.text = FHLocalization.instance.GetString((int)LocalizeIds.MINI_RESULT_SUCCESS);
            resultBar.SetActive(true);
            FHGuiCollectibleManager.instance.SpawnGoldExplosion(new Vector3(0, 0,0 ), 0f);
        }
        else
        {
            Debug.Log(FHLocalization.instance.GetString((int)LocalizeIds.MINI_RESULT_FAILURE));
            titleLabel.text = FHLocalization.instance.GetString((int)LocalizeIds.MINI_RESULT_FAILURE);
            resultBar.SetActive(false);
        }
    }

    IEnumerator UpdateResult()
    {
        yield return new WaitForSeconds(1f);
    }
}
