using Alsanor.Foundation.Tools;

namespace Alsanor.Services.ErrorAnalytics
{
	/// <summary>
	/// Holds what an error report would carry: the game id, the report limit and, after sign-in,
	/// the backend's device and user ids. No report goes anywhere: this build has no error
	/// analytics server.
	/// </summary>
	public static class ErrorAnalytics
	{
		public static string gameId { get; private set; }
		public static int maxReports { get; private set; }
		public static bool debug { get; private set; }
		public static string sbsDeviceId { get; private set; }
		public static string sbsUserId { get; private set; }

		public static void Init(string gameId, int maxReports, bool debug)
		{
			ErrorAnalytics.gameId = gameId;
			ErrorAnalytics.maxReports = maxReports;
			ErrorAnalytics.debug = debug;
		}

		public static void UpdateSbsInfo(string deviceId, string userId)
		{
			sbsDeviceId = deviceId;
			sbsUserId = userId;
			Dradeto.Alsanor.SDK.Logging.Log.Write(SeverityId.Debug, "ERROR ANALYTICS : SBS USER " + userId + " DEVICE " + deviceId);
		}
	}
}
