/*
 * Shows the stage title banner. ShowMission plays the given stage text and then a localized start
 * text through the animator, holding each for 2.5 seconds, and hides the banner afterwards.
 * ShowTitleWithoutEffect and HideTitle show and hide it directly.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BFStageTitle : MonoBehaviour
{

    [SerializeField]
    private UILabel m_StageLabel;

    [SerializeField]
    private GameObject stageObject;
    [SerializeField]
    private Animator titleAnimator;

    void Start()
    {
    }

    /// <summary>
    /// Has to be run as a coroutine and lasts about 5 seconds of scaled time.
    /// </summary>
    public IEnumerator ShowMission(string text)
    {
        stageObject.SetActive(true);
        yield return doShow(text, TitleType.StageType);
        yield return doShow(ManualSingletonMono<FHLocalization>.instance.GetString(3202), TitleType.StartType);
        stageObject.SetActive(false);
    }

    IEnumerator doShow(string text, TitleType type)
    {
        titleAnimator.SetInteger("type", (int)type);
        m_StageLabel.text = text;
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(2f);
    }

    public void ShowTitleWithoutEffect(string text) {
        stageObject.SetActive(true);
        titleAnimator.SetInteger("type", 0) ;
        m_StageLabel.text = text;
    }

    public void HideTitle() {
        stageObject.SetActive(false);
    }
}
