namespace Alsanor.Tracking.Parameters
{
	/// <summary>
	/// The device's model as tracking reports it (SystemInfo.deviceModel).
	/// </summary>
	public static class DeviceType
	{
		public static string type
		{
			get { return UnityEngine.SystemInfo.deviceModel; }
		}
	}
}
