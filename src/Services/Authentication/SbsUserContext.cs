namespace Alsanor.Services.Authentication
{
	/// <summary>
	/// Who the backend knows the player as: its user id (null before sign-in) and the device id
	/// it signed in with.
	/// </summary>
	public class SbsUserContext
	{
		public string user_id { get; private set; }
		public string device_id { get; private set; }

		public SbsUserContext(string userId, string deviceId)
		{
			user_id = userId;
			device_id = deviceId;
		}
	}
}
