using UnityEngine;

/// <summary>
/// Circle collider in the x/z play plane around the object's position plus offset.
/// </summary>
public class FHFastCollider : MonoBehaviour {
    public Vector3 offset;
    public float radius = 1f;

    public bool IsSphereOverlapped(Vector3 pos, float r) {
        Vector3 c = transform.position + offset;
        float dx = pos.x - c.x, dz = pos.z - c.z, d = radius + r;
        return dx * dx + dz * dz <= d * d;
    }

    /// <summary>
    /// hitPt is the point of the segment closest to the centre.
    /// </summary>
    public bool IsLineSegmentIntersect(Vector3 from, Vector3 to, out Vector3 hitPt) {
        Vector3 c = transform.position + offset;
        float sx = to.x - from.x, sz = to.z - from.z, len2 = sx * sx + sz * sz;
        float t = len2 > 0 ? ((c.x - from.x) * sx + (c.z - from.z) * sz) / len2 : 0;
        t = t < 0 ? 0 : (t > 1 ? 1 : t);
        hitPt = new Vector3(from.x + sx * t, from.y, from.z + sz * t);
        return IsSphereOverlapped(hitPt, 0);
    }
}
