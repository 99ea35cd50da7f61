using Alsanor.Foundation.Tools;

namespace Dradeto.Alsanor.SDK.Logging
{
	/// <summary>
	/// The SDK's own log (tracking, backend clients). It prints nothing itself: every line goes to
	/// OnLog's listeners with its severity, and the app forwards them to its log
	/// (LoadingHandler: Log.OnLog += TrackingLogReceiver.Log).
	/// </summary>
	public static class Log
	{
		public static event LogHandler OnLog;

		public static void Write(SeverityId severity, string message)
		{
			LogHandler handler = OnLog;
			if (handler != null)
				handler(message, severity);
		}
	}
}
