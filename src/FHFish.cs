using UnityEngine;

public class FHFish : MonoBehaviour {
    public FHFastCollider fastCollider;
    public string spriteManagerName;
    public ConfigFishRecord configFish;
    [HideInInspector]
    public int betMultiplier = 1;
    [HideInInspector]
    public FHFishState state = FHFishState.Swimming;
    [HideInInspector]
    public GameObject particle;

    public Transform _transform { get; private set; }

    void Awake() {
        _transform = transform;
    }

    void OnEnable() {
        SingletonMono<FHFishManager>.instance.AddFish(this);
    }

    void OnDisable() {
        if (SingletonMono<FHFishManager>.IsInstanceValid())
            SingletonMono<FHFishManager>.instance.RemoveFish(this);
    }
}
