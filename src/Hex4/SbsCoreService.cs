/*
 * Keeps the app signed in to SBS by retrying every ten seconds from the per-frame Update while not
 * Authenticated. Start schedules the first attempt for the next frame and, in safe mode, clears
 * the request cache. An attempt sets the state to Authenticating and, on success, passes the user
 * and device ids to error analytics and tracking. Reset clears cached requests and credentials and
 * starts a fresh attempt.
 */
using UnityEngine;
using Alsanor.Services.Authentication;
using Alsanor.Services.ErrorAnalytics;
using Alsanor.Services.SBS;
using Alsanor.Hex4.Services;
using Alsanor.Services.SBS.Networking;

namespace Alsanor.Hex4
{
	public class SbsCoreService : MonoBehaviour, ISbsCoreService
	{
		public SbsCoreService()
		{
		}
		private const float AUTHENTICAT_RETRY_INTERVALL = 10f;
		private const float SYNC_USER_TIMEOUT = 30f;

		/// <summary>
		/// float.MaxValue keeps Update from trying before Start sets a real time.
		/// </summary>
		private float _nextAuthenticate = float.MaxValue;

		public AuthState state { get; private set; }

		public SyncUserSignal syncUser { private get; set; }
		public FBLoginOKSignal fbLoginOKSignal { private get; set; }

		private void Awake()
		{
			state = AuthState.NotAuthenticated;
		}

		private void Start()
		{
			if (LoadingHandler.safeMode)
				RequestCache.Clear();

			_nextAuthenticate = Time.time - 1;
		}

		private void Update()
		{
			var time = Time.time;

			if (state != AuthState.Authenticated && time > _nextAuthenticate)
			{
				if (state != AuthState.Authenticating)
					Authenticate();

				// The next retry time moves forward even while an attempt is running, so a slow
				// attempt is checked again ten seconds later instead of being restarted.
				_nextAuthenticate = time + AUTHENTICAT_RETRY_INTERVALL;
			}
		}

		private void Authenticate()
		{
			Log.Info("SBS : AUTHENTICATING ... [APP ID = " + ServiceConsts.CurrentSbsId + "]");
			if (state == AuthState.Authenticated || state == AuthState.Authenticating)
				return;

			state = AuthState.Authenticating;

			// The 30-second timeout is passed as whole seconds. Results are handled on the main
			// thread, and both failure paths return the state to NotAuthenticated so that Update
			// retries.
			Authentication.AuthenticateAsync((int)SYNC_USER_TIMEOUT).QueueOnMainThread(isAuthenticated => {
				bool success = isAuthenticated;
				state = success ? AuthState.Authenticated : AuthState.NotAuthenticated;
				if (success)
				{
					var userContext = Authentication.GetUserContext();
					ErrorAnalytics.UpdateSbsInfo(userContext.device_id, userContext.user_id);
					Tracking.Tracking.sbsUserId = userContext.user_id;
					Log.Info("SBS : AUTHENTICATION SUCCESSFUL [USER_ID = " + userContext.user_id + ", DEVICE_ID = " + userContext.device_id + "]");
				}
				else Log.Info("SBS : AUTHENTICATION FAILED");
			}, 
				error => {
					state = AuthState.NotAuthenticated;
					Log.Info("SBS : AUTHENTICATION ERROR " + error.Message);
				});
		}

		public void Reset()
		{
			RequestCache.Clear();
			SBS.ClearCredentials();
			// The state is reset first because Authenticate returns early when already
			// Authenticated or Authenticating.
			state = AuthState.NotAuthenticated;
			Authenticate();
		}
	}

}
