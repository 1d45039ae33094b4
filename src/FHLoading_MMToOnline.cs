/*
 * Runs the loading into the online scene; the steps only record progress.
 */
using UnityEngine;

public class FHLoading_MMToOnline : FHLoading {
    public FHLoading_MMToOnline(FHLoadingManager _manager) : base(_manager) {
        numberLoadingSteps = 6;
    }

    public override void Update(int step) {
        base.Update(step);
    }

    protected override void doOnFinish() {
        base.doOnFinish();
        // The scene loads only when the sequence finishes, not during a step.
        SingletonMono<FHSceneManager>.instance.LoadScene("FishHuntOnline");
    }
    //----------------------------------


    public override bool IsFinished() {
        return ("FishHuntOnline".Equals(SingletonMono<FHSceneManager>.instance.GetCurrentSceneName()));
    }
}
