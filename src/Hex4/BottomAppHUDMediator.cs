/*
 * Drives the bottom HUD of the map screen. It turns view button events into audio plus
 * screen-change events, and it keeps badges, star totals, the avatar and unlock states up to date.
 * WireUp and TearDown pair the view events with listeners on several signals, so other contexts
 * can trigger partial refreshes such as mission counts, avatar changes, the gacha tip or the
 * world-map start level. RefreshView does the full refresh. Gacha and puzzle entries check the
 * user's max level against the unlock config before opening, and show a shared confirm popup if
 * the entry is still locked.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class BottomAppHUDMediator : ManagedMediator<IBottomAppHUDView>
	{
		[Inject]
		public IFacebookService facebook
		{
			get;
			set;
		}

		[Inject]
		public IUser user
		{
			get;
			set;
		}

		[Inject]
		public UpdateMailSignal updateMaiSignal
		{
			get;
			set;
		}

		[Inject]
		public ILevelList levelList
		{
			get;
			set;
		}

		[Inject]
		public IThemeLevelList themeList
		{
			get;
			set;
		}

		[Inject]
		public IMiniCharDic miniCharDic
		{
			get;
			set;
		}

		[Inject]
		public IUnlockConfigList unlockConfig
		{
			get;
			set;
		}

		[Inject]
		public GetNewAvatarSignal getNewAvatarSignal
		{
			get;
			set;
		}

		[Inject]
		public IMissionConfigList missionConfigs
		{
			get;
			set;
		}

		[Inject]
		public RefreshMissionSignal refreshMissionSignal
		{
			get;
			set;
		}

		[Inject]
		public ISettings settings
		{
			get;
			set;
		}

		[Inject]
		public UpdateWorldMapStartLevel updateWorldMapStartLevel
		{
			get;
			set;
		}

		[Inject]
		public ICharacterInfoList avatarList
		{
			get;
			set;
		}

		[Inject]
		public UpdateAvatarProfileSignal updateAvatarProfileSignal
		{
			get;
			set;
		}

		[Inject]
		public RefreshGachaTipSignal refreshGachaTipSignal
		{
			get;
			set;
		}

		[Inject]
		public UpdateAppUISignal updateAppUI
		{
			get;
			set;
		}

		[Inject]
		public TrackBoostSignalCrossContex trackBoostCorssContex
		{
			get;
			set;
		}

		[Inject]
		public TrackBoostSignal trackBoostSignal
		{
			get;
			set;
		}

		[Inject]
		public IUIState uiState
		{
			get;
			set;
		}

		[Inject]
		public IPricing pricing
		{
			get;
			set;
		}

		[Inject]
		public IActivityConfig activity
		{
			get;
			set;
		}

		[Inject]
		public ICommonConfirm commonConfirmContext
		{
			get;
			set;
		}

		protected override void WireUp()
		{
			view.onShowInbox += ShowInbox;
			view.onShowBoostShop += ShowBoostShop;
			view.onGacha += OnGacha;
			view.onAvatar += OnAvatar;
			view.onMission += OnMission;
			view.onPuzzle += OnPuzzle;
			view.onFriend += OnFriend;
			view.onSetting += OnSetting;
			getNewAvatarSignal.AddListener(OnGetNewAvatar);
			refreshMissionSignal.AddListener(RefreshMissionNum);
			updateWorldMapStartLevel.AddListener(OnUpdateWorldMapStartLevel);
			updateAvatarProfileSignal.AddListener(OnUpdateAvatarProfile);
			refreshGachaTipSignal.AddListener(RefreshGachaTip);
			updateAppUI.AddListener(RefreshUI);
			trackBoostCorssContex.AddListener(OnCrossContexTrackBoost);
		}

		protected override void TearDown()
		{
			view.onShowInbox -= ShowInbox;
			view.onShowBoostShop -= ShowBoostShop;
			view.onGacha -= OnGacha;
			view.onAvatar -= OnAvatar;
			view.onPuzzle -= OnPuzzle;
			view.onSetting -= OnSetting;
			view.onMission -= OnMission;
			getNewAvatarSignal.RemoveListener(OnGetNewAvatar);
			refreshMissionSignal.RemoveListener(RefreshMissionNum);
			updateWorldMapStartLevel.RemoveListener(OnUpdateWorldMapStartLevel);
			updateAvatarProfileSignal.RemoveListener(OnUpdateAvatarProfile);
			refreshGachaTipSignal.RemoveListener(RefreshGachaTip);
			updateAppUI.RemoveListener(RefreshUI);
			trackBoostCorssContex.RemoveListener(OnCrossContexTrackBoost);
		}

		protected override void OnHide()
		{
			// The current view is cast to WireableView to reach its GameObject, which is
			// deactivated before the drag signal is sent.
			WireableView wireableView = (WireableView)(object)_managedView.currentView;
			wireableView.gameObject.SetActive(false);
			worldMapDragSignal.Dispatch();
		}

		/// <summary>
		/// Passes tracking data arriving from another context on to this context's own boost
		/// tracking signal, unchanged.
		/// </summary>
		private void OnCrossContexTrackBoost(TrackBoosts.TrackBoostData boostTrackData)
		{
			trackBoostSignal.Dispatch(boostTrackData);
		}

		public override void RefreshView()
		{
			// While a loading handler exists, the HUD only hides itself; all the other updates
			// wait for a later refresh with no loader.
			if (LoadingHandler.CurrentInstance != null)
			{
				view.HideWhenLoading();
			}
			else
			{
				view.ShowAfterLoading();
				view.Refresh();
				ShowInboxButton();
				updateMaiSignal.Dispatch();
				ShowNewTip();
				ShowStarNum();
				// The new-day check runs before RefreshMissionNum, so the badge count is read from
				// mission data after that check.
				user.missionData.CheckIsNewDay(missionConfigs.DailyMissionConfigs);
				RefreshMissionNum();
				// UnlockEntry must come before SetPuzzleNew, RefreshGachaTip and SetActivity,
				// because the view reads the lock flags it sets to suppress those indicators for
				// locked entries.
				view.UnlockEntry(unlockConfig, user.maxLevelIndex);
				view.SetPuzzleNew(user.hasPuzzleNew);
				RefreshAvatar();
				RefreshGachaTip();
				view.SetActivity(activity);
			}
		}

		private void RefreshUI()
		{
			view.SetPuzzleNew(user.hasPuzzleNew);
			RefreshGachaTip();
		}

		private void RefreshGachaTip()
		{
			// The tip shows when the coins cover two gacha pulls or at least one ticket is held.
			// For example, with a cost of 100, 200 coins is enough but 199 coins with no ticket is
			// not.
			bool show = user.coin >= pricing.gachaCoinCost * 2 || user.gachaData.gachaTicket > 0;
			view.ShowGachaTip(show);
		}

		private void RefreshMissionNum()
		{
			// The badge number is the sum of claimable rewards across daily and regular mission
			// lists.
			int rewardCount = user.missionData.GetRewardCount(missionConfigs.DailyMissionConfigs);
			int rewardCount2 = user.missionData.GetRewardCount(missionConfigs.MissionConfigs);
			int num = rewardCount + rewardCount2;
			view.RefreshMissionNum(num);
		}

		private void ShowStarNum()
		{
			int startLevel = user.currentMapStartLevel;
			int starsOfTheme = GetStarsOfTheme(startLevel);
			IThemeLevel themeByLevel = themeList.getThemeByLevel(startLevel);
			// The localization key uses the theme's 1-based position in the list, so the second
			// theme reads "theme_name_2".
			string text = "theme_name_" + (themeList.themeLevels.IndexOf(themeByLevel) + 1);
			string themeName = localizationService.GetText(text);
			view.SetStarNum(starsOfTheme, themeByLevel, themeName);
		}

		private void OnUpdateWorldMapStartLevel(int startLevel)
		{
			int starsOfTheme = GetStarsOfTheme(startLevel);
			IThemeLevel themeByLevel = themeList.getThemeByLevel(startLevel);
			string text = "theme_name_" + (themeList.themeLevels.IndexOf(themeByLevel) + 1);
			string themeName = localizationService.GetText(text);
			view.SetStarNum(starsOfTheme, themeByLevel, themeName);
		}

		/// <summary>
		/// Sums stars from the start of the theme given by getThemeByLevel up to, but not
		/// including, the start level of the next theme in the list. The last theme has no
		/// successor, so it sums to the end of the recorded stars. For example, with themes
		/// starting at 0, 20 and 40, a map at level 25 sums levelStars[20] through levelStars[39].
		/// </summary>
		private int GetStarsOfTheme(int mapStartLevel)
		{
			IThemeLevel themeByLevel = themeList.getThemeByLevel(mapStartLevel);
			int themeLevelIndex = themeList.themeLevels.IndexOf(themeByLevel) + 1;
			if (themeLevelIndex >= themeList.themeLevels.Count)
			{
				return GetStarsOfLevelRange(themeByLevel.start_level, int.MaxValue);
			}
			IThemeLevel themeLevel = themeList.themeLevels[themeLevelIndex];
			return GetStarsOfLevelRange(themeByLevel.start_level, themeLevel.start_level);
		}

		/// <summary>
		/// Returns 0 if start is past the levels the user has star records for; otherwise the loop
		/// stops at whichever comes first, end or the list length.
		/// </summary>
		private int GetStarsOfLevelRange(int start, int end)
		{
			List<int> levelStars = user.levelStars;
			if (start >= levelStars.Count)
			{
				return 0;
			}
			int num = 0;
			for (int i = start; i < levelStars.Count && i < end; i++)
			{
				num += levelStars[i];
			}
			return num;
		}

		private void ShowInbox()
		{
			audioService.Play(AudioId.NeutralButton, true);
			// Inbox and shop events are sent without the _screenId prefix, unlike the other screen
			// events here.
			managedViewEvent.Dispatch("!ShowInbox");
		}

		private void ShowBoostShop()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch("!ShowItemShop");
		}

		private void ShowInboxButton()
		{
			int availableRequestCount = facebook.requestService.availableRequestCount;
		}

		private void OnAvatar()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch(_screenId + "!ShowAvatar");
		}

		private void OnGacha()
		{
			// If the unlock level is above the user's max level, the shared confirm context is
			// filled (text with the unlock level, state 8, an empty callback) before the popup
			// event is dispatched, so the popup reads these values. Otherwise the gacha screen
			// opens.
			int unlockLevel = unlockConfig.GetUnlockLevel(UnlockEntryType.GachaEntry);
			if (unlockLevel > user.maxLevelIndex)
			{
				commonConfirmContext.descLabel = localizationService.GetText("unlock_popup_tips_gacha", unlockLevel);
				commonConfirmContext.state = 8;
				commonConfirmContext.callback = () => { };
				managedViewEvent.Dispatch("!ShowCommonView");
			}
			else
			{
				managedViewEvent.Dispatch(_screenId + "!ShowGacha");
			}
		}

		private void OnPuzzle()
		{
			// Uses the same lock check and confirm-popup path as OnGacha, with the puzzle entry
			// and text.
			int unlockLevel = unlockConfig.GetUnlockLevel(UnlockEntryType.PuzzleEntry);
			if (unlockLevel > user.maxLevelIndex)
			{
				commonConfirmContext.descLabel = localizationService.GetText("unlock_popup_tips_puzzle", unlockLevel);
				commonConfirmContext.state = 8;
				commonConfirmContext.callback = () => { };
				managedViewEvent.Dispatch("!ShowCommonView");
			}
			else
			{
				managedViewEvent.Dispatch(_screenId + "!ShowPuzzle");
			}
		}

		private void OnFriend()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch(_screenId + "!ShowRank");
		}

		private void OnSetting()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch(_screenId + "!ShowSettings");
		}

		private void OnMission()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch(_screenId + "!ShowMission");
		}

		private void OnGetNewAvatar(int newAvatarID)
		{
			// Only positive IDs turn the tip on; this handler never turns it off.
			if (newAvatarID > 0)
			{
				view.SetAvatarTip(true);
			}
		}

		private void ShowNewTip()
		{
		}

		private void RefreshAvatar()
		{
			// The icon name is the ID of the character currently set as the fight avatar, which
			// SetAvatar loads from the AvatarShadow resources.
			ICharacterInfo characterByID = avatarList.GetCharacterByID(user.avatarData.currentFightAvatarID);
			view.SetAvatar(characterByID.id.ToString());
			// A pending new-avatar ID in the UI state brings the tip back after a full refresh;
			// the view clears the tip when the avatar button is pressed.
			int getNewAvatarID = uiState.avatarState.getNewAvatarID;
			if (getNewAvatarID > 0)
			{
				view.SetAvatarTip(true);
			}
		}

		private void OnUpdateAvatarProfile(int avatarID)
		{
			ICharacterInfo characterByID = avatarList.GetCharacterByID(user.avatarData.currentFightAvatarID);
			view.SetAvatar(characterByID.id.ToString());
		}
	}
}
