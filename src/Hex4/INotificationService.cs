using System;
using Alsanor.Unity.DevTools;
using UnityEngine;
using Alsanor.Unity.NotificationService;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Schedules a local notification for a given time. The caller supplies the title and body
	/// text.
	/// </summary>
	public interface INotificationService
	{
		void AddNotification (string title, string body, DateTime time);
	}
}
