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
    [HideInInspector]
    public int hitCount;

    public Transform _transform { get; private set; }

    void Awake() {
        _transform = transform;
    }

    /// <summary>
    /// Told by the gun whose bullet hit it (or hit near it): keeps the bet it was hit at.
    /// </summary>
    public void OnHit(FHBullet bullet) {
        betMultiplier = bullet.betMultiplier;
        hitCount++;
    }

    void OnEnable() {
        SingletonMono<FHFishManager>.instance.AddFish(this);
    }

    void OnDisable() {
        if (SingletonMono<FHFishManager>.IsInstanceValid())
            SingletonMono<FHFishManager>.instance.RemoveFish(this);
    }
}
