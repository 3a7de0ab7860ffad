/*
 * Holds the options for one scheduled Android local notification as plain public fields.
 */
using System;
using UnityEngine;

/// <summary>
/// Contains parameters for a new notification.
/// </summary>
namespace Assets.SimpleAndroidNotifications {
    /// <summary>
    /// Unset fields keep C# defaults: Id 0, a zero Delay and null strings. Sound, vibration and the
    /// light are on unless they are cleared.
    /// </summary>
    public class NotificationParams {
        // A unique notification id.
        public int Id;

        // A time span to delay before the notification is shown.
        public TimeSpan Delay;

        // A notification title.
        public string Title;

        // A notification message.
        public string Message;

        // A notification ticker.
        public string Ticker;

        // An icon to be shown in the notifications status bar and in the top left corner of the notification.
        public NotificationIcon SmallIcon;

        // A color of a small icon.
        public Color SmallIconColor;

        // An icon to be shown in the notification.
        public string LargeIcon;

        // Indicates whether the phone should play a notification sound.
        public bool Sound = true;

        // Indicates whether the phone should vibrate.
        public bool Vibrate = true;

        // Indicates whether the phone LED should blink.
        public bool Light = true;
    }
}
