using System;
using System.Collections.Generic;
using Alsanor.DeviceInfo;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Tools;
using Alsanor.Tracking.Parameters;
using UnityEngine;

namespace Alsanor.Tracking
{
	/// <summary>
	/// Sends the app's tracking events. Each event becomes one JSON object: "event", "ts" (epoch
	/// seconds), "session", "mid" (device id), "sbsuserid" and "fbid" when known, the parameter
	/// providers' values and the event's data, and goes to sender, where the tracking server's
	/// stand-in is connected. With no sender the event is only logged; nothing goes on the
	/// network and the endpoint given to Init is only kept.
	/// </summary>
	public static class Tracking
	{
		private static readonly TrackingConfiguration _configuration = new TrackingConfiguration();
		private static SessionTracker _sessionTracker;

		public static string endpoint { get; private set; }
		public static string sbsUserId { get; set; }
		public static string facebookUserId { get; set; }

		/// <summary>
		/// Gets each event's JSON text.
		/// </summary>
		public static Action<string> sender { get; set; }

		public static SessionTracker.SessionStartCallback onSessionStart
		{
			get { return _configuration.onSessionStart; }
			set { _configuration.onSessionStart = value; }
		}

		public static Action<Dictionary<string, object>> onSessionEnd
		{
			get { return _configuration.onSessionEnd; }
			set { _configuration.onSessionEnd = value; }
		}

		/// <summary>
		/// Keeps the endpoint and, when trackSessions is true, starts the session tracker on a
		/// new object (main thread only); its first session starts once onSessionStart agrees.
		/// </summary>
		public static void Init(string trackingEndpoint, bool trackSessions)
		{
			endpoint = trackingEndpoint;
			if (!trackSessions || _sessionTracker != null)
				return;

			GameObject go = new GameObject("SessionTracker");
			UnityEngine.Object.DontDestroyOnLoad(go);
			_sessionTracker = go.AddComponent<SessionTracker>();
			_sessionTracker.configuration = _configuration;
			_sessionTracker.send = Track;
			_sessionTracker.StartSession();
		}

		public static void AddParameterProvider(IParameterProvider provider)
		{
			if (provider != null && !_configuration.parameterProviders.Contains(provider))
				_configuration.parameterProviders.Add(provider);
		}

		public static void Track(string eventName, Dictionary<string, object> data)
		{
			Dictionary<string, object> payload = new Dictionary<string, object>();
			payload["event"] = eventName;
			payload["ts"] = ThreadSafe.Time.EpochTime();
			if (_sessionTracker != null && _sessionTracker.sessionId != null)
				payload["session"] = _sessionTracker.sessionId;
			payload["mid"] = DeviceId.uniqueIdentifier;
			if (!string.IsNullOrEmpty(sbsUserId))
				payload["sbsuserid"] = sbsUserId;
			if (!string.IsNullOrEmpty(facebookUserId))
				payload["fbid"] = facebookUserId;

			foreach (IParameterProvider provider in _configuration.parameterProviders)
				provider.AddParametersTo(payload);

			if (data != null)
			{
				foreach (KeyValuePair<string, object> pair in data)
					payload[pair.Key] = pair.Value;
			}

			string json = JSON.Serialize(payload);
			Dradeto.Alsanor.SDK.Logging.Log.Write(SeverityId.Debug, "TRACKING : " + json);
			Action<string> send = sender;
			if (send != null)
				send(json);
		}
	}
}
