/*
 * Drives the intro screen. On refresh it first shows a user-data error dialog if needed, then a
 * forced-update dialog, then syncs the view's social login flag. One second later it asks the
 * Facebook SDK for app links and deferred deep links. Any link whose query carries an icode
 * parameter becomes an addFriendByCode request, and the JSON reply updates the user's invite
 * state. Pressing start, or completing a first social-identity login, clears the first-visit flag,
 * saves the user, and routes to the world map or the opening story. Every dialog is configured by
 * filling the shared confirm context before dispatching !ShowCommonView.
 */
using System;
using System.Collections.Specialized;
using Alsanor.Foundation.Json;
using GAF.Core;
using Alsanor.Services.SBS;
using UnityEngine;
using Facebook.Unity;
using Pitaya;

namespace Alsanor.Hex4
{
    public class IntroMediator : ManagedMediator<IIntroView>
    {		
		[Inject]
		public IUser user { get; set; }
		
		[Inject]
		public ILevelList levelList { get; set; }
		
		[Inject]
		public CurrentLevelIndexChangedSignal currentLevelIndexChanged { get; set; }
		
		[Inject]
		public TrackFunnelSignal trackFunnel { get; set; }
		
        [Inject]
        public ISocial social { get; set; }
		
		[Inject]
		public ISettings settings { get; set; }	

		[Inject]
		public Pitaya.Services.IPitayaService pitaya { get; set; }
		
		[Inject]
		public ShowMessageSignal showMessage { get; set; }
		
		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }
		
		[Inject]
		public SaveUserSignal saveUser { get; set; }
		
		[Inject]
		public PlayStorySignal playStorySignal { get; set; }

        [Inject]
        public StartAppSignal startAppSignal { get; set; }

        [Inject]
        public Pitaya.Services.IPitayaService pitayaService { get; set; }

        [Inject]
        public ISocialIdentityService socialIdentityService { get; set; }

        [Inject]
        public ShowWaitNetworkSignal showWaitSignal { get; set; }

        [Inject]
        public SocialIDFirstLogin socialIDFirstLogin { get; set; }

        [Inject]
        public SocialIDLoginStatusChangedSignal socialIDLoginStatusChanged { get; set; }

		[Inject]
		public TrackForceUpdateSignal trackForceUpdateSignal { get; set; }

		/// <summary>
		/// Makes the version check run once per mediator instance. After the first RefreshView,
		/// CheckVision returns true without comparing versions again.
		/// </summary>
		bool isChecked = false; 

        /// <summary>
        /// Each subscription here has a matching removal in TearDown, so the view and signals hold
        /// no handler after the mediator is torn down.
        /// </summary>
        protected override void WireUp()
        {
			view.onStart += OnStart;
			view.onFirstStart += OnFirestStart;
            view.onLoginGPGC += OnLoginGPGC;
            socialIDFirstLogin.AddListener(OnSocialIDFirstLogin);
            socialIDLoginStatusChanged.AddListener(OnSocialIDLoginStatusChanged);
        }		
				
		/// <summary>
		/// Order matters here. The data-error dialog is queued first, and the version check may end
		/// the refresh before any login or link work starts.
		/// </summary>
		public override void RefreshView()
		{
            // This only queues a dialog and does not return early, so the rest of the refresh can
            // still run while the crash popup is shown.
            CheckDataError();
            if (!CheckVision())
                return;

            if (Utils.Language.IsJapanese)
            {
                pitayaService.pingServer(null, true);
            }

            // Any state other than LoggedIn counts as logged out for the view flag.
            if (socialIdentityService.loginState != SocialIdentityService.LoginState.LoggedIn)
            {
                view.isGPGCLogin = false;

                // On a first login, validation is forced. The outcome arrives later through the
                // socialIDFirstLogin or socialIDLoginStatusChanged listeners wired up above.
                if (socialIdentityService.IsFirstLogIn())
                {
                    socialIdentityService.ForceValidateIdentities();
                }
            }
            else
            {
                view.isGPGCLogin = true;
            }

            view.Refresh();
			view.AddHelpShift(Authentication.GetUserContext ().user_id);

			// The Facebook link queries run on the main thread after a one-second delay rather
			// than inside this refresh.
			Loom.QueueOnMainThread(
			 	() => 
				{
					FB.GetAppLink (AppLinkCallback);
					FB.Mobile.FetchDeferredAppLinkData(DeepLinkCallback);
				}, 1f);	
			return;
		}

        /// <summary>
        /// TargetUrl takes priority. Url is used only when TargetUrl is null or empty, so at most
        /// one friend request comes from an app link.
        /// </summary>
        void AppLinkCallback(IAppLinkResult result)
        {
			Debug.Log (" AppLink --------------- TargetUrl " + result.TargetUrl);
			Debug.Log (" AppLink ---------------  Url " + result.Url);
			if (!string.IsNullOrEmpty (result.TargetUrl)) {
				AddFriend (result.TargetUrl);	
			} else if (!string.IsNullOrEmpty (result.Url)) {
				AddFriend (result.Url);	
			}
		}

		/// <summary>
		/// Unlike AppLinkCallback, both fields are checked independently here, so a result carrying
		/// both Url and TargetUrl leads to two AddFriend calls.
		/// </summary>
		void DeepLinkCallback(IAppLinkResult result)
        {
			Debug.Log (" deferred  Deep Link TargetUrl dddddddddddd " + result.TargetUrl);
			Debug.Log ("  deferred  Deep Link Url dddddddddddd " + result.Url);
			if (!string.IsNullOrEmpty (result.Url)) {
				AddFriend (result.Url);	
			}
			if (!string.IsNullOrEmpty (result.TargetUrl)) {
				AddFriend (result.TargetUrl);	
			}
		}


		/// <summary>
		/// Splits a query string into a case-insensitive name/value collection. For example,
		/// "?a=1&amp;b=2" yields a="1" and b="2". A segment without '=' such as "x" maps x to null,
		/// and a repeated key keeps its last value.
		/// </summary>
		public static NameValueCollection GetQueryString(string queryString)
		{
			// Every '?' is removed, not only a leading one.
			queryString = queryString.Replace("?", string.Empty);
			NameValueCollection nameValueCollection = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
			if (!string.IsNullOrEmpty(queryString))
			{
				int count = queryString.Length;
				for (int i = 0; i < count; i++)
				{
					int startIndex = i;
					// Holds the index of the first '=' in the current segment, or -1 if the
					// segment has none.
					int num = -1;
					while (i < count)
					{
						char c = queryString[i];
						if (c == '=')
						{
							// Only the first '=' is recorded, so "k=a=b" gives key "k" and value
							// "a=b".
							if (num < 0)
							{
								num = i;
							}
						}
						else if (c == '&')
						{
							break;
						}
						i++;
					}
					// When the inner loop stops, i sits on the '&' that ended the segment or on
					// count. The outer loop's i++ then steps past that '&' to the next segment.
					string text = null;
					string value = null;
					if (num >= 0)
					{
						text = queryString.Substring(startIndex, num - startIndex);
						value = queryString.Substring(num + 1, i - num - 1);
					}
					else
					{
						// A segment with no '=' becomes a key whose value is null.
						text = queryString.Substring(startIndex, i - startIndex);
					}
					nameValueCollection[text] = value;
					// A trailing '&' makes the last key map to an empty string instead of its
					// parsed value. For example, "a=1&" gives a="".
					if (i == count - 1 && queryString[i] == '&')
					{
						nameValueCollection[text] = string.Empty;
					}
				}
			}
			return nameValueCollection;
		}
		
		/// <summary>
		/// Parses the URL with Uri and asks the server to add a friend using the icode value from
		/// its query.
		/// </summary>
		private void AddFriend(string url)
		{
			Uri myUri = new Uri(url);
			// This is a cheap substring test on the raw query. It can match inside other names, so
			// the exact case-insensitive "icode" key is still read below, and an empty value sends
			// nothing.
			int searchIndex = myUri.Query.IndexOf("icode");
			if (searchIndex != -1)
			{
				NameValueCollection mycolletion = GetQueryString(myUri.Query);
				string num = mycolletion["icode"];
				if (!string.IsNullOrEmpty(num))
				{
					pitaya.addFriendByCode(num, AddFriendCallback);
				}
			}
		}
		
        protected override void TearDown()
        {
			view.onStart -= OnStart;
			view.onFirstStart -= OnFirestStart;
            view.onLoginGPGC -= OnLoginGPGC;
            socialIDFirstLogin.RemoveListener(OnSocialIDFirstLogin);
            socialIDLoginStatusChanged.RemoveListener(OnSocialIDLoginStatusChanged);
        }

        /// <summary>
        /// Mirrors the login state into the view. LoggedIn is true, and every other state is false.
        /// </summary>
        void OnSocialIDLoginStatusChanged(SocialIdentityService.LoginState state)
        {
            bool isLoggin = state == SocialIdentityService.LoginState.LoggedIn;
            view.isGPGCLogin = isLoggin;
        }

        /// <summary>
        /// After a first successful identity login, the game starts on its own half a second later
        /// through the view's StartGame, which leads to OnStart here.
        /// </summary>
        void OnSocialIDFirstLogin()
        {
            view.isGPGCLogin = true;
            Loom.QueueOnMainThread(() =>
            {
                view.StartGame();
            }, 0.5f);

        }

        /// <summary>
        /// Does nothing if the user is already logged in. Otherwise it asks for confirmation before
        /// starting identity validation.
        /// </summary>
        void OnLoginGPGC()
        {
            if (socialIdentityService.loginState != SocialIdentityService.LoginState.LoggedIn)
            {
                commonConfirmContext.btnLabel = localizationService.GetText("code_yes");
                commonConfirmContext.cancleBtnLabel = localizationService.GetText("code_no");
                commonConfirmContext.descLabel = localizationService.GetText("googleplay_popup_desc_google");
                commonConfirmContext.titleLabel = string.Empty;

                // Confirming shows the network-wait indicator and forces identity validation 0.4
                // seconds later on the main thread. Cancelling sets no action here.
                commonConfirmContext.callback = () =>
                {
                     Loom.QueueOnMainThread(() =>
                    {
                        showWaitSignal.Dispatch();
                        socialIdentityService.ForceValidateIdentities();
                    }, 0.4f);
                };

                commonConfirmContext.state = ICommonConfirm.State.BUTTON2_BUTTON1;
                managedViewEvent.Dispatch("!ShowCommonView");
            }
        }

		/// <summary>
		/// Called through the view's onStart event. It plays the button and launch sounds, then
		/// goes straight to the routing step.
		/// </summary>
		void OnStart()
		{
			audioService.Play(AudioId.NeutralButton, true);
			audioService.Play(AudioId.IntroScreenLaunchCat, true);
			OnAnimationFinished();
		}
			
		private void OnAnimationFinished() 
		{	
			// The first-visit flag is cleared and saved before navigation, so later launches skip
			// the first-visit UI.
			user.isFirstVisit = false;
			saveUser.Dispatch(true);
            startAppSignal.Dispatch();

			trackFunnel.Dispatch((int)TrackingFunnel.Type.NewUser, TrackingFunnelId.tap_start_button.ToString());
			// Returning players go to the world map: either storyPlayedData contains "1" or
			// maxLevelIndex is above 0. Everyone else hears the music crossfade and is shown the
			// opening story.
			if(user.storyPlayedData.Contains("1") || user.maxLevelIndex > 0)
			{
				managedViewEvent.Dispatch("!ShowWorldMap");			
			}
			else
			{				
				audioService.Crossfade(MusicStreamId.WorldMap, MusicStreamId.Story);
				managedViewEvent.Dispatch("!ShowOpenStory");
			}
		}
		
		private void OnFirestStart()
		{
		}
		
		/// <summary>
		/// Handles the friend-by-code reply. Status 200 or 205 grants two local mails, marks the
		/// user invited and saves. Status 206 only marks invited and saves. Any other status,
		/// including 404 to 407, changes nothing. A parse failure is logged as a warning.
		/// </summary>
		public void AddFriendCallback(string json)
		{
			try
			{
				JSONNode dict = JSON.Deserialize(json);
				int statusCode = dict.GetInt("status", 0);
				if (statusCode == 404)
				{
					
				}
				else if (statusCode == 405)
				{
					
				}
				else if (statusCode == 406)
				{
					
				}
				else if (statusCode == 407)
				{
					
				}
				else if (statusCode == 200 || statusCode == 205)
				{
					user.AddLocalMail("fb_friend_point", -1);
					user.AddLocalMail("be_invite_success", -1);
					user.SetInvited();
					saveUser.Dispatch(true);
				}
				else if(statusCode == 206)
				{
					user.SetInvited();
					saveUser.Dispatch(true);
				}
			}
			catch (Exception e)
			{
				Log.Warning("Failed to load invite  data: " + json, e.Message);
			}
		}
		
		private void ClearInput()
		{
			
		}
		
		private void InviteOKCallback()
		{
			OnAnimationFinished();
		}

		/// <summary>
		/// Returns true when the app may continue. If the build is older than settings.minVersion,
		/// it shows a single-button dialog and returns false, which stops RefreshView.
		/// </summary>
		private bool CheckVision()
		{
			if(isChecked)
				return true;

			isChecked = true;
            if (!IsNeedUpdate())
                return true;
            

			commonConfirmContext.descLabel = localizationService.GetText("common_tips_out_of_date");
			commonConfirmContext.state = ICommonConfirm.State.BUTTON1;
			
			// The button opens updateURL when one is set, then quits the application 0.2 seconds
			// later.
			commonConfirmContext.callback = () =>
			{
				if(!string.IsNullOrEmpty(settings.updateURL))
					UnityEngine.Application.OpenURL(settings.updateURL);
				
				Loom.QueueOnMainThread(UnityEngine.Application.Quit, 0.2f);
			};
			
			managedViewEvent.Dispatch("!ShowCommonView");

			// Tracking the forced update is best effort. An exception while building or sending
			// the data is swallowed so the dialog still stands.
			try
			{
                var data = new TrackForceUpdate.TrackForceUpdateData
                {
                    channel_id = BuildEnvironmentConfig.current.channel,
                    version = BuildEnvironmentConfig.current.appVersion,
					mini_version = settings.minVersion
                };
                trackForceUpdateSignal.Dispatch(data);
            }
            catch (Exception e)
            {

			}
			return false;
		}

        /// <summary>
        /// When PitayaUtils.DataError is set, shows a single-button dialog whose only action quits
        /// the application after 0.2 seconds.
        /// </summary>
        void CheckDataError()
        {
            if (PitayaUtils.DataError == false)
                return;

            commonConfirmContext.descLabel = localizationService.GetText("popup_userdata_crash_desc");
            commonConfirmContext.state = ICommonConfirm.State.BUTTON1;
            commonConfirmContext.callback = () =>
            {
                Loom.QueueOnMainThread(UnityEngine.Application.Quit, 0.2f);
            };
            managedViewEvent.Dispatch("!ShowCommonView");
        }

        /// <summary>
        /// Compares dot-separated version numbers segment by segment. The first differing segment
        /// decides. For example, app "1.2.3" against minimum "1.3.0" gives 2-3=-1, so true.
        /// </summary>
        bool IsNeedUpdate()
        {
            try 
			{
				// A null minimum never forces an update.
				if(settings.minVersion == null)
					return false;

                string[] current_array = BuildEnvironmentConfig.current.appVersion.Split('.');
                string[] mini_array = settings.minVersion.Split('.');

                // Versions with different segment counts, such as "1.2" against "1.2.0", are
                // treated as not needing an update.
                if (current_array.Length != mini_array.Length)
                    return false;

                int result = 0;
                for (int i = 0; i < current_array.Length; i++)
                {
                    result = int.Parse(current_array[i]) - int.Parse(mini_array[i]);
                    if (result < 0)
                    {
                        return true;
                    }
                    else if (result > 0)
                    {
                        return false;
                    }
                }
                // All segments are equal, so the app is exactly at the minimum and is allowed.
                return false;
            }
            catch (Exception e)
            {
                // A non-numeric segment makes int.Parse throw, and that case ends here as no
                // update needed.
                return false;   
            }
        }
		
    }
}
