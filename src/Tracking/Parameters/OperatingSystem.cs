namespace Alsanor.Tracking.Parameters
{
	/// <summary>
	/// The operating system and its version as tracking reports it (SystemInfo.operatingSystem).
	/// </summary>
	public static class OperatingSystem
	{
		public static string version
		{
			get { return UnityEngine.SystemInfo.operatingSystem; }
		}
	}
}
