/*
 * A UIButton that forwards every press and release to OnLongPress, passing true when pressed.
 */
using UnityEngine;

public class BetControlButton : UIButton {

    public System.Action<bool> OnLongPress;
    [SerializeField]
    private BetState type;

    protected override void OnPress(bool isPressed) {
        base.OnPress(isPressed);
        if (OnLongPress != null) {
            OnLongPress(isPressed);
        }
    }

}
