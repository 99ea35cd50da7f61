/*
 * Declares one call that adds a notification from a title, body text and a DateTime.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface INotificationService
	{
		void AddNotification (string title, string body, DateTime time);
	}
}
