/*
 * Drives the world map screen: it turns user progress and settings into the map's visible level
 * range. It decides what a tap on a level, a lock or a mini stage does. It also chains the flow
 * after a level, in this order: corner animation, unlock event, avatar unlock, rate-us or unlock
 * prompt, then an automatic start of the next level. WireUp subscribes to view events, service
 * events and signals, and TearDown removes each handler WireUp adds. RefreshView runs each time
 * the screen shows: it loads one-shot flags from uiState, refreshes data, redraws the map and,
 * once per instance, syncs stars, check-in and friends through the Pitaya service. Screen changes
 * are sent as managedViewEvent strings, and several private flags set in one callback are read and
 * cleared in later ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class WorldMapMediator : ManagedMediator<IWorldMapView>
	{
		[Inject] public ILevelList levelList { get; set; }

		[Inject] public IUser user { get; set; }

		[Inject] public RefreshFromConfigSignal refreshFromConfig { get; set; }

		[Inject] public RefreshUserSignal refreshUser { get; set; }

		[Inject] public IUIState uiState { get; set; }

		[Inject] public UnlockEntrySignal unlockEntrySignal { get; set; }

		[Inject] public IFacebookService facebookService { get; set; }

		[Inject] public CurrentLevelIndexChangedSignal currentLevelIndexChanged { get; set; }

		[Inject] public IImageCachingService imageCachingService { get; set; }

		[Inject] public IBuyCurrencyEnvironment buyCurrencyEnvironment { get; set; }

		[Inject] public ISocial social { get; set; }
		
		[Inject] public ILevelUnlockList levelUnlockList { get; set; }

		[Inject] public Pitaya.Services.IPitayaService pitaya { get; set; }

		[Inject] public CommonSignal commonSignal { get; set; }

		[Inject] public IThemeLevelList themeList { get; set; }

		[Inject] public IMiniCharDic miniCharDic { get; set; }

		[Inject] public SaveUserSignal saveUserdata { get; set; }

		[Inject] public IUnlockConfigList unlockConfig { get; set; }

		[Inject] public ICommonConfirm commonConfirmContext { get; set; }

        [Inject] public CommonTutorialSignal commonTutorialSignal { get; set; }

		[Inject] public ForceWorldMapDragSignal forceWorldMapDragSignal {get;set;}

		[Inject] public UpdateWorldMapStartLevel updateWorldMapStartLevel {get;set;}

		[Inject] public ICharacterInfoList avatarDic { get; set; }

		[Inject] public TrackFunnelSignal trackFunnel { get; set; }

		[Inject] public UpdateMailSignal updateMail { get; set; }

		[Inject] public ICommandBucketService commandBucketService { get; set; }

		[Inject] public ExecuteGMCommandSignal executeGMCommandSignal { get; set; }

		[Inject] public ISettings settings { get; set; }
		
		[Inject] public INoticeList noticeList { get; set; }

		[Inject] public StartAppSignal startAppSignal { get; set; }

		[Inject] public UpdateGachaDataSignal updateGachaData { get; set; }

		[Inject] public IConfigService configService { get; set; }

		[Inject] public ISocialIdentityService socialIdentityService { get; set; }

		[Inject] public IUnlockConfigList unlockConfigList { get; set; }

		[Inject] public UnlockLevelSignal unlockLevelSignal { get; set; }

		[Inject] public IActivityConfig activityConfig { get; set; }

		[Inject] public ILoginActivityConfigList loginActivityConfigList { get; set; }

		/// <summary>
		/// Size of one map window in levels; RefreshViewMap and OnUnlockLevel use it to decide
		/// whether the saved window start still contains the player's furthest level.
		/// </summary>
		public const int LEVEL_NUM_PER_MAP = 12;

		/// <summary>
		/// Names of UI parts that have asked to block map dragging through ForceSetWorldMapDrag;
		/// dragging is allowed only while this list is empty.
		/// </summary>
		private List<string> selfManagedUI = new List<string> ();

		/// <summary>
		/// Copied from uiState.worldMap in OnCheckLevelUnlock and cleared once DoHandleStartLevel
		/// reaches the auto-start branch.
		/// </summary>
		private bool _autostartNextLevel;
		private bool _animateUnlock;
		/// <summary>
		/// -1 means no retry; a value of 0 or more makes AvatarReachedTarget start that level
		/// instead of the current one.
		/// </summary>
		private int _retryLevel = -1;
		private bool syncUserData = false;
		private bool isSyncCheckIn = false;
		/// <summary>
		/// Set on every RefreshView and cleared by the first of ShowRateUs or ShowEntryUnlock that
		/// gets past its check, so at most one such prompt shows per refresh.
		/// </summary>
		private bool _checkUnlock = false;
		/// <summary>
		/// Set by a corner's SetState callback; HandleStartLevel then plays the corner animation
		/// first and clears it.
		/// </summary>
		private bool crossCorner = false;
		private int newUnlockAvatarID = 0;
		/// <summary>
		/// Set when the avatar walks up to a locked level; DoHandleStartLevel consumes it and stops
		/// instead of starting a level.
		/// </summary>
		private int map_unlock_level = 0;
		/// <summary>
		/// False means the next ShowFriendsOnMap fetches the friend list from the server; true
		/// means it redraws the cached list.
		/// </summary>
		private bool isFriendDataUpdated = false;

		protected override void WireUp ()
		{
			commandBucketService.onCheckNewCommands += this.ExecuteGMCommand;

			view.onLevelClicked += LevelClicked;
			view.onUnlockAnimationFinished += AvatarReachedTarget;
			view.onLevelLockClicked += LevelLockClicked;
			view.onRefreshMiniLevel += OnRefreshMiniLeve;
			view.onMiniLevelClick += OnMiniLevelClick;
			view.onRefreshCorner += OnRefreshCorner;
			view.onMiniLockClick += OnMiniLockClick;
			view.onGotMini += OnGotMini;
			view.onShowMiniLevelView += OnShowMiniLevel;
			view.onDelayAction += OnDelayAction;
			view.onApplicationQuit += OnApplicationQuit;
			view.onForceSetWorldMapDrag += ForceSetWorldMapDrag;
			view.onCornerAnimationStop += OnCornerAnimationStop;
			view.onReachLockLevel += View_onReachLockLevel;
			facebookService.onLogin += OnFacebookLogIn;
			facebookService.onLogout += OnFacebookStateChange;
			facebookService.basicDataService.onBasicDataUpdate += OnFacebookStateChange;
			facebookService.basicDataService.onBasicDataUpdate += RefreshFriendsOnMap;
			startAppSignal.AddListener(StartApp);
			commonSignal.AddListener (ResetLevelButton);
			unlockEntrySignal.AddListener(OnEntryUnlock);
			view.comingSoonText = localizationService.GetText("ui_worldmap_coming_soon");
			worldMapDragSignal.AddListener (SetWorldMapDrag);
			forceWorldMapDragSignal.AddListener (ForceSetWorldMapDrag);
			view.updateCurrentMapLevelNum += UpdateLevelNum;
			unlockLevelSignal.AddListener (OnUnlockLevel);
			view.audioService = audioService;
		}

		private void OnMapLoaded()
		{
		}

		protected override void TearDown()
		{
			commandBucketService.onCheckNewCommands -= this.ExecuteGMCommand;

			view.onLevelClicked -= LevelClicked;
			view.onLevelLockClicked -= LevelLockClicked;
			view.onUnlockAnimationFinished -= AvatarReachedTarget;
			view.onRefreshMiniLevel -= OnRefreshMiniLeve;
			view.onRefreshCorner -= OnRefreshCorner;
			view.onMiniLevelClick -= OnMiniLevelClick;
			view.onMiniLockClick -= OnMiniLockClick;
			view.onGotMini -= OnGotMini;
			view.onShowMiniLevelView -= OnShowMiniLevel;
			view.onDelayAction -= OnDelayAction;
			view.onApplicationQuit -= OnApplicationQuit;
			view.onForceSetWorldMapDrag -= ForceSetWorldMapDrag;
			view.onCornerAnimationStop -= OnCornerAnimationStop;
			view.onReachLockLevel -= View_onReachLockLevel;
			facebookService.onLogin -= OnFacebookLogIn;
			facebookService.onLogout -= OnFacebookStateChange;
			facebookService.basicDataService.onBasicDataUpdate -= OnFacebookStateChange;
			facebookService.basicDataService.onBasicDataUpdate -= RefreshFriendsOnMap;
			startAppSignal.RemoveListener(StartApp);
			unlockEntrySignal.RemoveListener(OnEntryUnlock);
			commonSignal.RemoveListener(ResetLevelButton);
			worldMapDragSignal.RemoveListener (SetWorldMapDrag);
			forceWorldMapDragSignal.RemoveListener (ForceSetWorldMapDrag);
			view.updateCurrentMapLevelNum -= UpdateLevelNum;
			unlockLevelSignal.RemoveListener (OnUnlockLevel);
		}

		protected override void OnHide()
		{
			// The view object is switched off here, and the drag signal re-runs SetWorldMapDrag so
			// that gestures follow the new screen stack.
			WireableView wireableView = (WireableView)_managedView.currentView;
			wireableView.gameObject.SetActive(false);
			worldMapDragSignal.Dispatch ();
		}

		private void OnApplicationQuit()
		{
			// The quit prompt appears only when the screen stack is exactly the bare world map
			// with its two HUDs; in any other state, back or quit cancels and closes the top view.
			if (uiFlow.screenStack.Equals ( "WorldMap|BottomAppHUD|AppHUD")) {
				commonConfirmContext.btnLabel = localizationService.GetText("code_yes");
				commonConfirmContext.cancleBtnLabel = localizationService.GetText("code_no");
				commonConfirmContext.descLabel = localizationService.GetText("quit_game_confirm");
				commonConfirmContext.titleLabel = String.Empty;
				commonConfirmContext.callback = () => 
				{
					Application.Quit();
				};
				commonConfirmContext.state = CommonConfirmType.RIGHT_BTN;
				managedViewEvent.Dispatch ("!ShowCommonView");
			}
			else {
				managedViewEvent.Dispatch("!Cancel");
				managedViewEvent.Dispatch("!Close");
			}
		}
		
		private void ExecuteGMCommand()
		{
			executeGMCommandSignal.Dispatch();
		}
		
		public override void RefreshView()
		{
			// The loading branch shows only the map and the home screen; data refresh, unlock
			// checks and server syncs happen only in the else branch on a later RefreshView.
			view.maxLevelNum = settings.maxLevel;
			if(LoadingHandler.CurrentInstance != null)
			{
				LoadingProgress.Instance.SetProgress(100f);
				view.HideWhenLoading();
				Loom.QueueOnMainThread(()=>{
					LoadingHandler.CurrentInstance.HideLoading();
					managedViewEvent.Dispatch("!ShowHome");
				},0.5f);

				RefreshViewMap();
			}
			else
			{
				Application.targetFrameRate = 30;

				view.ShowAfterLoading();
				// A player who has not passed any level gets level 0 started automatically after
				// 1.5 seconds, with the UI locked for the same time so that no tap interferes.
				if (user.maxLevelIndex == 0) {
					if (NGUIMask.CurrentInstance != null) {
						NGUIMask.CurrentInstance.LockUI (1.5f);
					}
					
					Loom.QueueOnMainThread (() => {
						levelList.currentLevelIndex = 0;
						currentLevelIndexChanged.Dispatch ();
						managedViewEvent.Dispatch ("!StartLevel");
					}, 1.5f);

					if(audioService.IsPlay(MusicStreamId.Game)){
						audioService.Crossfade(MusicStreamId.Game, MusicStreamId.WorldMap);
					}
					else{
						audioService.Crossfade(MusicStreamId.Story, MusicStreamId.WorldMap);
					}

				} else {
					audioService.FadeOut(MusicStreamId.Story);
					audioService.Crossfade(MusicStreamId.Game, MusicStreamId.WorldMap);
				}

				// Must run before RefreshViewMap, which reads the _animateUnlock value loaded
				// here, and before any start-level handling, which reads _autostartNextLevel and
				// _checkUnlock.
				OnCheckLevelUnlock();
				commandBucketService.Sync(false);
				RefreshData();
				SetWorldMapDrag();
				// Before the map is drawn: the avatar's walk to a new level, when it has no way to go,
				// ends at once and opens the unlock screen (DoHandleStartLevel) for what this finds.
				UpdateLevelOpenAvatar ();
				RefreshViewMap();
				// The field is copied to a local, and the purchase-complete handler returns to the
				// world map through that copy.
				var managedViewEvent_ = managedViewEvent;
				buyCurrencyEnvironment.completeHandler = (bool result) => {
					managedViewEvent_.Dispatch ("!ShowWorldMap");
				};

				// Runs once per instance: the flag is not reset in OnRemove. The server gets the
				// number of played levels plus the stars and score of the last entry, or zeros
				// when nothing has been played.
				if (!syncUserData) {
					syncUserData = true;
					if (user.levelStars.Count > 0) {
						syncUserStars (user.levelStars.Count,
							user.levelStars [user.levelStars.Count - 1],
							user.levelScores [user.levelScores.Count - 1]);
					} else {
						syncUserStars (0, 0, 0);
					}
				}

				if (!isSyncCheckIn) {
					isSyncCheckIn = true;
					syncCheckInData ();
				}
					
				ShowFriendsOnMap ();
				view.Refresh ();
			}
		}

		private void UpdateLevelOpenAvatar()
		{
			// The result is kept for DoHandleStartLevel; a value above 0 routes the next start
			// through the avatar unlock screen.
			newUnlockAvatarID = 0;
			List<int> list = avatarDic.GetOpenAvatarIDByLevel (user.maxLevelIndex);
			newUnlockAvatarID = user.avatarData.AddAvatarByID(list);
		}

		private void RefreshData()
		{
			Log.Info("WORLD MAP : REFRESHING CONFIG/USER DATA FROM SERVICES");

			// we gonna refresh the config/userdata
			refreshFromConfig.Dispatch();
			// refreshUser is dispatched with a fresh ReturnValue holder; the value is not read
			// afterwards here.
			ReturnValue<bool> result = new ReturnValue<bool>();
			refreshUser.Dispatch(result);
		}

		public override void OnRemove()
		{
			// Only the click and unlock state is reset here; syncUserData, isSyncCheckIn and
			// isFriendDataUpdated keep their values.
			selfManagedUI.Clear ();
			_autostartNextLevel = false;
			_checkUnlock = false;
			_retryLevel = -1;
			base.OnRemove();
		}

		private void RefreshViewMap()
		{
			if(_animateUnlock)
			{
				// Blocks input for the length of the walk-to-next-level animation that
				// UpdateLevelProgress starts below.
				NGUIMask.CurrentInstance.LockUI(3.5f);
			}

			// The furthest level is capped at the last configured level; for example, with
			// maxLevel 100 and maxLevelIndex 150, userMax is 99.
			int userMax = user.maxLevelIndex > settings.maxLevel - 1 ? settings.maxLevel - 1 : user.maxLevelIndex;
			int startLevel = 0;
			// With start 24 and a 12-level window, the window covers up to 35. A userMax of 30
			// gives start 30, while a userMax of 50 keeps start 24. With no saved start, the start
			// is userMax.
			if(user.currentMapStartLevel <= 0){
				startLevel = userMax;
			}else if(userMax <= user.currentMapStartLevel + LEVEL_NUM_PER_MAP -1){
				startLevel = userMax;
			}else{
				startLevel = user.currentMapStartLevel;
			}
			view.UpdateLevelProgress(startLevel, userMax, user.levelStars.ToArray(), _animateUnlock, user.newLevelIndex, user.newLevelStars, user.max_lock_level);
			RefreshUserHead();

			if(_animateUnlock)
			{
				audioService.Play(AudioId.MoveNextStage, true);
			}

			// The unlock animation plays only for this one redraw.
			_animateUnlock = false;

			// The star sound is delayed by 0.8 s. newLevelStars is cleared in OnDelayAction, so
			// the sound stops repeating after the view reports that delay.
			if (user.newLevelStars > 0) {
				Loom.QueueOnMainThread(()=>
					{
						audioService.Play(AudioId.MapStarGet, true);
					},0.8f);
			}
		}

		private void UpdateLevelNum(int startLevel)
		{
			// The view reports which window the player scrolled to; it is stored on the user and
			// broadcast so that other listeners can follow.
			user.currentMapStartLevel = startLevel;
			updateWorldMapStartLevel.Dispatch(user.currentMapStartLevel);
		}

		private void LevelClicked(int index)
		{
			audioService.Play(AudioId.NeutralButton, true);
			ClickHandleStartLevel(index);
		}

		private void LevelLockClicked(int index)
		{
			audioService.Play(AudioId.NeutralButton, true);
			ClickHandleLockLevel (index);
		}


		
		/// <summary>
		/// Starts a tapped level directly, with none of the unlock, corner or rate-us steps.
		/// Reached levels are allowed. CI builds allow any index, and Staging builds allow any
		/// index up to maxLevel-1. The start also needs Log.Assert to pass for an index below both
		/// the level count and maxLevel.
		/// </summary>
		private bool ClickHandleStartLevel(int index)
		{
			bool levelStarted = false;
			
			// non storybook codes are available for us or if our built for a build environment where all levels are available
			bool force_level_index = ( index <= user.maxLevelIndex ||
				BuildEnvironmentService.type == BuildEnvironmentTypeId.CI ||
				( BuildEnvironmentService.type == BuildEnvironmentTypeId.Staging && !( index > settings.maxLevel - 1 ) ) );
			
			if (force_level_index
			    && Log.Assert(index < Mathf.Min(levelList.levels.Count, settings.maxLevel), "Try to start level with out of range index = " + index))
			{
				levelList.currentLevelIndex = index;
				currentLevelIndexChanged.Dispatch();				
				managedViewEvent.Dispatch("!StartLevel");
				levelStarted = true;
			}
			return levelStarted;
		}

		private void HandleStartLevel(int index)
		{
			// If a corner was crossed, the start is handed to the corner animation, whose callback
			// carries on the flow.
			if (CheckCornerAnim (index))
			{
				return;
			}
			DoHandleStartLevel (index);
		}

		private bool CheckCornerAnim(int index)
		{
			if (crossCorner)
			{
				ShowCornerAnim (index);
				return true;
			}
			return false;
		}

		private void ShowCornerAnim(int index)
		{
			crossCorner = false;
			// On completion, the treasure screen opens if the player's furthest level is a key of
			// the corner dictionary. Otherwise the flow resumes through OnEntryUnlock, which uses
			// levelList.currentLevelIndex rather than this index.
			view.ShowCornerAnim (index, () => {
				IDictionary<int, IUnlockConfig> cornerDic  = unlockConfigList.unlockCornerDic;
				int maxLevelIndex = user.maxLevelIndex;
				foreach (KeyValuePair<int, IUnlockConfig> keyValue in cornerDic) {
					if(keyValue.Key == maxLevelIndex){ 
						managedViewEvent.Dispatch("!ShowCornerTreasure");
						return;
					}
				}
				OnEntryUnlock();
			});
			// A local mail keyed by corner index is recorded, saved and announced right away,
			// while the animation is still playing.
			user.AddLocalMail("corner_"+index, -1);
			saveUserdata.Dispatch(true);
			updateMail.Dispatch();
		}

		/// <summary>
		/// Post-animation decision chain, in priority order: unlock event, pending lock-level
		/// screen, avatar unlock, rate-us, entry-unlock prompt, and finally an automatic start if
		/// one was requested.
		/// </summary>
		private bool DoHandleStartLevel(int index)
		{
			bool levelStarted = false;
			
			// non storybook codes are available for us or if our built for a build environment where all levels are available
			bool force_level_index = ( index <= user.maxLevelIndex ||
				BuildEnvironmentService.type == BuildEnvironmentTypeId.CI ||
				( BuildEnvironmentService.type == BuildEnvironmentTypeId.Staging && !( index > settings.maxLevel - 1 ) ) );

			int maxiLvIndex = user.maxLevelIndex;
			// The unlock event is checked only right after a new level was reached; its config is
			// marked executed, so a later pass does not fire it again.
			if (user.newLevelIndex > 0 && CheckUnlockEvent (maxiLvIndex))
			{
				return levelStarted;
			}
			// The early returns leave user.newLevelIndex untouched, so a later pass through
			// OnEntryUnlock still sees the new level.
			if (user.newLevelIndex > 0 && map_unlock_level > 0)
			{
				map_unlock_level = 0;
				return false;
			}

			// This branch opens the avatar unlock screen instead of starting the level;
			// newUnlockAvatarID is cleared so it shows once.
			if(newUnlockAvatarID > 0 && user.newLevelIndex > 0){
				if (force_level_index
					&& Log.Assert(index < Mathf.Min(levelList.levels.Count, settings.maxLevel), "Try to start level with out of range index = " + index))
				{
					levelList.currentLevelIndex = index;
					newUnlockAvatarID = 0;
					currentLevelIndexChanged.Dispatch();
					managedViewEvent.Dispatch("!Avatar_Unlock");
				}
			}
			else if(!ShowRateUs (maxiLvIndex) && !ShowEntryUnlock (maxiLvIndex) && _autostartNextLevel){

				if (force_level_index
				    && Log.Assert(index < Mathf.Min(levelList.levels.Count, settings.maxLevel), "Try to start level with out of range index = " + index))
				{
					levelList.currentLevelIndex = index;
					currentLevelIndexChanged.Dispatch();				
					managedViewEvent.Dispatch("!StartLevel");
					levelStarted = true;
				}
				
				_autostartNextLevel = false;
			}
			// Clearing this marks the new level as handled; on a later pass the event, lock and
			// avatar branches are skipped.
			user.newLevelIndex = 0;
			return levelStarted;
		}

		private void OnEntryUnlock()
		{
			DoHandleStartLevel(levelList.currentLevelIndex);
		}

		private bool ShowRateUs(int index)
		{
			// The prompt shows only on the refresh where the furthest level equals the configured
			// rate-us level; in any other case _checkUnlock stays set for ShowEntryUnlock.
			if (!_checkUnlock || settings.showRateUsAfterLevel != index)
			{
				return false;
			}

			_checkUnlock = false;
			commonConfirmContext.descLabel = localizationService.GetText("common_tips_survey_invite");
			commonConfirmContext.icon = "rate_us";
			commonConfirmContext.state = CommonConfirmType.REWARD_TWO_BTN;
			commonConfirmContext.callback = () => 
			{
				user.AddLocalMail ("survey_award", -1);
				Application.OpenURL (settings.rateUsURL);
			};
			managedViewEvent.Dispatch ("!ShowCommonView");
			return true;
		}

		/// <summary>
		/// Any unexecuted config with a non-empty event name is marked executed. Only "welcome" and
		/// "login_tip" return true, and only "welcome" opens a screen.
		/// </summary>
		private bool CheckUnlockEvent(int index)
		{
			IUnlockConfig unlock = unlockConfig.GetUnlockConfig(index);
			if (unlock == null || unlock.executed) {
				return false;
			}
			string eventName = unlock.eventName;
			if (string.IsNullOrEmpty (eventName)) {
				return false;
			}
			bool eventType = true;
			switch (eventName) {
			case "welcome":
				managedViewEvent.Dispatch("!ShowCornerTreasure");
				break;
			case "login_tip":
					break;
			default:
				eventType = false;
				break;
			}

			unlock.executed = true;
			return eventType;
		}


		private bool ShowEntryUnlock(int index)
		{
			// _checkUnlock is cleared before the config lookup, so a missing or executed config
			// still uses up this refresh's chance.
			if(!_checkUnlock)
			{
				return false;
			}
			
			_checkUnlock = false;
			
			IUnlockConfig unlock = unlockConfig.GetUnlockConfig(index);
			
			if(unlock == null || unlock.executed)
			{
				return false;
			}
			
			unlock.executed = true;
			
			// An empty description with a tutorial name starts the tutorial directly. A non-empty
			// description shows a confirm box first, and that box's callback starts the tutorial
			// if one is named.
			if(unlock.desc == String.Empty)
			{
				if(unlock.tutorialName != String.Empty)
				{
					commonTutorialSignal.Dispatch(unlock.tutorialName);
					return true;
				}
				
				return false;
			}
			
			commonConfirmContext.descLabel = localizationService.GetText(unlock.desc);
			commonConfirmContext.icon = unlock.pic;
			commonConfirmContext.num = 0;
			commonConfirmContext.state = CommonConfirmType.GET_ONE_BTN;
			commonConfirmContext.callback = () => 
			{
				if (unlock.tutorialName != String.Empty)
				{
					commonTutorialSignal.Dispatch(unlock.tutorialName);
				}
			};
			managedViewEvent.Dispatch("!ShowCommonView");
			
			if(unlock.id == 2)
			{
				trackFunnel.Dispatch(1251,"mission unlocked");
			}
			
			return true;
		}

		private void OnUnlockLevel(int level)
		{
			// max_lock_level only grows; an unlock below the stored value changes nothing but
			// still saves and redraws.
			int maxL = user.max_lock_level;
			user.max_lock_level = (level <= maxL ? maxL : level);
			saveUserdata.Dispatch(true);
			NGUIMask.CurrentInstance.LockUI(2f);
			// Gestures and UI stay locked for 2 seconds while the map redraws with the unlock
			// animation, and newLevelIndex is passed as 0.
			view.SetFingerGesture(false);
			Loom.QueueOnMainThread(()=>{
				view.SetFingerGesture(true);
			},2f);
			int userMax = user.maxLevelIndex > settings.maxLevel - 1 ? settings.maxLevel - 1 : user.maxLevelIndex;
			int startLevel = 0;
			if(user.currentMapStartLevel <= 0){
				startLevel = userMax;
			}else if(userMax <= user.currentMapStartLevel + LEVEL_NUM_PER_MAP -1){
				startLevel = userMax;
			}else{
				startLevel = user.currentMapStartLevel;
			}
			view.UpdateLevelProgress(startLevel, userMax, user.levelStars.ToArray(), true, 0, user.newLevelStars, user.max_lock_level);
		}


		/// <summary>
		/// A lock button at index N sits before level N. If N is already reached or unlocked, level
		/// N-1 starts. For example, with maxLevelIndex 10, tapping lock 10 starts level 9.
		/// </summary>
		private bool ClickHandleLockLevel(int index)
		{
			if (user.maxLevelIndex >= index) {
				map_unlock_level = 0;
				ClickHandleStartLevel (index - 1);
				return true;
			}
			if (user.max_lock_level >= index) {
				map_unlock_level = 0;
				ClickHandleStartLevel (index - 1);
				return true;
			}
			// The unlock screen opens only for the lock right after the furthest level, for
			// example lock 12 when maxLevelIndex is 11; farther locks do nothing. The method
			// returns true in every case.
			if (user.maxLevelIndex >= index - 1) {
				uiState.unlockLevel.currentUnlockLevel = index;
				managedViewEvent.Dispatch ("!ShowLevelUnlock");
			}

			return true;
		}

		private void View_onReachLockLevel (int index)
		{
			// The stored index makes the next DoHandleStartLevel stop, so the level behind the
			// lock is not auto-started.
			map_unlock_level = index;
			uiState.unlockLevel.currentUnlockLevel = index;
			managedViewEvent.Dispatch ("!ShowLevelUnlock");
		}

		private void OnCheckLevelUnlock()
		{
			// The flags from uiState are copied and then reset there, so each one acts on a single
			// world map refresh.
			_animateUnlock = uiState.worldMap.unlockNewLevel;
			_autostartNextLevel = uiState.worldMap.autoStartNextLevel;
			_retryLevel = uiState.worldMap.retryLevel;
			
			uiState.worldMap.Reset();
			_checkUnlock = true;
		}

		private void ResetLevelButton(String key, System.Object value)
		{
			if (key == "ResetLevelBt") {

			}
			else if (key == "ChangeHead"){
				// "ChangeHead" redraws the user's head picture; other keys change nothing here.
				view.SetUserPicture(null, user.head);
			}
		}

		private void AvatarReachedTarget()
		{
			view.SetFingerGesture(true);
			// The flow after the avatar's walk continues only while this screen is visible; a
			// pending retry level takes precedence over the current level.
			bool visible = uiFlow.GetViewState(_screenId) == UIFlow.ViewState.Visible;
			if (visible)
			{
				if (_retryLevel >= 0)
				{
					HandleStartLevel(_retryLevel);
				}
				else
				{
					StartCurrentLevel();
				}
			}
		}

		private void StartCurrentLevel()
		{
			HandleStartLevel(levelList.currentLevelIndex);
		}
		private void OnFacebookLogIn()
		{
			// The first login adds a one-time local mail and sets a flag that stops it being added
			// again.
			if(!user.hasLoginFacebook){
				user.hasLoginFacebook = true;
				user.AddLocalMail("facebook_login", -1);
			}
			OnFacebookStateChange();
		}

		private void OnFacebookStateChange()
		{
			// This is also wired to logout and basic-data updates. On login it redraws the map
			// only while visible and always pushes friend ids; on logout it removes friend
			// pictures.
			if (facebookService.state == FacebookState.LoggedIn)
			{
				if (_viewState == UIFlow.ViewState.Visible)
				{
					RefreshView();
				}

				SyncFacebookFriendIds();
			}
			else if (facebookService.state == FacebookState.LoggedOut)
			{
				view.RemoveFriendPictures();
			}
		}

		#region Friend Head Refresh Methods

		private void UpdateUserPicture()
		{
			// The cached image key is "fb" plus the Facebook user id; when nothing is cached, the
			// picture is left unchanged.
			var profilePicture =
				imageCachingService.GetImage("fb"+facebookService.userId);
			if(profilePicture != null)
			{
				view.SetUserPicture(profilePicture, user.head);
			}
		}
		private void RefreshUserHead()
		{
			view.SetUserPicture(null, user.head);
		}

		private void SyncFacebookFriendIds()
		{
			if (facebookService.state == FacebookState.LoggedOut)
			{
				// We do not have any faceboo friends
				return;
			}
			// The ids are joined with commas, so friends "a" and "b" give "a,b"; with no friends
			// an empty string is still sent.
			string fids = string.Empty;
			List<FacebookUser> usersPlayingGame = facebookService.usersPlayingGame;
			if(usersPlayingGame != null && usersPlayingGame.Count > 0){
				for (int countFriends = 0; countFriends < usersPlayingGame.Count; countFriends++)
				{
					FacebookUser fbp = usersPlayingGame[countFriends];
					if( countFriends > 0 )
					{
						fids = fids + ",";
					}
					fids = fids + fbp.facebookId;
					
				}
			}
			
			
			pitaya.syncFBFriendIds(fids);
		}

		private void syncUserStars(int current_level, int level_stars, int level_score)
		{
			List<int> levelStars = user.levelStars;
			// The total is the sum of stars over all played levels; with stars [3,2,1] it is 6.
			int total_stars = 0;
			foreach(int star in levelStars)
			{
				total_stars += star;
			}
			if(string.IsNullOrEmpty(user.userName)){
				user.userName = localizationService.GetText("common_new_defaultname");
			}
			pitaya.syncPlayerData(user.userName, user.avatar, total_stars, levelStars.Count, current_level, level_stars, level_score, user.recieve_heart);
		}

		private void syncCheckInData()
		{
			// When daily login is off, the server call is skipped and the notice or check-in popup
			// is queued after 0.2 seconds.
			if (!activityConfig.dailyLogin) {
				Loom.QueueOnMainThread (ShowPopupNotice, 0.2f);
				return;
			}
			pitaya.getCheckIn(CheckInDataParse, true);
		}
		private void CheckInDataParse(string json)
		{
			try {
				var dict = Alsanor.Foundation.Json.JSON.Deserialize(json);
				int status = dict.GetInt("status", 0);
				if(status == 200)
				{
					Alsanor.Foundation.Json.JSONArray content = dict.GetCollection("content", null);
					// The day is taken three hours back, so a local time of 02:00 counts as the
					// previous date in yyyyMMdd form.
					DateTime date = DateTime.Now.AddHours(-3);
					string tDay = date.ToString ("yyyyMMdd");
					bool hasCheckInDay = true;
					int nums = 0;
					// When the server lists at least as many check-ins as there are login activity
					// entries, no check-in is offered, and this path returns without queuing the
					// popup.
					if(content.Count >= loginActivityConfigList.LoginActivityConfigs.Count){
						user.hasCheckInDay = false;
						user.checkInCount = content.Count;
						return;
					}
					foreach(var node in content)
					{
						string tempDay = node.AsString ();
						// hasCheckInDay starts true and becomes false if today's date is in the
						// list; checkInCount is the number of listed days.
						if (tempDay == tDay) {
							hasCheckInDay = false;
						}
						nums++;
					}
					user.hasCheckInDay = hasCheckInDay;
					user.checkInCount = nums;
				}
				// The popup is also queued on a non-200 status. It is not queued if parsing
				// throws, since the exception is only logged.
				Loom.QueueOnMainThread (ShowPopupNotice, 0.2f);
			} catch (Exception e_) {
				Log.Warning("Failed to get CheckInData: " + json, e_.Message);
			}
		}

		#endregion

		public void SetWorldMapDrag(){
			// Dragging is on only when the screen stack is exactly the bare world map and no UI
			// part has blocked it; the null checks cover calls that arrive without a view.
			if (uiFlow.screenStack.Equals ( "WorldMap|BottomAppHUD|AppHUD") && selfManagedUI.Count == 0) {
				if(view != null) view.SetFingerGesture (true);
			}
			else {
				if(view != null) view.SetFingerGesture (false);
			}
		}

		public void OnCornerAnimationStop (bool isSkip)
		{
			//only levle_3 and level_20 add tracker for cornners
			if (user.maxLevelIndex <= 36) {
				if (user.maxLevelIndex == 3 || user.maxLevelIndex == 20) {
					int funnelId = 0;
					if (isSkip) {
						funnelId = user.maxLevelIndex * 100 + 51;
						trackFunnel.Dispatch (funnelId, "pushed movie skip button of level " + user.maxLevelIndex);
					} else {
						funnelId = user.maxLevelIndex * 100 + 52;
						trackFunnel.Dispatch (funnelId, "movie end of level " + user.maxLevelIndex);
					}
				}
			}
		}

		/// <summary>
		/// A name is stored at most once, so one release with true clears a block however many
		/// times it was requested with false.
		/// </summary>
		public void ForceSetWorldMapDrag(bool value, string ui){
			if (value) {
				if(selfManagedUI.Contains(ui))
				{
					selfManagedUI.Remove(ui);
				}
				SetWorldMapDrag();
			}
			else {
				if(!selfManagedUI.Contains(ui)){
				selfManagedUI.Add(ui);
				}
				SetWorldMapDrag();
			}
		}

		public void OnRefreshMiniLeve(WorldMapMiniLevelView miniLevel){
			RefreshMiniLevel (miniLevel);
		}

		public void OnRefreshCorner (WorldMapCorner corner)
		{
			int maxLevelIndex = user.maxLevelIndex;
			// The callback only marks that a corner was crossed; the corner animation itself waits
			// for the next HandleStartLevel.
			corner.SetState (maxLevelIndex, (level) => {
				crossCorner = true;
			});
		}

		/// <summary>
		/// Sums stars over the half-open range [start, end), clipped to played levels. With stars
		/// [3,2,1,3], start 1 and end 3 give 3; a start past the list gives 0.
		/// </summary>
		private int GetStarsOfLevelRange(int start, int end)
		{
			List<int> levelStars = user.levelStars;
			if(start >= levelStars.Count){
				return 0;
			}
			int num_stars = 0;
			for (int i = start; i < levelStars.Count && i < end; i++) {
				num_stars += levelStars[i];
			}
			return num_stars;
		}

		private void RefreshMiniLevel (WorldMapMiniLevelView miniLevelView)
		{
			int worldMapStartLevel = miniLevelView.worldMapStartLevel;
			int miniID = miniLevelView.miniID;
			int star_num = 0;
			// With themes starting at 0, 24 and 48, a map start of 30 gives themeLevelNum 2 and
			// counts stars in [24,48). The last theme counts up to the end of the list.
			IThemeLevel currentthemeLevel  = themeList.getThemeByLevel(worldMapStartLevel);
			int themeLevelNum = themeList.themeLevels.IndexOf (currentthemeLevel) + 1;
			if(themeLevelNum >= themeList.themeLevels.Count){
				star_num = GetStarsOfLevelRange(currentthemeLevel.start_level,int.MaxValue);
			}else{
				IThemeLevel nextThemeLevel = themeList.themeLevels[themeLevelNum];
				star_num = GetStarsOfLevelRange(currentthemeLevel.start_level,nextThemeLevel.start_level);
			}
			IMiniChar miniChar = miniCharDic.getMiniCharByID (miniID);
			int completeValue = 0;
			int starNum = 0;
			String text = String.Empty;
			int current_level = user.levelStars == null ? 0 : user.levelStars.Count;
			bool isWorldMapMiniUnlock = user.miniLevelData.IsMapMiniUnlock(miniID);
			// A mini stage counts as open if it was explicitly unlocked, or if both its star and
			// its level requirements are met. Its shown star count is the number of stored scores
			// for it.
			if (isWorldMapMiniUnlock || (star_num >= miniChar.unlock_stars && current_level >= miniChar.unlock_level)) {
			   	completeValue = 1;
				List<int> levelScore = user.miniLevelData.GetLevelScoresByID(miniChar.id);
				starNum = levelScore.Count;
				text = localizationService.GetText("mini_board_complete_text");
			} else {
				completeValue = 0;
				int temp = miniChar.unlock_stars;
				temp = temp >= 0?temp:0;
				text = localizationService.GetText("mini_board_remain_text",new String[]{temp.ToString()});
			}
			bool isMapMiniGot = user.miniLevelData.isMapMiniGot (miniID);
			// The first time three stars are seen, state 1 is shown and the stage is recorded as
			// got and saved. Later refreshes show state 2, and below three stars state -1 is
			// shown.
			if (starNum == 3 && !isMapMiniGot) {
				miniLevelView.SetMiniState (1);
				user.miniLevelData.AddMapGotMiniID(miniID);
				user.miniLevelData.currentMiniID = miniID;
				saveUserdata.Dispatch(true);
			} else if (starNum == 3) {
				miniLevelView.SetMiniState (2);
			} else {
				miniLevelView.SetMiniState (-1);
			}
			miniLevelView.SetStars (starNum);
			miniLevelView.SetTxt (text);
			miniLevelView.requireStarNum = miniChar.unlock_stars;
			miniLevelView.currentStarNum = star_num;
			miniLevelView.currentLevel = current_level;
			miniLevelView.unlockLevel = miniChar.unlock_level;
			//set star progress
			float StarProgress = (float)star_num / (float)miniChar.unlock_stars;
			StarProgress = Mathf.Min(1, StarProgress);
			String totalStarText = localizationService.GetText ("worldmap_tip_total_star",new String[]{miniChar.unlock_stars.ToString()});
			String currenStarChar = star_num.ToString();
			miniLevelView.payUnlock = OnPayUnlock;
			miniLevelView.isPayUnlockMiniActivity = (activityConfig.payUnlockMini && !(current_level < miniChar.unlock_level));
			miniLevelView.SetStarProgress (currenStarChar, totalStarText, StarProgress, (int)((miniChar.unlock_stars - star_num) * settings.starPrice));
			miniLevelView.SetMiniLockState(isWorldMapMiniUnlock);
		}

		private void OnPayUnlock(int price, int miniID, System.Action doneAction){
			Debug.LogWarning("OnPayUnlock = " + price);
			// The currency is deducted and synced, and doneAction is run, only when the balance
			// covers the price; otherwise nothing happens.
			if (user.currency >= price) {
				pitaya.syncEcnomicLaw (user.HandleCurrency (-price), "UnlockMini:"+miniID, null);
				if (doneAction != null) {
					doneAction ();
				}
			}
		}
		public void OnMiniLevelClick(WorldMapMiniLevelView miniLevel){
			audioService.Play(AudioId.NeutralButtonReal, true);
			// The map window and mini id are stored on the user before the mini level screen event
			// is dispatched.
			user.currentMapStartLevel = miniLevel.worldMapStartLevel;
			user.miniLevelData.currentMiniID = miniLevel.miniID;
			managedViewEvent.Dispatch (_screenId+"!ShowMiniLevel");
		}

		public void OnShowMiniLevel(WorldMapMiniLevelView miniLevel){
			OnMiniLevelClick (miniLevel);
		}

		public void OnMiniLockClick(int miniID){
			audioService.Play(AudioId.MiniStageUnclock, true);
			// The unlock is recorded on the user and saved at once.
			user.miniLevelData.AddMapUnlockMiniID (miniID);
			saveUserdata.Dispatch(true);
		}

		public void OnGotMini (int miniID)
		{
			audioService.Play(AudioId.NeutralButtonReal, true);
			managedViewEvent.Dispatch (_screenId + "!ShowMiniResult");
		}

		private void OnDelayAction()
		{
			// Clearing the stars gained stops RefreshViewMap from playing the star sound again on
			// later redraws.
			if (user.newLevelStars > 0) {
				user.newLevelStars = 0;
			}
		}

		private void RefreshFriendsOnMap()
		{
			// Clears the map and the fetched flag, so the call below fetches the list from the
			// server again.
			view.ClearMapFriends ();
			isFriendDataUpdated = false;
			ShowFriendsOnMap ();
		}

		private void ShowFriendsOnMap()
		{
			view.imageCache = imageCachingService;
			if(!isFriendDataUpdated)
			{
				isFriendDataUpdated = true;
				pitaya.getFriendList (Pitaya.Services.FriendType.AllFriend, LoadAllDataCallBack);
			}
			else
			{
				if(user.allFriends != null && user.allFriends.Count !=0)
					view.ShowFriendOnMap (user.allFriends);
			}
		}

		public void LoadAllDataCallBack (string json)
		{
			try {
				var dict = Alsanor.Foundation.Json.JSON.Deserialize(json);
				int status = dict.GetInt("status", 0);
				if(status == 200)
				{
					Alsanor.Foundation.Json.JSONArray content = dict.GetCollection("content", null);
					FriendData friendData = null;
					// The cached list is cleared only on a 200 status; each entry with a uid is
					// rebuilt, with the level stored one higher than received, and fb_id falls
					// back to uid.
					user.allFriends.Clear ();
					foreach(var node in content)
					{
						string uid = node.GetString("uid", null);
						if (string.IsNullOrEmpty (uid))
						{
							continue;
						}
						friendData = new FriendData ();
						friendData.fb_id = node.GetString("fb_id", null);
						friendData.uid = uid;
						friendData.level = node.GetInt("level", 0) + 1;
						friendData.avatar = node.GetInt("avatar", 0);
						if (string.IsNullOrEmpty(friendData.fb_id)) {
							friendData.fb_id = friendData.uid;
						}
						user.allFriends.Add (friendData);
					}
				}
				else
				{
					// Resetting the flag lets the next ShowFriendsOnMap request the list again.
					isFriendDataUpdated = false;
				}
			} catch (Exception e_) {
				Log.Warning ("Failed to load friend data: " + json, e_.Message);
			}
			// This runs even after a failed status or parse, and then draws whatever friend list
			// the user already holds.
			if(user.allFriends != null && user.allFriends.Count !=0)
				view.ShowFriendOnMap (user.allFriends);
		}

		private void StartApp()
		{
			updateGachaData.Dispatch ();
		}

		private void ShowPopupNotice()
		{
			// When the notice is off or still level-locked, the check-in popup is shown instead,
			// if a level has been passed and a check-in is available today. Otherwise the notice
			// is shown once and pop_up is cleared.
			if (!noticeList.pop_up || noticeList.unlock_level > user.maxLevelIndex) {
				if ((0 < user.maxLevelIndex) && user.hasCheckInDay) {
					managedViewEvent.Dispatch ("!ShowPopupCheckIn");
				}
				return;
			}
			noticeList.CheckByLevel (user.maxLevelIndex);
			noticeList.pop_up = false;
			noticeList.showNotice = null;
			managedViewEvent.Dispatch ("!ShowPopupNotice");
		}
	}
}
