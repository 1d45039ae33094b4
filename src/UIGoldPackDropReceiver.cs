/*
 * Handles drops and logs the dropped object's name as an error when it carries a
 * UIGoldPackDragDropItem.
 */
using UnityEngine;

public class UIGoldPackDropReceiver : MonoBehaviour
{
    public UITouchZone touchArea;

    void OnDrop(GameObject go)
    {
        UIGoldPackDragDropItem ddi = go.GetComponent<UIGoldPackDragDropItem>();
        if (ddi != null)
        {
            Debug.LogError(ddi.gameObject.name);
        }
    }
}
