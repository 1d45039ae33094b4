/*
 * LoadToScene picks a transition object by scene name and runs it as a coroutine on this manager,
 * driving the progress panel as it goes. The panel's bar and percent follow the share of steps
 * done, and the panel hides only after the transition's IsFinished turns true, so the wait spans
 * the scene load itself.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a staged scene transition behind the loading screen: one step a frame, then OnFinish,
/// then waits until the transition reports the new scene.
/// </summary>
public class FHLoadingManager : SingletonMono<FHLoadingManager>
{
    public FHLoadingProgressPanel progressPanel;
    public UISprite logo;

    protected override bool keepAcrossScenes
    {
        get { return true; }
    }

    public void LoadToScene(string sceneName)
    {
        StartCoroutine(DoLoading(CreateLoading(sceneName)));
    }

    FHLoading CreateLoading(string sceneName)
    {
        switch (sceneName)
        {
            case "MainMenu": return new FHLoading_GPToMM(this);
            case "FishHuntMulti": return new FHLoading_MMToMulti(this);
            case "FishHuntOnline": return new FHLoading_MMToOnline(this);
            case "FishHuntSingle": return new FHLoading_MMToSingle(this);
            case "singlelobby": return new BFLoading_SingleLobby(this);
            // Any unlisted name gets the plain transition that simply loads that scene.
            default: return new SceneLoading(this, sceneName);
        }
    }

    IEnumerator DoLoading(FHLoading loading)
    {
        ShowProgress(true, 0);
        // With numberLoadingSteps 4 the bar reads 25, 50, 75 and 100 %, each step a frame apart;
        // with 0 steps the loop is skipped and OnFinish runs in the same frame.
        for (int step = 1; step <= loading.numberLoadingSteps; step++)
        {
            yield return null;
            loading.Update(step);
            ShowProgress(true, (float)step / loading.numberLoadingSteps);
        }
        loading.OnFinish();
        while (!loading.IsFinished())
        {
            yield return null;
        }
        ShowProgress(false, 1);
    }

    void ShowProgress(bool isShowing, float value)
    {
        // Without a panel the steps still run; only the display is skipped.
        if (progressPanel == null) return;
        progressPanel.gameObject.SetActive(isShowing);
        progressPanel.progress.value = value;
        // The cast truncates, so 0.999 shows as 99 %.
        progressPanel.percent.text = (int)(value * 100) + " %";
    }

    /// <summary>Plain transition for a scene without its own: loads it on finish.</summary>
    class SceneLoading : FHLoading
    {
        readonly string m_SceneName;

        public SceneLoading(FHLoadingManager manager, string sceneName) : base(manager)
        {
            m_SceneName = sceneName;
            // A single step makes the bar jump straight from 0 to 100 % before the load starts.
            numberLoadingSteps = 1;
        }

        protected override void doOnFinish()
        {
            SingletonMono<FHSceneManager>.instance.LoadScene(m_SceneName);
        }

        public override bool IsFinished()
        {
            return m_SceneName.Equals(SingletonMono<FHSceneManager>.instance.GetCurrentSceneName());
        }
    }
}
