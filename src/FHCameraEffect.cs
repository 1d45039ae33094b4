/*
 * Jitters the transform's local x and y at random each frame until the timer runs out, then puts
 * it back at its resting place.
 */
using UnityEngine;

/// <summary>
/// Shakes the camera around its resting place for shakeTime seconds.
/// </summary>
public class FHCameraEffect : MonoBehaviour {
    public float shakeTime = 0.5f;
    public float shakeAmount = 0.3f;

    private float leftTime;
    private Vector3 origin;

    public void Shake() {
        // Taking origin only when idle keeps a repeated Shake from recording a shaken position as
        // the resting place.
        if (leftTime <= 0)
            origin = transform.localPosition;
        leftTime = shakeTime;
    }

    void Update() {
        if (leftTime <= 0)
            return;
        leftTime -= Time.deltaTime;
        transform.localPosition = leftTime > 0
            ? origin + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0)
            : origin;
    }
}
