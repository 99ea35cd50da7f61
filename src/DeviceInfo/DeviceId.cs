using UnityEngine;

namespace Alsanor.DeviceInfo
{
	/// <summary>
	/// The device's id as the engine reports it (SystemInfo.deviceUniqueIdentifier), read once and
	/// kept, so later reads from any thread give the same text.
	/// </summary>
	public static class DeviceId
	{
		private static string _uniqueIdentifier;

		public static string uniqueIdentifier
		{
			get
			{
				if (_uniqueIdentifier == null)
					_uniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
				return _uniqueIdentifier;
			}
		}
	}
}
