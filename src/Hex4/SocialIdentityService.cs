using UnityEngine;
using System;
using System.Collections.Generic;
using Alsanor.Lambda.Control.Monad;
using Alsanor.Services.KeyValueStore;
using Alsanor.Foundation.Json;
using Alsanor.Services.Core;
using System.IO;
using Alsanor.Utils;
using Alsanor.Services.Identity;
using Alsanor.Services;
using Promises;

namespace Alsanor.Hex4
{
	[RequireComponent(typeof(LifeCycleService))]
	[RequireComponent(typeof(FacebookService))]
	[RequireComponent(typeof(SbsCoreService))]
	[RequireComponent(typeof(UserDataService))]
	[RequireComponent(typeof(TrackingService))]
	public class SocialIdentityService : MonoBehaviour, ISocialIdentityService
	{
		private const int FETCH_CONFLICT_DATA_TIMEOUT = 30;
		#region life cycle
		private const float LOGIN_CHECK_DELAY = 36.5f;

		public bool active { get; set; }
		private Alsanor.Services.Identity.GooglePlayIdentityProvider _googlePlayIdentityProvider;
		private IIdentityProvider _primaryIdentityProvider;	
		private FacebookIdentityProvider _facebookIdentityProvider;
		private IdentityService _identityService;
		private SbsCoreService _coreService;
		private UserDataService _userDataService;
		private LifeCycleService _lifeCycleService;
		private FacebookService _facebookService;
		private TrackingService _trackingService;

		private ServiceState _state;
		private IdentityConflict _identityConflict;
		public enum ServiceState
		{
			None,
			Idle,
			Busy
		}
		private bool _currentValidationForced;
		private float _loginCheckDelay;

		public enum LoginState
		{
			None,
			LoggedIn,
			LoggedOut
		}
		
		private void Awake()
		{
			_userDataService = GetComponent<UserDataService>();
			_lifeCycleService = GetComponent<LifeCycleService>();
			_coreService = GetComponent<SbsCoreService>();
			_facebookService = GetComponent<FacebookService>();
			_trackingService = GetComponent<TrackingService>();
			_state = ServiceState.None;

			string path = System.IO.Path.Combine(ThreadSafe.Unity3D.Paths.PersistentDataPath,PERSISTENT_DATA_FILENAME);
			_persistentData = new PersistentData<SocialIdentityServiceData>(path);
			_persistentData.Load();
			loginState = _persistentData.data.lastLogin ? LoginState.LoggedIn : LoginState.LoggedOut;
			Log.Info("SOCIAL ID SERVICE: Last login state -> " + loginState + "  Login Rejected -> " + _persistentData.data.loginRejected);

			_googlePlayIdentityProvider = new GooglePlayIdentityProvider();
			_primaryIdentityProvider = _googlePlayIdentityProvider;

			_facebookIdentityProvider = new FacebookIdentityProvider();
			Alsanor.ThreadSafe.Unity3D.Init();

			_identityService = new IdentityService(
											Services.SBS.IdentityServiceIntegration,
											new PrimaryIdentityProvider(_primaryIdentityProvider),
											new List<IIdentityProvider>{_facebookIdentityProvider} , 
											HandleIdentityCallback,
			                                ThreadSafe.Unity3D.Paths.ApplicationDataPath);

			_loginCheckDelay = 10f; // force check after a while

		}

		private void OnEnable()
		{

		}

		private void OnDisable()
		{

		}

		private void OnFacebookLoginStatusChanged()
		{
			ForceValidateIdentities();		
		}

		#endregion

		#region public methods


		public void FetchIdConflictData(string sbsUserId)
		{
			Services.SBS.KeyValueStore.ReadFromBucketAsync("userData", sbsUserId, FETCH_CONFLICT_DATA_TIMEOUT)
				.QueueOnMainThread(result => {
					if(idConflictDataAvailable != null)
					{
						try{
							var user = new User();
							user.UpdateData(JSON.Deserialize(result.Data.Data));
							idConflictDataAvailable(user);
						}catch(System.Exception e)
						{
							Log.Error("SOCIAL ID SERVICE : ERROR WHILE PARSING REMOTE USER DATA DURING MERGE", e.Message );
						}
					}
				},
				error => {
					Log.Error("SOCIAL ID SERVICE : FAILED TO RETRIEVE REMOTE USER DATA DURING MERGE" , error.Message );
				});
		}

		public void AssociateFacebookId(string id, string userName)
		{
			_facebookIdentityProvider.setFacebookUser(
				id,
				userName
			);
			if(_state == ServiceState.Idle)
			{
				ValidateIdentities (true);
			}
			
		}

		public void ForceValidateIdentities()
		{
			ValidateIdentities(true);
		}
		
		public void SignIn()
		{
			if(CanValidateIds() && _state != ServiceState.Busy && loginState != LoginState.LoggedIn	)
			{
				ValidateIdentities(ShouldForceValidate());
			}
		}
		
		public bool IsLoggedIn()
		{
			return loginState == LoginState.LoggedIn;
		}

		public void SignOut()
		{
			Log.Info("SOCIAL ID SERVICE : SIGNING OUT ...");
			
			#if ((UNITY_ANDROID || UNITY_EDITOR) && GPG_SUPPORTED)
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
			#endif
			_trackingService.socialId = string.Empty;
			loginState = LoginState.LoggedOut;
			_persistentData.data.lastLogin = false;
			_persistentData.Write();
			BroadcastLoginStatus();
		}

		public void SaveDenyLogin()
		{
			if (_persistentData != null) {
				_persistentData.data.denyLoginTime = _persistentData.data.denyLoginTime + 1;
				_persistentData.Write();
			}
		}

		public bool IsDenyLogin()
		{
			if (_persistentData != null) {
				return _persistentData.data.denyLoginTime >= 2;
			}

			return false;
		}

		public bool IsFirstLogIn()
		{
			if (_persistentData != null) {
				return _persistentData.data.loginCount <= 0;
			}

			return true;
		}

		public void UpdateLoginCount()
		{
			if (_persistentData != null) {
				_persistentData.data.loginCount = _persistentData.data.loginCount + 1;
				_persistentData.Write();
			}
		}

		#endregion
		#region update

		private void Update()
		{
			if(_identityConflict != null && resolveIdentityConflict != null)
			{
				Log.Info("SOCIAL ID SERVICE: TRIGGER RESOLVE CONFLICTS " + _identityConflict.ConflictType);
				_lifeCycleService.mode = LifeCycleService.Mode.Unity;
				resolveIdentityConflict.Dispatch(_identityConflict);
				_identityConflict = null;
			}
		}

		
		// This logic is dependent on time not on frames since frames may be taken away
		// while the facebook login dialog is open
		private void UpdateLogin(float deltaTime)
		{

			if(_loginCheckDelay > 0)
			{
				_loginCheckDelay -= deltaTime;
				return;
			}
			_loginCheckDelay = LOGIN_CHECK_DELAY;

			if(CanValidateIds() && _state != ServiceState.Busy && loginState != LoginState.LoggedIn)
			{
				ValidateIdentities(ShouldForceValidate());
			}
		}
		#endregion
		
		#region private methods, callbacks
		private bool CanValidateIds()
		{
			return active && _coreService.state == AuthState.Authenticated;
		}

		private bool ShouldForceValidate()
		{
			return _persistentData.data.loginRejected == false;
		}

		void OnApplicationPause(bool paused)
		{
		}
		
		private PersistentData<SocialIdentityServiceData> _persistentData;
		private const string PERSISTENT_DATA_FILENAME = "socialIdentyServicePersistentData";
		
		private void ValidateIdentities(bool forced)
		{
			Log.Info("SOCIAL ID SERVICE: VALIDATING IDS" + (forced ? " (FORCED)": string.Empty));
			if (_state == ServiceState.Busy) {
				return;
			}
			
			_googlePlayIdentityProvider.Silent = !forced;
			_state = ServiceState.Busy;
			_lifeCycleService.mode = LifeCycleService.Mode.Native;
			_currentValidationForced = forced;
			_identityService.ValidateIdentities ();

			UpdateLoginCount ();
		}
		
		public System.Action<Alsanor.Services.Identity.IdentityResult> conflictResolutionComplete { private get; set; }

		private void HandleIdentityCallback(Either<IdentityResult, IdentityConflict> identityCallback)
		{
			Either.From<IdentityResult, IdentityConflict, Unit>(identityCallback, result => {
				return ContinueWithProgramInitialization(result);
			}, conflict => {
				return ResolveConflicts(conflict);
			});
		}

		private Unit ResolveConflicts(IdentityConflict conflict)
		{
			Log.Info("SOCIAL ID SERVICE: SHOULD RESOLVE CONFLICTS " + conflict.ConflictType);
			_identityConflict = conflict;
			// trigger popup
			return Unit.Default;
		}

		private Unit ContinueWithProgramInitialization(IdentityResult result)
		{

			Log.InfoFormat("SOCIAL ID SERVICE: CONTINUE WITH SBS USER ID {0}", Alsanor.Services.SBS.Authentication.GetUserContext().user_id);
			_googlePlayIdentityProvider.Silent = true;
			MainThreadDispatcher.Dispatch(() => {
				var id = UnityEngine.Social.localUser.id;
				Log.InfoFormat("SOCIAL ID SERVICE: VALIDATION FINISHED WITH RESULT {0} AND ID >{1}<", result, id);
				if(string.IsNullOrEmpty(id) == false)
				{
					_trackingService.socialId = id;
				}
				if(conflictResolutionComplete != null)
				{
					conflictResolutionComplete(result);
				}

				if(_currentValidationForced)
				{
					if(result == IdentityResult.IdentityUnverified || result == IdentityResult.NoPrimaryIdentity)
					{
						Log.Info("SOCIAL ID SERVICE: LOGIN REJECTED -> PERSIST");
						_persistentData.data.loginRejected = true;
						_persistentData.Write();
					}
				}
				SetLoginStatus(result);
				_currentValidationForced = false;
				_state = ServiceState.Idle;
				_lifeCycleService.mode = LifeCycleService.Mode.Unity;

			});
			return Unit.Default;
		}

		public LoginState loginState { get; private set; }
		
		private void SetLoginStatus(IdentityResult result)
		{
			switch(result)
			{
			case IdentityResult.IdentityVerified:
			case IdentityResult.IdentityVerifiedFirstTime:
			case IdentityResult.IdentityChanged:
			case IdentityResult.IdentityChangedToNew:
			case IdentityResult.IdentityChangedFromNone:
				loginState = LoginState.LoggedIn;
				break;
			case IdentityResult.IdentityUnverified:
			case IdentityResult.NoPrimaryIdentity:
				loginState = LoginState.LoggedOut;
				break;
				
			}
			Log.InfoFormat("SOCIAL ID SERVICE: RESULT = {0} -> STATE = {1}", result, loginState);
			_persistentData.data.lastLogin = loginState == LoginState.LoggedIn;
			_persistentData.Write();

			BroadcastLoginStatus();

			if(result == IdentityResult.IdentityVerifiedFirstTime && identityVerifiedFirstTime != null)
			{
				identityVerifiedFirstTime();
			}
		}

		public ResolveIdentityConflictSignal resolveIdentityConflict { get; set; }
		public SocialIDLoginStatusChangedSignal socialIDLoginStatusChanged { get; set; }
		public System.Action identityVerifiedFirstTime { get; set; }

		private void BroadcastLoginStatus()
		{
			if(socialIDLoginStatusChanged != null)
			{
				socialIDLoginStatusChanged.Dispatch(loginState);
				loginStatusChanged(loginState);
			}
		}
		#endregion


		public System.Action<LoginState> loginStatusChanged = delegate {};
		public System.Action<IUser> idConflictDataAvailable { 
			private get; 
			set; }
		

		#region Persistent Data

		private class SocialIdentityServiceData
		{
			public bool loginRejected { get; set; }
			public bool lastLogin { get; set; }
			public int denyLoginTime { get; set; }
			public int loginCount { get; set; }
		}



		#endregion
	}
}
