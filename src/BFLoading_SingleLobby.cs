    /// <summary>
    /// Runs the loading sequence that ends in the single-player lobby scene, counting six steps of
    /// which only steps 1 to 3 have handlers and only step 3 does work, a notice request. Finishing
    /// loads "singlelobby" and requests the notice again.
    /// </summary>
    public class BFLoading_SingleLobby : FHLoading {
    public BFLoading_SingleLobby(FHLoadingManager _manager) : base(_manager) {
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
        FHNetworkManager.RequestNotice();

        
    }
    protected override void doOnFinish()
    {
        base.doOnFinish();
        SingletonMono<FHSceneManager>.instance.LoadScene("singlelobby");
        FHNetworkManager.RequestNotice();
    }

    public override bool IsFinished() {
        // The sequence counts as finished only once the scene manager reports "singlelobby" as
        // current.
        bool finished = (SingletonMono<FHSceneManager>.instance.GetCurrentSceneName().Equals("singlelobby"));

        return finished;
    }
}
