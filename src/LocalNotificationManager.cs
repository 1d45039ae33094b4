using System;
using System.Collections.Generic;

public enum BFNotificationType
{
    DailyGift,
    Fullheart
}

/// <summary>
/// Stand-in for the device's local notifications: keeps the scheduled ones in a list.
/// </summary>
public static class LocalNotificationManager
{
    public class Notification
    {
        public BFNotificationType type;
        public TimeSpan delay;
        public string title;
        public string message;
    }

    public static List<Notification> scheduled = new List<Notification>();

    public static void Send(BFNotificationType type, TimeSpan delay, string title, string message)
    {
        scheduled.Add(new Notification { type = type, delay = delay, title = title, message = message });
    }

    public static void CancelAll()
    {
        scheduled.Clear();
    }
}
