using UnityEngine;

/// <summary>
/// Fades its label from opaque to clear over duration; each StartEffect restarts the fade.
/// </summary>
public class FHTextFadeOut : MonoBehaviour
{
    public float duration = 1f;
    private float elapsed = -1f;
    private UILabel label;

    public void StartEffect()
    {
        label = GetComponent<UILabel>();
        elapsed = 0f;
        label.alpha = 1f;
    }

    void Update()
    {
        if (elapsed < 0f)
        {
            return;
        }
        elapsed += Time.deltaTime;
        label.alpha = Mathf.Clamp01(1f - elapsed / duration);
        if (elapsed >= duration)
        {
            elapsed = -1f;
        }
    }
}
