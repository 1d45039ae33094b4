using System;
using UnityEngine;

/// <summary>
/// Counts down to zero, showing the time left as h:mm:ss, and calls back once at zero. endTime is
/// the seconds left. The count runs in Update, so a hidden clock does not fire.
/// </summary>
public class ClockController : MonoBehaviour
{
    public UILabel timeLabel;
    public double endTime;
    private Action onTimeUp;

    public void SetTime(double seconds, Action onTimeUp)
    {
        endTime = Math.Max(0, seconds);
        this.onTimeUp = onTimeUp;
        showTime();
    }

    void Update()
    {
        if (onTimeUp == null)
        {
            return;
        }
        endTime = Math.Max(0, endTime - Time.deltaTime);
        showTime();
        if (endTime <= 0)
        {
            Action callback = onTimeUp;
            onTimeUp = null;
            callback();
        }
    }

    private void showTime()
    {
        if (timeLabel != null)
        {
            TimeSpan span = TimeSpan.FromSeconds(Math.Ceiling(endTime));
            timeLabel.text = string.Format("{0}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }
    }
}
