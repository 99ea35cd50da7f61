using System;
using System.Collections.Generic;
using Alsanor.Foundation.Tools;
using UnityEngine;

namespace Alsanor.Tracking
{
	/// <summary>
	/// Marks the app's sessions for tracking: a session starts when tracking starts and when the
	/// app comes back from the background, and ends when it goes there or quits. At a start the
	/// onSessionStart callback fills the event's data; when it returns false (the app is not
	/// ready yet) the start is tried again on the next frame. Created by Tracking.Init.
	/// </summary>
	public class SessionTracker : MonoBehaviour
	{
		/// <summary>
		/// Fills data for the session start event; false means not ready, ask again later.
		/// </summary>
		public delegate bool SessionStartCallback(Dictionary<string, object> data);

		public TrackingConfiguration configuration { get; set; }
		public Action<string, Dictionary<string, object>> send { get; set; }

		public bool inSession { get; private set; }
		public string sessionId { get; private set; }

		private bool _startPending;

		public void StartSession()
		{
			if (inSession)
				return;
			_startPending = true;
			TryStart();
		}

		public void EndSession()
		{
			_startPending = false;
			if (!inSession)
				return;

			Dictionary<string, object> data = new Dictionary<string, object>();
			if (configuration != null && configuration.onSessionEnd != null)
				configuration.onSessionEnd(data);
			inSession = false;
			Send("session_end", data);
		}

		private void TryStart()
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			SessionStartCallback callback = configuration == null ? null : configuration.onSessionStart;
			if (callback == null || !callback(data))
				return;

			_startPending = false;
			inSession = true;
			sessionId = Guid.NewGuid().ToString("N");
			Send("session_start", data);
		}

		private void Send(string eventName, Dictionary<string, object> data)
		{
			Dradeto.Alsanor.SDK.Logging.Log.Write(SeverityId.Debug, "TRACKING : " + eventName);
			if (send != null)
				send(eventName, data);
		}

		private void Update()
		{
			if (_startPending && !inSession)
				TryStart();
		}

		private void OnApplicationPause(bool paused)
		{
			if (paused)
				EndSession();
			else
				StartSession();
		}

		private void OnApplicationQuit()
		{
			EndSession();
		}
	}
}
