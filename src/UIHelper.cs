using UnityEngine;

public static class UIHelper
{
    /// <summary>Shows the widgets at the given alpha and lets them take clicks.</summary>
    public static void EnableWidget(GameObject go, float alpha)
    {
        SetWidget(go, alpha, true);
    }

    /// <summary>Dims the widgets to the given alpha and stops their clicks.</summary>
    public static void DisableWidget(GameObject go, float alpha)
    {
        SetWidget(go, alpha, false);
    }

    static void SetWidget(GameObject go, float alpha, bool enabled)
    {
        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>())
        {
            widget.alpha = alpha;
        }
        foreach (Collider collider in go.GetComponentsInChildren<Collider>())
        {
            collider.enabled = enabled;
        }
    }
}
