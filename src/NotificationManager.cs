/*
 * Cancels pending notifications, then schedules four reminders at 24, 48, 72 and 168 hours, each
 * with a message from LanguageData.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class NotificationManager {

    public NotificationManager () {
    
    }

    public static void InitNotification () {
    
    }

    public static void RegisterNotification () {
        // Clearing first keeps repeated registration from stacking a second set of the same
        // reminders.
        ClearNotification ();
        SetNotification (24, LanguageData.GetNotificationMessage(0));
        SetNotification (48, LanguageData.GetNotificationMessage(2));
        SetNotification (72, LanguageData.GetNotificationMessage(1));
        SetNotification(168, LanguageData.GetNotificationMessage(2));
    }

    static void SetNotification(int hours, string message) {
        // The plugin class is fully qualified because this class has the same name; the delay
        // counts from the time of the call.
        Assets.SimpleAndroidNotifications.NotificationManager.Send(TimeSpan.FromHours(hours), "Cats Us", message, new Color(1, 1, 1), NotificationIcon.Bell);
    }

    public static void ClearNotification () {
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
    }
}
