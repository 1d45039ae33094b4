// Stand-in for the device's local-notification plug-in, by the name the game calls it
// (BFNotificationManager): keeps the scheduled notifications in a list.
using System;
using System.Collections.Generic;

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
