/*
 * Connects the settings view to the user, Facebook, Google Play and localization services. WireUp
 * subscribes to view events, the social login signal and Facebook events, and TearDown removes
 * each of these, so the two must stay matched. RefreshView pushes the current user, currency,
 * Facebook and option state into the view and requests the invite code, whose reply arrives in
 * InviteCodeCallback. Confirmation prompts for language change, logout, Google Play login and
 * warnings share one pattern: fill commonConfirmContext, then dispatch "!ShowCommonView"; the
 * chosen action runs later in the stored callback.
 */
using System;
using UnityEngine;

using Alsanor.Services.SBS;
using Alsanor.Foundation.Json;
using Pitaya;
using Pitaya.Services;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using System.Runtime.CompilerServices;

namespace Alsanor.Hex4
{
    public class SettingsMediator : ManagedMediator<ISettingsView>
    {
        [Inject]
        public IUser user { get; set; }
        [Inject]
        public IUserDataService userData { get; set; }
        [Inject]
        public IGeneral general { get; set; }
        [Inject]
        public IFacebookService facebook { get; set; }
        [Inject]
        public IImageCachingService imageCachingService { get; set; }
        [Inject]
        public IPitayaService pitaya { get; set; }
        [Inject]
        public SaveUserSignal saveuserData { get; set; }
        [Inject]
        public INoticeList noticeList { get; set; }
        [Inject]
        public ICommonConfirm commonConfirmContext { get; set; }
        [Inject]
        public IGachaItemDic gachaItemDic { get; set; }
        [Inject]
        public UpdateGachaDataSignal updateGachaData { get; set; }
        [Inject]
        public ICharacterInfoList avatarList { get; set; }
        [Inject]
        public ISocialIdentityService socialIdentityService { get; set; }

        [Inject]
        public SocialIDLoginStatusChangedSignal socialIDLoginStatusChanged { get; set; }

        [Inject]
        public ShowWaitNetworkSignal showWaitSignal { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IUserDataService userDataService { get; set; }

        protected override void WireUp()
        {
            view.onClose += OnClose;
            view.onIllegalName += OnIllegalName;
            view.onLoginFacebook += OnLoginFacebook;
            view.onSelectHead += OnSelectHead;
            view.onAchivements += View_onAchivements;
            view.onLogout += View_onLogout;
            view.onLoginGPGC += OnLoginGPGC;
            view.onSetLanguage += View_onSetLanguage;
            // Listeners added here must be removed in TearDown; otherwise the services keep
            // calling this mediator after its view is gone.
            socialIDLoginStatusChanged.AddListener(OnSocialIDLoginStatusChanged);
            facebook.onLogin += UpdateLoginLabel;
            facebook.imageService.onImageUpdate += UpdateLoginProfile;
        }

        private void View_onSetLanguage(string lang)
        {
            commonConfirmContext.btnLabel = localizationService.GetText("code_yes");
            commonConfirmContext.cancleBtnLabel = localizationService.GetText("code_no");
            commonConfirmContext.descLabel = localizationService.GetText("setting_language_switch_tip");
            commonConfirmContext.titleLabel = string.Empty;
            // Runs only if the user confirms: it stores the new language, lets the view react,
            // then queues loading the Restart scene on the main thread with a 0.6 argument.
            commonConfirmContext.callback = () =>
            {
                LocalFontContainer.Instance.language = lang;
                view.ConfirmChangeLang();
                Loom.QueueOnMainThread(() =>
                {
                    SceneManager.LoadScene("Restart");
                }, 0.6f);
            };
            commonConfirmContext.state = CommonConfirmState.ConfirmCancel;
            managedViewEvent.Dispatch("!ShowCommonView");
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
            view.onIllegalName -= OnIllegalName;
            view.onLoginFacebook -= OnLoginFacebook;
            view.onSelectHead -= OnSelectHead;
            view.onAchivements -= View_onAchivements;
            view.onLogout -= View_onLogout;
            view.onLoginGPGC -= OnLoginGPGC;
            view.onSetLanguage -= View_onSetLanguage;

            socialIDLoginStatusChanged.RemoveListener(OnSocialIDLoginStatusChanged);
            facebook.onLogin -= UpdateLoginLabel;
            facebook.imageService.onImageUpdate -= UpdateLoginProfile;
        }

        void View_onLogout()
        {
            commonConfirmContext.btnLabel = localizationService.GetText("code_yes");
            commonConfirmContext.cancleBtnLabel = localizationService.GetText("code_no");
            commonConfirmContext.descLabel = localizationService.GetText("ui_googleplay_button_logout_warning");
            commonConfirmContext.titleLabel = string.Empty;
            // Sign-out and hiding the logout control happen only after confirmation; cancelling
            // leaves the session as it is.
            commonConfirmContext.callback = () =>
            {
                socialIdentityService.SignOut();

                view.HideLogout();
            };
            commonConfirmContext.state = CommonConfirmState.ConfirmCancel;
            managedViewEvent.Dispatch("!ShowCommonView");
        }

        void View_onAchivements()
        {
            // When Play Games is not authenticated, the achievements UI is not opened; a new
            // identity check is forced instead.
            if (PlayGamesPlatform.Instance.IsAuthenticated())
            {
                UnityEngine.Social.ShowAchievementsUI();
            }
            else
            {
                socialIdentityService.ForceValidateIdentities();
            }
        }

        public override void RefreshView()
        {
            // Re-validates when the social identity service reports a login but Play Games is not
            // authenticated.
            if (!PlayGamesPlatform.Instance.IsAuthenticated() && socialIdentityService.IsLoggedIn())
            {
                socialIdentityService.ForceValidateIdentities();
            }

            view.audioService = audioService;
            worldMapDragSignal.Dispatch();

            view.userHead = user.head;
            // An empty or null name is replaced by the localized default and written back to user,
            // so the view and the later name comparisons in OnClose and OnSelectHead use the same
            // value.
            if (string.IsNullOrEmpty(user.userName))
            {
                user.userName = localizationService.GetText("common_new_defaultname");
            }
            view.name = user.userName;
            view.fbName = facebook.userName;

            // The reply goes to InviteCodeCallback, which fills the invite code fields.
            pitaya.getInviteCode(SocialType.Facebook, InviteCodeCallback);

            if (facebook.state == FacebookState.LoggedIn)
            {
                // Profile images are cached under "fb" plus the user id; a missing image leaves
                // the view's current profile unchanged rather than clearing it.
                Sprite profile = imageCachingService.GetImage("fb" + facebook.userId);
                if (profile != null)
                {
                    view.profile = profile;
                }
                view.facebookID = facebook.facebookId;
                view.isFacebookLogin = true;
            }
            else
            {
                view.profile = null;
                view.facebookID = string.Empty;
                view.isFacebookLogin = false;
            }

            view.SetCurrency(user.currencyFreeSum, user.currencyBuySum);
 
            // Notices are checked against user.maxLevelIndex on every refresh.
            noticeList.CheckByLevel(user.maxLevelIndex);

            // The displayed id comes from Authentication's user context, not from user.
            view.SetUserID("SERVICE ID: " + Authentication.GetUserContext().user_id);

            // Passing true makes the options report changes to OnSound and OnMusic; false would
            // show the state only.
            InitOptions(true);

            UpdateGPGCLoginLabel(socialIdentityService.loginState);
        }

        private void InitOptions(bool withHandlers)
        {
            string left = localizationService.GetText("ui_settings_left_option");
            string right = localizationService.GetText("ui_settings_right_option");
            string sos = localizationService.GetText("ui_settings_sound_option");
            string mos = localizationService.GetText("ui_settings_music_option");
            view.InitSoundOption(user.hasSound, sos, left, right, withHandlers? OnSound: null);
            view.InitMusicOption(user.hasMusic, mos, left, right, withHandlers? OnMusic: null);
        }

        private void OnSound(bool isOn)
        {
            // Each toggle updates its user flag and then persists both flags together through
            // SaveLocal.
            user.hasSound = isOn;
            SaveLocal();
        }

        private void OnMusic(bool isOn)
        {
            user.hasMusic = isOn;
            SaveLocal();
        }

        private void SaveLocal()
        {
            // Applies both flags to audio at once, then writes the user's local export to disk.
            audioService.SetUserPreferences(user.hasMusic,user.hasSound);

            userData.WriteToDisk(user.ExportLocal());
        }

        private void InviteCodeCallback(string json)
        {

            // Any parse error is logged with the raw json and swallowed, leaving the invite code
            // fields unchanged.
            try
            {
                var jsonData = JSON.Deserialize(json);

                // A missing status reads as 0, so only an explicit 200 updates the view.
                int status = jsonData.GetInt("status", 0);
                if (status == 200)
                {
                    string code = jsonData.GetString("code", null);
                    // The displayed text prefixes the localized label, while invite_code_copy
                    // holds the bare code.
                    view.invite_code = localizationService.GetText("code_myID") + code;
                    view.invite_code_copy = code;
                    view.RefreshInviteCode();
                }
            }
            catch (System.Exception e)
            {
                Log.Warning("Failed to load invite  data: " + json, e.Message);
            }
        }

        private void OnLoginFacebook()
        {
            // Only the description, callback and state are set, so the button labels and title
            // keep whatever the previous prompt left in the shared context.
            commonConfirmContext.descLabel = localizationService.GetText("common_tips_facebook_unavaliable");
            // The callback does nothing; the prompt only informs.
            commonConfirmContext.callback = () =>{
            };
            commonConfirmContext.state = CommonConfirmState.ConfirmOnly;
            managedViewEvent.Dispatch("!ShowCommonView");
        }
        private void UpdateLoginLabel()
        {
            FacebookState state = facebook.state;
            string fbLogin = state == FacebookState.LoggedIn ? "button_logout" : "button_login";
            // Mirrors the login branch of RefreshView but leaves the profile image to
            // UpdateLoginProfile.
            if (state == FacebookState.LoggedIn)
            {
                view.facebookID = facebook.facebookId;
                view.isFacebookLogin = true;
            }
            else
            {
                view.facebookID = string.Empty;
                view.isFacebookLogin = false;
            }
                
            view.RefreshFacebookInfo();
        }

        private void OnSelectHead()
        {
            // A name edited in the view is copied to user and saved with saveuserData before
            // moving to head selection; OnClose does the same check.
            if (view.name != user.userName)//用户性改变
            {
                user.userName = view.name;
                saveuserData.Dispatch(false);
            }

            audioService.Play(AudioId.NeutralButtonReal);
            managedViewEvent.Dispatch("!SelectHead");
        }

        private void UpdateLoginProfile()
        {
            FacebookState state = facebook.state;
            string fbLogin = state == FacebookState.LoggedIn ? "button_logout" : "button_login";
            if (state == FacebookState.LoggedIn)
            {
                // Unlike RefreshView, a null cache result here clears the profile.
                view.profile = imageCachingService.GetImage("fb" + facebook.userId);
            }
            else
            {
                view.profile = null;
            }
            view.RefreshFacebookInfo();
        }

        private void OnIllegalName()
        {
            // Same single-button pattern as OnLoginFacebook, with the bad-words text.
            commonConfirmContext.descLabel = localizationService.GetText("bad_words_warning");
            commonConfirmContext.callback = () =>{
            };
            commonConfirmContext.state = CommonConfirmState.ConfirmOnly;
            managedViewEvent.Dispatch("!ShowCommonView");
        }

        void OnClose()
        {
            if (view.name != user.userName)//用户性改变
            {
                user.userName = view.name;
                saveuserData.Dispatch(false);
            }

            audioService.Play(AudioId.NeutralButton);
            // The close event is scoped with _screenId, unlike the other dispatches here.
            managedViewEvent.Dispatch(_screenId + "!Close");
        }

        private void OnLoginGPGC()
        {
            // When already logged in, the view's logout control is shown instead of a prompt.
            if (socialIdentityService.loginState == SocialIdentityService.LoginState.LoggedIn)
            {
                view.ShowLogout();
            }
            else
            {
                commonConfirmContext.btnLabel = localizationService.GetText("code_yes");
                commonConfirmContext.cancleBtnLabel = localizationService.GetText("code_no");

                commonConfirmContext.descLabel = localizationService.GetText("googleplay_popup_desc_google");

                commonConfirmContext.titleLabel = string.Empty;
                commonConfirmContext.callback = () =>{
                    // After confirmation, the wait indicator and the forced identity check are
                    // queued on the main thread with a 0.4 argument.
                    Loom.QueueOnMainThread(() => {
                        showWaitSignal.Dispatch();
                        socialIdentityService.ForceValidateIdentities();
                    },0.4f);
                };
                commonConfirmContext.state = CommonConfirmState.ConfirmCancel;
                managedViewEvent.Dispatch("!ShowCommonView");
            }
        }

        private void UpdateGPGCLoginLabel(SocialIdentityService.LoginState state)
        {
            bool logged = state == SocialIdentityService.LoginState.LoggedIn;
            if (logged)
            {
                view.gpgc_btn_txt = string.Empty;
            }
            else
            {
                view.gpgc_btn_txt = string.Empty;
            }
        }

        private void OnSocialIDLoginStatusChanged(SocialIdentityService.LoginState state)
        {
            // Raised by socialIDLoginStatusChanged, which WireUp subscribes.
            bool logged = state == SocialIdentityService.LoginState.LoggedIn;
            if (logged)
            {
                view.gpgc_btn_txt = string.Empty;
            }
            else
            {
                view.gpgc_btn_txt = string.Empty;
            }
        }
    }
}
