// Stand-in for the device's local-notification service as the Unity Mobile Notifications package
// offers it on Android (Unity.Notifications.Android). Nothing is shown on a screen: the service
// keeps the notifications it is given, each scheduled until its fire time and delivered (shown in
// the tray) after it, so a test can ask about a notification by id.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Notifications.Android
{
    public enum Importance
    {
        None = 0,
        Low = 2,
        Default = 3,
        High = 4
    }

    public enum NotificationStatus
    {
        Unavailable = -1,
        Unknown = 0,
        Scheduled = 1,
        Delivered = 2
    }

    public struct AndroidNotificationChannel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Importance Importance { get; set; }
        public bool EnableLights { get; set; }
        public bool EnableVibration { get; set; }

        public AndroidNotificationChannel(string id, string name, string description, Importance importance)
        {
            Id = id;
            Name = name;
            Description = description;
            Importance = importance;
            EnableLights = false;
            EnableVibration = false;
        }
    }

    public struct AndroidNotification
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime FireTime { get; set; }
        public string SmallIcon { get; set; }
        public string LargeIcon { get; set; }
        public Color? Color { get; set; }
    }

    public static class AndroidNotificationCenter
    {
        static readonly Dictionary<string, AndroidNotificationChannel> s_Channels = new Dictionary<string, AndroidNotificationChannel>();
        static readonly Dictionary<int, AndroidNotification> s_Notifications = new Dictionary<int, AndroidNotification>();

        public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
        {
            s_Channels[channel.Id] = channel;
        }

        // A notification on a channel that was never registered is not posted, as on the device.
        public static void SendNotificationWithExplicitID(AndroidNotification notification, string channelId, int id)
        {
            if (channelId == null || !s_Channels.ContainsKey(channelId))
            {
                return;
            }
            s_Notifications[id] = notification;
        }

        public static void CancelNotification(int id)
        {
            s_Notifications.Remove(id);
        }

        // Removes the notifications already shown; scheduled ones stay.
        public static void CancelAllDisplayedNotifications()
        {
            List<int> delivered = new List<int>();
            foreach (KeyValuePair<int, AndroidNotification> entry in s_Notifications)
            {
                if (entry.Value.FireTime <= DateTime.Now)
                {
                    delivered.Add(entry.Key);
                }
            }
            foreach (int id in delivered)
            {
                s_Notifications.Remove(id);
            }
        }

        public static NotificationStatus CheckScheduledNotificationStatus(int id)
        {
            AndroidNotification notification;
            if (!s_Notifications.TryGetValue(id, out notification))
            {
                return NotificationStatus.Unknown;
            }
            return notification.FireTime > DateTime.Now ? NotificationStatus.Scheduled : NotificationStatus.Delivered;
        }
    }
}
