// Stand-in for the Simple Android Notifications plug-in (its NotificationParams lies in src/), which
// can't be had here: Send keeps each notification as scheduled and CancelAll drops them, printing
// each.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell }

    public static class NotificationManager
    {
        static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

        public static int Send(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            var p = new NotificationParams
            {
                Id = scheduled.Count + 1, Delay = delay, Title = title, Message = message, Ticker = message,
                SmallIcon = smallIcon, SmallIconColor = smallIconColor
            };
            scheduled.Add(p);
            Engine.Print("notification", "in " + delay.TotalHours + " h: " + title + ": " + message);
            return p.Id;
        }

        public static void CancelAll()
        {
            scheduled.Clear();
            Engine.Print("notification", "cancel all");
        }
    }
}
