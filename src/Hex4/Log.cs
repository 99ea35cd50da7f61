using System;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The game's log. Every line goes to the engine's console through UnityEngine.Debug and then
	/// to OnLog's listeners. The Assert calls log only when the condition fails and hand the
	/// condition back, so they can guard a block: if (Log.Assert(x != null, "...")) { ... }.
	/// </summary>
	public static class Log
	{
		/// <summary>
		/// Gets every line after it was written, with its level tag ("[WARNING] ...").
		/// </summary>
		public static event LogHandler OnLog;

		public static void Info(string message)
		{
			UnityEngine.Debug.Log(message);
			Raise(message);
		}

		public static void InfoFormat(string format, params object[] args)
		{
			Info(string.Format(format, args));
		}

		public static void Warning(string message, string details = null)
		{
			string line = Compose("[WARNING] ", message, details);
			UnityEngine.Debug.LogWarning(line);
			Raise(line);
		}

		public static void Error(string message, string details = null)
		{
			string line = Compose("[ERROR] ", message, details);
			UnityEngine.Debug.LogError(line);
			Raise(line);
		}

		/// <summary>
		/// Logs an error when condition is false; returns condition.
		/// </summary>
		public static bool Assert(bool condition, string message, string details = null)
		{
			if (!condition)
				Error("ASSERT FAILED: " + message, details);
			return condition;
		}

		/// <summary>
		/// As Assert, for a failure the app cannot go on from: the line is marked FATAL. It does
		/// not throw, so the caller decides what to skip.
		/// </summary>
		public static bool AssertFatal(bool condition, string message, string details = null)
		{
			if (!condition)
				Error("FATAL ASSERT FAILED: " + message, details);
			return condition;
		}

		private static string Compose(string tag, string message, string details)
		{
			if (string.IsNullOrEmpty(details))
				return tag + message;
			return tag + message + " (" + details + ")";
		}

		private static void Raise(string line)
		{
			LogHandler handler = OnLog;
			if (handler == null)
				return;
			try
			{
				handler(line);
			}
			catch (Exception e)
			{
				// A failing listener must not break the code that logged.
				UnityEngine.Debug.LogError("[ERROR] Log listener failed: " + e.Message);
			}
		}
	}
}
