using UnityEngine;

/// <summary>
/// Swaps between the hold-to-switch view and the toggle-off view.
/// </summary>
public class UIMultiPlayerToggle : MonoBehaviour
{
    public UIMultiPlayerEnableToggleOff enableToggleOff;
    public UIMultiPlayerToggleOff toggleOff;

    public void ShowToggleOff()
    {
        enableToggleOff.gameObject.SetActive(false);
        toggleOff.gameObject.SetActive(true);
        toggleOff.Show();
    }

    public void ShowEnableToggleOff()
    {
        toggleOff.gameObject.SetActive(false);
        enableToggleOff.gameObject.SetActive(true);
    }
}
