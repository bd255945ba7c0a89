// Stand-in for the Simple Android Notifications plug-in (NotificationManager and
// NotificationIdHandler in Assets.SimpleAndroidNotifications): scheduled notifications are kept
// in `scheduled` and logged; nothing is delivered. NotificationParams and the enums are src's.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public static class NotificationManager
	{
		/// <summary>The notifications scheduled and not cancelled, in order.</summary>
		public static List<NotificationParams> scheduled = new List<NotificationParams>();

		public static int SendCustom (NotificationParams notificationParams) {
			scheduled.Add(notificationParams);
			Debug.Log("Notification " + notificationParams.Id + " scheduled in " + notificationParams.Delay + ": " + notificationParams.Title + " - " + notificationParams.Message);
			return notificationParams.Id;
		}

		public static void CancelAll () {
			scheduled.Clear();
			Debug.Log("Notifications: all cancelled");
		}

		internal static void Reset () {
			scheduled.Clear();
			NotificationIdHandler.Reset();
		}
	}

	public static class NotificationIdHandler
	{
		static int lastId;

		/// <summary>A new id each call: 1, 2, 3...</summary>
		public static int GetNotificationId () {
			return ++lastId;
		}

		internal static void Reset () {
			lastId = 0;
		}
	}
}
