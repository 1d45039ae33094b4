/*
 * Runs the loading from the main menu into the multiplayer scene in six counted steps. Steps 1 and
 * 2 do nothing, and step 3 starts loading "FishHuntMulti".
 */
using UnityEngine;

public class FHLoading_MMToMulti : FHLoading {
    public FHLoading_MMToMulti(FHLoadingManager _manager) : base(_manager) {
        numberLoadingSteps = 6;
    }

    public override void Update(int step) {
        base.Update(step);
        switch (step) {
            case 1:
                LoadingStep_1();
                break;

            case 2:
                LoadingStep_2();
                break;

            case 3:
                LoadingStep_3();
                break;
        }
    }

    //----------------------------------

    private void LoadingStep_1() {
        
    }

    private void LoadingStep_2() {
        
    }

    private void LoadingStep_3() {
        
        SingletonMono<FHSceneManager>.instance.LoadScene("FishHuntMulti");
    }

    public override bool IsFinished() {
        // Finished once the scene manager reports "FishHuntMulti"; the constant comes first, so a
        // null name gives false.
        return ("FishHuntMulti".Equals(SingletonMono<FHSceneManager>.instance.GetCurrentSceneName()));
    }
}
