/*
 * Runs the loading into the single-player scene, with six counted steps that do nothing beyond
 * recording progress. On finish it either loads "FishHuntSingle" or, when the scene manager's
 * reset flag is set, reloads the current level.
 */
using UnityEngine;

public class FHLoading_MMToSingle : FHLoading {
    public bool isResetScene;
    public FHLoading_MMToSingle(FHLoadingManager _manager) : base(_manager) {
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
        
    }

    protected override void doOnFinish()
    {
        base.doOnFinish();
        Debug.LogWarning("do on finished :"+GetType().Name+ "==="+ SingletonMono<FHSceneManager>.instance.isReset);
        // The flag is cleared before the reload, so only one reload follows each time it is set.
        if (SingletonMono<FHSceneManager>.instance.isReset)
        {
            SingletonMono<FHSceneManager>.instance.isReset = false;
            // This reloads whichever level is loaded now rather than a fixed scene name.
            SingletonMono<FHSceneManager>.instance.LoadScene(Application.loadedLevelName);
        }
        else { SingletonMono<FHSceneManager>.instance.LoadScene("FishHuntSingle"); }
    }
    public override bool IsFinished() {
        // Finished only once "FishHuntSingle" is current, whichever branch ran.
        return ("FishHuntSingle".Equals(SingletonMono<FHSceneManager>.instance.GetCurrentSceneName()));
    }
}
