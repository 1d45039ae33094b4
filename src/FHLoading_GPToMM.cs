/*
 * Runs the loading that goes back to the main menu in a three-step count. Step 1 loads "MainMenu"
 * and requests the notice, and the sequence is finished once that scene is current.
 */
using UnityEngine;

public class FHLoading_GPToMM : FHLoading {
    public FHLoading_GPToMM(FHLoadingManager _manager) : base(_manager) {
        numberLoadingSteps = 3;
    }

    public override void Update(int step) {
        base.Update(step);
        switch (step) {
            case 1:
                LoadingStep_1();
                break;
        }
    }

    //----------------------------------

    private void LoadingStep_1() {
        
       // This is the only step that does work, so steps 2 and 3 only update the counter.
       SingletonMono<FHSceneManager>.instance.LoadScene("MainMenu");
        FHNetworkManager.RequestNotice();
    }

    public override bool IsFinished() {
        return (SingletonMono<FHSceneManager>.instance.GetCurrentSceneName().Equals("MainMenu"));
    }
}
