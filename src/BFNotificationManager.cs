/*
 * Connects Firebase Cloud Messaging to the game and schedules local reminders around app pauses.
 * Start makes sure Firebase dependencies are available, repairing them asynchronously if needed,
 * and only then attaches the message and token handlers, which OnDestroy detaches again. Gift
 * notifications cause a vibration and gift refresh while the main menu is open, and the
 * registration token is stored on the player profile. Pausing queues a daily-bonus reminder and,
 * if hearts are not full, a full-heart reminder; resuming cancels all pending local notifications.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Firebase;
using Firebase.Messaging;

public class BFNotificationManager : SingletonMono<BFNotificationManager>
{
    DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    public BFNotificationManager()
    {
    }
    void Start()
    {
        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != DependencyStatus.Available)
        {
            // When the first check fails, Firebase is asked to fix its dependencies and the status
            // is checked again in the continuation; a second failure only logs an error, so the
            // messaging handlers stay unregistered.
            FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
                dependencyStatus = FirebaseApp.CheckDependencies();
                if (dependencyStatus == DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
        else
        {
            InitializeFirebase();
        }
    }

    void InitializeFirebase()
    {
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        FirebaseMessaging.TokenReceived += OnTokenReceived;

        Debug.LogWarning("Firebase Messaging Initialized");
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("Received a new message");
        var notification = e.Message.Notification;
        if (notification != null)
        {
            // Gift notifications have an effect only while the main menu scene is active; in any
            // other scene this step is skipped.
            if (notification.Tag == "gift" && SingletonMono<FHSceneManager>.instance.GetCurrentSceneName() == "MainMenu")
            {
                Handheld.Vibrate();
                BFUIBoxTotal.LoadGiftTotal();
            }
        }
        if (e.Message.Data.Count > 0)
        {
            foreach (KeyValuePair<string, string> iter in e.Message.Data)
            {
                Debug.Log("  " + iter.Key + ": " + iter.Value);
            }
        }
    }
    public void OnTokenReceived(object sender, TokenReceivedEventArgs e)
    {
        Debug.Log("Received Registration Token: " + e.Token);
        SingletonMono<FHPlayerProfile>.instance.notificationToken = e.Token;
    }

    public void SubcribeTopic(string topicName)
    {
        FirebaseMessaging.Subscribe("/topics/" + topicName);
    }

    public void UnSubcribeTopic(string topicName)
    {
        FirebaseMessaging.Unsubscribe("/topics/" + topicName);
    }

    /// <summary>
    /// Detaches the handlers from the static Firebase events so they no longer point at this
    /// destroyed object.
    /// </summary>
    public void OnDestroy()
    {
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
    }

    /// <summary>
    /// Returns the next 13:00 local time: at 09:30 it gives today at 13:00, while at 13:00 or 15:40
    /// the hour is already 13 or more, so it gives tomorrow at 13:00.
    /// </summary>
    System.DateTime GetDailyBonousTime()
    {
        System.DateTime dateTime = System.DateTime.Now;
        if (dateTime.Hour >= 13)
        {
            dateTime = dateTime.AddDays(1);
        }
        string dateString = dateTime.ToString("yyyy-MM-dd");
        return System.DateTime.Parse(string.Format("{0} 13:00:00", dateString));
    }

    void ScheduleDailyBonousNotification()
    {
        string message = ManualSingletonMono<FHLocalization>.instance.GetString(1039);
        setNotification(BFNotificationType.DailyGift, "BattleFishing", message, GetDailyBonousTime());
    }

    void ScheduleFullHeartNotification()
    {
        if (SingletonMono<FHPlayerProfile>.instance.heart >= 5) return;
        // Fires seven seconds after hearts should be full; with 120 seconds remaining, the
        // reminder is due in 127 seconds.
        float totalRemainTime = SingletonMono<FHPlayerProfile>.instance.GetRemainHeartTime() + 7;
        string message = ManualSingletonMono<FHLocalization>.instance.GetString(1040);
        setNotification(BFNotificationType.Fullheart, "BattleFishing", message, TimeSpan.FromSeconds(totalRemainTime));
    }

    void setNotification(BFNotificationType type, string title, string message, System.DateTime fireDate)
    {
        // Turns the absolute fire date into a delay from now, which is the form the local
        // notification sender takes.
        var fireTime = fireDate.Subtract(System.DateTime.Now);
        LocalNotificationManager.Send(type, fireTime, title, message);
    }
    void setNotification(BFNotificationType type, string title, string message, TimeSpan delay)
    {
        LocalNotificationManager.Send(type, delay, title, message);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        CheckToAddNotification(pauseStatus);
    }

    public void CheckToAddNotification(bool pauseStatus)
    {
        Debug.LogWarning("check to add notification");
        // Pausing queues both reminders, while resuming cancels every pending local notification
        // so none fire while the game is in use.
        if (pauseStatus)
        {
            ScheduleDailyBonousNotification();
            ScheduleFullHeartNotification();
        }
        else
        {
            LocalNotificationManager.CancelAll();
        }
    }
}
