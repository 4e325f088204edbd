using System;
using UnityEngine;
using Unity.Notifications.Android;

/// <summary>
/// Local notifications through the device's notification service. A notification is identified
/// by the game's own id, so scheduling the same id again replaces it and cancelling by id removes
/// it. The delay is in seconds from now.
/// </summary>
public class SCLocalNotification
{
	private const string CHANNEL_ID = "farm_notifications";

	public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor,
		bool sound, bool vibrate, bool lights, string bigIcon, string smallIcon)
	{
		AndroidNotificationChannel channel = new AndroidNotificationChannel(CHANNEL_ID, title, title,
			sound ? Importance.Default : Importance.Low);
		channel.EnableVibration = vibrate;
		channel.EnableLights = lights;
		AndroidNotificationCenter.RegisterNotificationChannel(channel);

		AndroidNotification notification = new AndroidNotification();
		notification.Title = title;
		notification.Text = message;
		notification.FireTime = DateTime.Now.AddSeconds(delay);
		notification.Color = bgColor;
		notification.LargeIcon = bigIcon;
		notification.SmallIcon = smallIcon;
		AndroidNotificationCenter.SendNotificationWithExplicitID(notification, CHANNEL_ID, id);
	}

	public static void CancelNotification(int id)
	{
		AndroidNotificationCenter.CancelNotification(id);
	}

	/// <summary>
	/// Clears the notifications already shown to the player.
	/// </summary>
	public static void ClearNotifications()
	{
		AndroidNotificationCenter.CancelAllDisplayedNotifications();
	}
}
