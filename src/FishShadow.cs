using UnityEngine;

/// <summary>
/// Copies the parent sprite's current frame UVs and centre offset every frame, so the shadow
/// follows the parent's animation.
/// </summary>
public class FishShadow : MonoBehaviour {
    private PackedSprite spParent;
    private PackedSprite sp;
    // Use this for initialization
    void Start () {
        // The search starts from transform.parent, so this object's own PackedSprite is never
        // picked as the parent.
        spParent = transform.parent.GetComponentInParent<PackedSprite>();
        sp = GetComponent<PackedSprite>();
	}

    // Update is called once per frame
    void Update () {
        sp.SetUVs(spParent.GetUVs());
        sp.SetOffset(spParent.GetCenterPoint());
	}
}
