/*
 * Show starts a three-second timer, and Update calls container.ShowEnableToggleOff once when it
 * runs out. Calling Show again restarts the timer.
 */
using UnityEngine;

public class UIMultiPlayerToggleOff : MonoBehaviour
{
    #region public functions
    public void Show()
    {
        isShowed = true;
        outStartTime = Time.time;
    }
    #endregion

    #region unity event functions
    void Update()
    {
        if (isShowed == false)
        {
            return;
        }

        // For example, Show at 10.0 s fires on the first frame at or after 13.0 s, and clearing
        // isShowed stops repeats.
        if ((Time.time - outStartTime) >= HIDING_TIME)
        {
            isShowed = false;
            container.ShowEnableToggleOff();
        }
    }
    #endregion

    #region public variables
    public UIMultiPlayerToggle container;
    #endregion

    #region protected variables
    private const float HIDING_TIME = 3.0f;
    private float outStartTime;
    private bool isShowed;
    #endregion
}
