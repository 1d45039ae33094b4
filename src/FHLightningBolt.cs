using UnityEngine;

/// <summary>
/// Bolt from this object to target, zigs segments long; it removes itself after lifeTime seconds
/// or when the target is gone.
/// </summary>
public class FHLightningBolt : MonoBehaviour {
    public int zigs = 100;
    public Transform target;
    public float lifeTime = 1f;

    private float endTime;

    public void Init() {
        endTime = Time.time + lifeTime;
    }

    void Update() {
        if (target == null || Time.time >= endTime)
            Destroy(gameObject);
    }
}
