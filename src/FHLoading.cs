/*
 * Base loading sequence that records the step it was last given and the number of steps a subclass
 * sets. It reports finished by default, and OnFinish runs a hook that subclasses override.
 */
using UnityEngine;

public class FHLoading {
    public int currentStep { get; private set; }
    public int numberLoadingSteps { get; protected set; }

    private FHLoadingManager manager;
    public FHLoading(FHLoadingManager _manager) {
        manager = _manager;
    }

    public virtual void Update(int step) {
        currentStep = step;
    }

    protected virtual void doOnFinish() {
    }
    public void OnFinish()
    {
        doOnFinish();
    }
    public virtual bool IsFinished() {
        return true;
    }
}
