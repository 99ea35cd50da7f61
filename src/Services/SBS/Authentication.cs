using Alsanor.DeviceInfo;
using Alsanor.Services.Authentication;
using Alsanor.Services.SBS.Networking;
using Alsanor.Foundation.Json;
using Alsanor.Foundation.Json.Mutable;
using Promises;

namespace Alsanor.Services.SBS
{
	/// <summary>
	/// Sign-in to the maker's backend with the device id. The backend answers the account's user
	/// id, which the other clients send with their requests. Server call "auth/login":
	/// {"device_id", "user_id" (the last one, or null)} answers {"user_id"}.
	/// </summary>
	public static class Authentication
	{
		private static readonly object _lock = new object();
		private static SbsUserContext _userContext;

		public static bool isAuthenticated
		{
			get { return GetUserContext().user_id != null; }
		}

		/// <summary>
		/// Fulfils true once the backend gave a user id and false when it answered none; fails when
		/// it could not be asked. The timeout is the caller's limit in seconds; the answer here
		/// comes within the call, so it is only passed on.
		/// </summary>
		public static Promise<bool> AuthenticateAsync(int timeoutSeconds)
		{
			JSONNode body = JSON.Factory.CreateObjectAsNode();
			body.Add("device_id", DeviceId.uniqueIdentifier);
			body.Add("user_id", GetUserContext().user_id);
			body.Add("timeout", timeoutSeconds);

			return SbsClient.RequestAsync("auth/login", body, answer => {
				string userId = answer.GetString("user_id");
				if (string.IsNullOrEmpty(userId))
					return false;
				lock (_lock)
				{
					_userContext = new SbsUserContext(userId, DeviceId.uniqueIdentifier);
				}
				return true;
			});
		}

		/// <summary>
		/// The signed-in user; before sign-in (or after ClearCredentials) a context whose user_id
		/// is null.
		/// </summary>
		public static SbsUserContext GetUserContext()
		{
			lock (_lock)
			{
				return _userContext ?? new SbsUserContext(null, DeviceId.uniqueIdentifier);
			}
		}

		/// <summary>
		/// Switches to another account of the backend (after an identity conflict was resolved
		/// to it).
		/// </summary>
		internal static void SwitchUser(string userId)
		{
			lock (_lock)
			{
				_userContext = string.IsNullOrEmpty(userId) ? null : new SbsUserContext(userId, DeviceId.uniqueIdentifier);
			}
		}

		public static void ClearCredentials()
		{
			lock (_lock)
			{
				_userContext = null;
			}
		}
	}
}
