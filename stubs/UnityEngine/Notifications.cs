// Stand-in for the Unity engine (UnityEngine.iOS LocalNotification and NotificationServices): the
// device's scheduler of local notifications keeps what is scheduled, in the order given, until it is
// cancelled; nothing is shown and nothing fires.
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
	public sealed class LocalNotification
	{
		public string alertAction { get; set; }
		public string alertBody { get; set; }
		public DateTime fireDate { get; set; }
	}

	public static class NotificationServices
	{
		private static readonly List<LocalNotification> s_scheduled = new List<LocalNotification>();

		public static LocalNotification[] scheduledLocalNotifications
		{
			get { return s_scheduled.ToArray(); }
		}

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			s_scheduled.Add(notification);
		}

		public static void CancelAllLocalNotifications()
		{
			s_scheduled.Clear();
		}
	}
}
