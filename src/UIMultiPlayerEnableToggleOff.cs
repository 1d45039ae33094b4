/*
 * Turns a press held for at least one second into a single call to container.ShowToggleOff.
 * OnPress records when the hold started and clears it on release, and Update checks the elapsed
 * time each frame. Releasing early cancels the hold.
 */
using UnityEngine;

public class UIMultiPlayerEnableToggleOff : MonoBehaviour
{
    #region unity event functions

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            // Further press-down events during a hold do not restart the timer.
            if (isSelected == false)
            {
                isSelected = true;
                holdingStartTime = Time.time;
            }
        }
        else
        {
            isSelected = false;
        }
    }

    void Update()
    {
        if (isSelected == false)
        {
            return;
        }

        // For example, a press at 5.0 s fires on the first frame at or after 6.0 s, then resets so
        // it fires only once per hold.
        if ((Time.time - holdingStartTime) >= ENABLE_HOLDING_TIME)
        {
            container.ShowToggleOff();
            isSelected = false;
            holdingStartTime = 0.0f;
        }
    }
    #endregion

    #region public variables
    public UIMultiPlayerToggle container;
    #endregion

    #region protected variables
    private const float ENABLE_HOLDING_TIME = 1.0f;
    private bool isSelected;
    private float holdingStartTime;
    #endregion
}
