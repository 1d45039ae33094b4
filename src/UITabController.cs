/*
 * Setup and OnTabClick do nothing here and are meant to be overridden. SetState toggles only
 * selectedObject, while SetActive shows or hides the whole tab.
 */
using UnityEngine;

/// <summary>
/// A tab button; SetState shows its selected look.
/// </summary>
public class UITabController : MonoBehaviour
{
    public int dataIndex;
    public GameObject selectedObject;

    public virtual void Setup(UIBaseDialogHandler controller)
    {
    }

    public virtual void OnTabClick()
    {
    }

    public void SetState(bool isSelected)
    {
        // A tab without a selectedObject ignores SetState.
        if (selectedObject != null)
        {
            selectedObject.SetActive(isSelected);
        }
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
