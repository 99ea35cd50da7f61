/*
 * Runs the screen where a player settles a conflict between the local game state and the state
 * tied to a social login. The identity service passes the other account's data to
 * OnIdConflictDataAvailable, which stores it in newUser and fills the choice texts for the
 * conflict type. It then shows the choices, or resolves at once when both user ids match. Choosing
 * the new id assigns a completion handler to conflictResolutionComplete before calling
 * ContinueWith. The two overwrite handlers update and save the user, then clear
 * uiState.identityConflictState.identityConflict and hide the view; every step reads that shared
 * conflict.
 */
using System;
using Alsanor.Services.Identity;
using Alsanor.Services.SBS;
using Alsanor.Hex4;
using Alsanor.Strange.Mediators;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Hex4
{
	public class IdentityConflictMediator : Mediator<IIdentityConflictView>
	{
		[Inject]
		public ISocialIdentityService socialIdentityService { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IUserDataService userDataService { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public RefreshUserSignal refreshUser { get; set; }

		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }

		[Inject]
		public ManagedViewEventSignal managedViewEvent { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public IFacebookService facebookService { get; set; }

		[Inject]
		public Pitaya.Services.IPitayaService pitayaService { get; set; }

		[Inject]
		public ShowWaitNetworkSignal showWaitSignal {get;set;}

		[Inject]
		public SocialIDFirstLogin socialIDFirstLogin {get;set;}

		[Inject]
		public SocialIDLoginStatusChangedSignal socialIDLoginStatusChanged { get; set; }

		[Inject]
		public ILevelList levelList {get;set;}

		[Inject]
		public ISettings settings {get;set;}

		[Inject]
		public UpdateGachaDataSignal updateGachaData { get; set; }

		/// <summary>
		/// The other identity's account data, set by OnIdConflictDataAvailable. The completion
		/// handlers read its saveVer and local export, so that callback has to run before them.
		/// </summary>
		private IUser newUser;

		public override void OnRegister ()
		{
			base.OnRegister ();
		
			view.chooseCurrentId += OnChooseCurrentId;
			view.chooseNewId_ow_client += OnChooseNewId_OW_Client;
			view.chooseNewId_ow_server += OnChooseNewId_OW_Server;
			view.chooseNewId_frist_login += OnFirstLogin;

			// These callbacks are assigned, not added, so this mediator replaces any handler the
			// service held. OnRemove sets them back to null.
			socialIdentityService.idConflictDataAvailable = OnIdConflictDataAvailable;
			socialIdentityService.identityVerifiedFirstTime = OnIdentityVerifiedFirstTime;

			showWaitSignal.AddListener(ShowWaitView);
			socialIDLoginStatusChanged.AddListener(OnSocialIDLoginStatusChanged);
		}

		public override void OnRemove ()
		{
			view.chooseCurrentId -= OnChooseCurrentId;
			view.chooseNewId_ow_client -= OnChooseNewId_OW_Client;
			view.chooseNewId_ow_server -= OnChooseNewId_OW_Server;
			view.chooseNewId_frist_login -= OnFirstLogin;

			socialIdentityService.idConflictDataAvailable = null;
			// conflictResolutionComplete is assigned only while a resolution runs, but it is
			// cleared here as well so the service keeps no handler of this mediator after removal.
			socialIdentityService.conflictResolutionComplete = null;
			socialIdentityService.identityVerifiedFirstTime = null;
			showWaitSignal.RemoveListener(ShowWaitView);
			socialIDLoginStatusChanged.RemoveListener(OnSocialIDLoginStatusChanged);
			base.OnRemove ();
		}

		void OnSocialIDLoginStatusChanged (SocialIdentityService.LoginState state)
		{
			// Any change of login state closes a pending wait overlay.
			view.HideWaitView();
		}

		void OnFirstLogin ()
		{
			socialIDFirstLogin.Dispatch();
		}

		void ShowWaitView ()
		{
			view.ShowWaitView ();
		}

		void OnShowIdentityView() 
		{
			view.titleText = localizationService.GetText ("ui_identityconflict_title");
			view.infoText = localizationService.GetText ("ui_identityconflict_description");

			// The texts are always set, but the choice buttons appear only while a conflict is
			// pending.
			if (uiState.identityConflictState.identityConflict != null) {
				view.ShowConflict ();
			}
		}

		void OnIdConflictDataAvailable(IUser newUserData)
		{
			newUser = newUserData;
			
			if( uiState.identityConflictState.identityConflict != null) {
				// Local progress against an existing account of the new login: both options are
				// offered, and the switch text names the other account and its level.
				if( uiState.identityConflictState.identityConflict.ConflictType == ConflictType.OldStateVsNewIdState) {
				
					view.chooseNewText_S2C = 
						localizationService.GetText("ui_identityconflict_switch_to_existing",uiState.identityConflictState.identityConflict.NewPassport.UserName, newUserData.maxLevelIndex);

					// With no current passport, the keep option is worded as saving local
					// progress; otherwise it names the current account.
					Passport currentPassport = Maybe.ValueOr( uiState.identityConflictState.identityConflict.CurrentPassport, null);
				
					if( currentPassport == null) {
						view.chooseNewText_C2S = 
							localizationService.GetText("ui_identityconflict_save_local",user.maxLevelIndex);
					}
					else {
						view.chooseNewText_C2S = 
							localizationService.GetText("ui_identityconflict_continue", currentPassport.UserName,user.maxLevelIndex);
					}

					OnShowIdentityView();
				}
				else if(uiState.identityConflictState.identityConflict.ConflictType == ConflictType.OldIdStateVsNewId) {
					
					// A local account already tied to an id against a new login: the keep option
					// becomes a plain cancel.
					view.chooseNewText_S2C = 
						localizationService.GetText("ui_identityconflict_switch_to_new",uiState.identityConflictState.identityConflict.NewPassport.UserName);
					
					view.continueWithOldText = localizationService.GetText("button_cancel");
					
					OnShowIdentityView();
				}
				else if(uiState.identityConflictState.identityConflict.ConflictType == ConflictType.NoStateVsNewIdState)
				{
					//userid
					var newUserId = uiState.identityConflictState.identityConflict.NewPassport.UserId;
					// The passport's user id is compared with the authenticated user id.
					var currentUserId = Authentication.GetUserContext().user_id;
					
					//local id userid equals to server userid
					if (newUserId.Equals(currentUserId)) {
						// Same user on both sides: the conflict is resolved with the new passport
						// without asking, and completion only syncs friends and saves.
						socialIdentityService.conflictResolutionComplete = OnConflictResolutionCompleteWithSameID;
						uiState.identityConflictState.identityConflict.ContinueWith(uiState.identityConflictState.identityConflict.NewPassport);
					} else {
						// A different user: the player can switch to the other account, shown with
						// its name and level, or cancel.
						view.chooseNewText_S2C = 
							localizationService.GetText("ui_identityconflict_switch_to_existing",uiState.identityConflictState.identityConflict.NewPassport.UserName, newUserData.maxLevelIndex);
						view.continueWithOldText = localizationService.GetText("button_cancel");
						
						OnShowIdentityView();
					}
				}
			}
		}

		/// <summary>
		/// Assigned in OnRegister; it does nothing when the service calls it.
		/// </summary>
		private void OnIdentityVerifiedFirstTime()
		{
		}

		void OnChooseCurrentId()
		{
			// Reaching this with no pending conflict is logged as an error, and the screen just
			// closes.
			if( uiState.identityConflictState.identityConflict == null) {
				NoConflictAvailable ();
				view.Hide();
				
				// Keeping the current state while not logged in records the declined login through
				// SaveDenyLogin.
				if(!socialIdentityService.IsLoggedIn())
				  socialIdentityService.SaveDenyLogin();
				
				return;
			}
			
			Log.Info("SOCIAL ID : RESOLVE CONFLICT USING CURRENT ID");
			// Maybe.ValueOr yields null when there is no current passport. No completion handler
			// is set here: the conflict is cleared and the screen hidden right after ContinueWith.
			uiState.identityConflictState.identityConflict.ContinueWith(Maybe.ValueOr(uiState.identityConflictState.identityConflict.CurrentPassport, null));
			uiState.identityConflictState.identityConflict = null;
			view.Hide();
			
			if(!socialIdentityService.IsLoggedIn())
				socialIdentityService.SaveDenyLogin();
		}

		void OnChooseNewId_OW_Client()
		{
			// With no pending conflict the screen just closes.
			if( uiState.identityConflictState.identityConflict == null) {
				NoConflictAvailable ();
				view.Hide();
				return;
			}
			
			// Moving a linked local account to the new id starts at once. The other conflict types
			// first ask for confirmation in the shared confirm view in state 0, and its callback
			// runs the same steps.
			if(uiState.identityConflictState.identityConflict.ConflictType == ConflictType.OldIdStateVsNewId) {
				view.ShowWaitView ();
				
				// Assigned before ContinueWith so it is in place when the service reports the
				// result.
				socialIdentityService.conflictResolutionComplete = OnConflictResolutionComplete_OW_Client;
				uiState.identityConflictState.identityConflict.ContinueWith(uiState.identityConflictState.identityConflict.NewPassport);
			}
			else {
				commonConfirmContext.btnLabel = localizationService.GetText ("code_yes");
				commonConfirmContext.cancleBtnLabel = localizationService.GetText ("code_no");
				commonConfirmContext.descLabel = localizationService.GetText ("second_confirm_sever");
				commonConfirmContext.titleLabel = string.Empty;
				commonConfirmContext.callback = () => {
					view.ShowWaitView ();
					
					socialIdentityService.conflictResolutionComplete = OnConflictResolutionComplete_OW_Client;
					uiState.identityConflictState.identityConflict.ContinueWith(uiState.identityConflictState.identityConflict.NewPassport);
				};

				commonConfirmContext.state = 0;
				managedViewEvent.Dispatch ("!ShowCommonView");
			}
		}

		void OnChooseNewId_OW_Server()
		{
			commonConfirmContext.btnLabel = localizationService.GetText ("code_yes");
			commonConfirmContext.cancleBtnLabel = localizationService.GetText ("code_no");
			commonConfirmContext.descLabel = localizationService.GetText ("second_confirm_local");
			commonConfirmContext.titleLabel = string.Empty;
			commonConfirmContext.callback = () => {
				// Checked inside the callback, so the conflict is tested at the moment the player
				// confirms.
				if( uiState.identityConflictState.identityConflict == null) {
					NoConflictAvailable ();
					view.Hide();
					return;
				}
				
				Log.Info("SOCIAL ID : RESOLVE CONFLICT USING NEW ID");
				view.ShowWaitView ();
				
				socialIdentityService.conflictResolutionComplete = OnConflictResolutionComplete_OW_Server;
				uiState.identityConflictState.identityConflict.ContinueWith(uiState.identityConflictState.identityConflict.NewPassport);
			};
			commonConfirmContext.state = 0;
			managedViewEvent.Dispatch ("!ShowCommonView");
		}
		
		void OnConflictResolutionCompleteWithSameID(IdentityResult result)
		{
			// Friend ids are synced and the user is saved.
			SyncFacebookFriendIds();
			saveUser.Dispatch(false);
		}

		void OnConflictResolutionComplete_OW_Server(IdentityResult result)
		{
			view.HideWaitView();

			// Only the OldStateVsNewIdState case changes data. Every conflict type still ends by
			// clearing the conflict and hiding the view.
			if(uiState.identityConflictState.identityConflict.ConflictType == ConflictType.OldStateVsNewIdState) {
				
				Log.Info("SOCIAL ID : CONFLICT RESOLUTION COMPLETE -> UPDATING USER DATA");
				
				// Any of these five results counts as success; any other result is only logged.
				if( result == IdentityResult.IdentityChangedToNew || result == IdentityResult.IdentityChanged || result == IdentityResult.IdentityChangedFromNone || result == IdentityResult.IdentityVerified || result == IdentityResult.IdentityVerifiedFirstTime) {
					SyncFacebookFriendIds();

					long newerSaveVer = newUser.saveVer;
					user.isMergered = true;
					// The local user keeps its data but gets a save version 5 above the higher of
					// the two. New 12 and local 10 give 17; new 8 and local 10 give 15. The saved
					// version is therefore above both.
					user.saveVer = newerSaveVer <= user.saveVer ? user.saveVer + 5 : newerSaveVer + 5;
					
					saveUser.Dispatch(false);
				}
				else {
					Log.Error("SOCIAL ID : WRONG FINAL STATE AFTER USER SWITCH " + result, string.Empty);
				}
			}

			socialIdentityService.conflictResolutionComplete = null;
			uiState.identityConflictState.identityConflict = null;
			view.Hide();
		}

		void OnConflictResolutionComplete_OW_Client(IdentityResult result)
		{
			view.HideWaitView();
		
			// For a linked local account, the user is reset with Init and saved as merged, without
			// copying from newUser.
			if(uiState.identityConflictState.identityConflict.ConflictType == ConflictType.OldIdStateVsNewId) {
				user.Init ();
				user.isMergered = true;
				saveUser.Dispatch(false);

				updateGachaData.Dispatch ();
			}
			else if(uiState.identityConflictState.identityConflict.ConflictType == ConflictType.OldStateVsNewIdState || uiState.identityConflictState.identityConflict.ConflictType == ConflictType.NoStateVsNewIdState) {

				if( result == IdentityResult.IdentityChangedToNew || result == IdentityResult.IdentityChanged || result == IdentityResult.IdentityChangedFromNone || result == IdentityResult.IdentityVerified || result == IdentityResult.IdentityVerifiedFirstTime) {
					user.Init();
					// Takes the other account's local data after the reset, raises the save
					// version by one and writes to disk before the level is reset.
					user.UpdateLocal(newUser.ExportLocal());
					user.saveVer += 1;
					user.isMergered = true;
					userDataService.WriteToDisk(user.ExportLocal());
					updateGachaData.Dispatch();
					
					SyncFacebookFriendIds();

					// Clamps the level to the last one: with maxLevel 50 and maxLevelIndex 60 the
					// index becomes 49, and a lower index is kept.
					int currentLevel = user.maxLevelIndex > settings.maxLevel -1 ? settings.maxLevel - 1 :user.maxLevelIndex;
					levelList.currentLevelIndex = currentLevel;
					// The cleanup event is dispatched before the restart event.
					managedViewEvent.Dispatch ("!RestartCleanup");
					managedViewEvent.Dispatch ("!RestartLevel");
				}
				else {
					Log.Error("SOCIAL ID : WRONG FINAL STATE AFTER USER SWITCH " + result, string.Empty);
				}
			}
		
			Log.Info("SOCIAL ID : CONFLICT RESOLUTION COMPLETE -> UPDATING USER DATA");
			
			socialIdentityService.conflictResolutionComplete = null;
			// The conflict is cleared only here, after this handler has read its ConflictType.
			uiState.identityConflictState.identityConflict = null;
			view.Hide();
		}

		void NoConflictAvailable ()
		{
			Log.Error("ID CONFLICT SCREEN SHOWN BUT NO ID CONFLICT AVAILABLE", string.Empty);
		}

		private void SyncFacebookFriendIds()
		{
			// Friend ids go to the Pitaya service only while Facebook is logged in.
			if(facebookService.state == FacebookState.LoggedIn) {
				string facebookIds = string.Empty;
				var friends = facebookService.usersPlayingGame;
				if (friends != null && friends.Count > 0)
				{
					for( int i = 0; i < friends.Count; i++)
					{
						var friend = friends[i];
						// Builds a comma-separated list, so ids a, b and c give "a,b,c". With no
						// friends, nothing is sent.
						if ( i > 0)
							facebookIds += ",";
						
						facebookIds += friend.facebookId;
					}
				} 
				
				if(!string.IsNullOrEmpty(facebookIds))
					pitayaService.syncFBFriendIds(facebookIds);
			}
		}
	}
}
