/*
 * Drives the screen shown before a level starts: it fills the view with level title, energy cost,
 * stars, objectives, target score, boost items and the recommended avatar, then starts the level
 * when the player presses play. RefreshView does the setup each time the screen is shown, reading
 * the current level from levelList and its custom settings from customLevelDic. StartGame checks
 * energy and then either begins at once or first waits for a lucky bonus roll to arrive through
 * the diceResult signal. BeginLevel records the chosen boosts in passiveSkillData, charges any
 * pending coin or currency spend and asks for the game to load after a short delay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Alsanor.NumberUtils;
using Alsanor;
using Alsanor.Hex4;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Handlers attached in WireUp must be detached in TearDown; the two lists mirror each other.
	/// </summary>
	public class PreStartMediator : ManagedMediator<IPreStartView>
	{
		private const string UI_EVENT_START_GAME = "!Start";
		/// <summary>
		/// Buff id the view reports when the paid lucky bonus is selected; it is kept out of the
		/// passive skill list and out of boost purchase tracking.
		/// </summary>
		private const int DICE_BUFF_ID = 10999;
		private Action _onGameLoaded;
		/// <summary>
		/// True only between StartLuckBonus and the matching dice result; OnStartDiceResult ignores
		/// results while it is false, and RefreshView and OnHide clear it.
		/// </summary>
		private bool waitForBonus;
		/// <summary>
		/// Item won by the last lucky bonus roll, or null when the level started without one.
		/// </summary>
		private Custem_Level_Item luckBonus;
		private ICustomLevel custom_level;
		/// <summary>
		/// Boost slots offered for this level, taken from the custom level's retry list when
		/// replaying and from its normal list otherwise; its items are modified in place by
		/// RefeshBuffItems.
		/// </summary>
		private List<Custem_Level_Item> prepareItem;
		private string avatarName;
		/// <summary>
		/// Avatar id from GetBestChar, used as the recommendation for the switch button and the
		/// avatar screen.
		/// </summary>
		private int best_char;

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILevelList levelList { get; set; }

		[Inject]
		public GameLoadedSignal gameLoaded { get; set; }

		[Inject]
		public LevelToObjectivesSignal levelToObjectives { get; set; }

		[Inject]
		public IBuyEnergyEnvironment buyEnergyEnvironment { get; set; }

		[Inject]
		public IBuyLivesEnvironment buyLivesEnvironment { get; set; }

		[Inject]
		public IBuyCoinEnvironment buyCoinEnvironment { get; set; }

		[Inject]
		public IFacebookService facebook { get; set; }

		[Inject]
		public IImageCachingService imageCachingService { get; set; }

		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IGame game { get; set; }

		[Inject]
		public IEnergy energy { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public IThemeLevelList themeList { get; set; }

		[Inject]
		public ISkillDic skillDic { get; set; }

		[Inject]
		public IAvatarItemDic itemDic { get; set; }

		[Inject]
		public ICustomLevelDic customLevelDic { get; set; }

		[Inject]
		public IPassiveSkillDataPerRound passiveSkillData { get; set; }

		[Inject]
		public IBuffDic buffDic { get; set; }

		[Inject]
		public LuckyBonusResultSignal diceResult { get; set; }

		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }

		[Inject]
		public UpdateAppUISignal updateAppUI { get; set; }

		[Inject]
		public CommonSignal commonSignal { get; set; }

		[Inject]
		public ILocalizationService localizationService { get; set; }

		[Inject]
		public ICharacterInfoList characterInfoList { get; set; }

		[Inject]
		public ICommonArgs commonArgs { get; set; }

		[Inject]
		public Pitaya.Services.IPitayaService pitaya { get; set; }

		[Inject]
		public IAvatarAnimationList avatarAnimations { get; set; }
		[Inject]
		public IAvatarItemDic avatarItemDic { get; set; }

		[Inject]
		public IMiniCharDic miniChars { get; set; }

		[Inject]
		public GetLuckyBonusSignal getLuckyBonus { get; set; }

		[Inject]
		public IBuyCurrencyEnvironment buyCurrencyEnvironment { get; set; }

		[Inject]
		public CommonTutorialSignal commonTutorialSignal { get; set; }

		[Inject]
		public PlayUIAnimationSignal playUIAnimationSignal { get; set; }

		[Inject]
		public UpdateAvatarProfileSignal updateAvatarProfileSignal { get; set; }

		[Inject]
		public IDiceBuffDic diceBuffDic { get; set; }

		[Inject]
		public TrackBoostSignalCrossContex trackBoostSignal { get; set; }

		[Inject]
		public TrackFunnelSignal trackFunnel {get;set;}

		[Inject]
		public IUIState uiState {get;set;}

		[Inject]
		public UpdateFightAvatarSignal updateFightAvatarSignal { get; set; }

		[Inject]
		public ISocialIdentityService socialIdentityService { get; set; }

		[Inject]
		public IAchievementsService achivementService { get; set; }

		protected override void WireUp()
		{
			view.onStart += StartGame;
			view.onCancel += Cancel;
			view.onAvatar += OpenAvatar;
			view.onDice += OnDice;
			view.onBuyCurrency += OnBuyCurrency;
			view.onBuyCoin += OnBuyCoin;
			view.onUpdateUI += OnUpdateUI;
			view.onSwitchAvatar += OnSwitcAvatar;
			facebook.requestService.onRequestsUpdate += UpdatePrefillHelpers;
			diceResult.AddListener(OnStartDiceResult);
			gameLoaded.AddListener(OnGameLoaded);
			updateAppUI.AddListener(SyncCoinCurrency);
			updateFightAvatarSignal.AddListener (OnUpdateFightAvatar);
		}

		protected override void TearDown()
		{
			view.onStart -= StartGame;
			view.onCancel -= Cancel;
			view.onAvatar -= OpenAvatar;
			view.onDice -= OnDice;
			view.onBuyCurrency -= OnBuyCurrency;
			view.onBuyCoin -= OnBuyCoin;
			view.onUpdateUI -= OnUpdateUI;
			view.onSwitchAvatar -= OnSwitcAvatar;
			facebook.requestService.onRequestsUpdate -= UpdatePrefillHelpers;
			gameLoaded.RemoveListener(OnGameLoaded);
			diceResult.RemoveListener(OnStartDiceResult);
			updateAppUI.RemoveListener(SyncCoinCurrency);
			updateFightAvatarSignal.RemoveListener (OnUpdateFightAvatar);
		}

		/// <summary>
		/// Rebuilds the whole screen for levelList.currentLevelIndex, resets per-round state such
		/// as the pending bonus and extraBoostBought, and unlocks level achievements.
		/// </summary>
		public override void RefreshView()
		{
			if (LoadingHandler.CurrentInstance != null) {
				view.HideWhenLoading ();
			} else {
				view.ShowAfterLoading ();
				audioService.Play(AudioId.MenuAppearance, true);
			}

			_onGameLoaded = null;
			waitForBonus = false;

			view.titleText = localizationService.GetText("ui_defeat_title", levelList.currentLevelIndex + 1);
			view.buttonText = localizationService.GetText("button_play");
			view.energyButtonText = localizationService.GetText("button_play");
			// Energy is overwritten from the custom level here, before energyAmountText and
			// energyAmount are computed from it.
			InitCustomLevel();
			// GetRequiredEnergy already sees the energy written by InitCustomLevel.
			view.energyAmountText = localizationService.GetText("ui_energy_prefix", GetRequiredEnergy());
			view.energyAmount = GetRequiredEnergy();

			var level = levelList.level;

			int stars = user.GetStars(levelList.currentLevelIndex);

			view.SetStars(stars);
			view.SetUseEnergy(settings.useEnergySystem);

			InitObjectiveList();
			UpdateTargetScore();

			custom_level = customLevelDic.GetItemByLevel(levelList.currentLevelIndex);
			// A level below maxLevelIndex has been passed before, so the retry item list is used.
			if (levelList.currentLevelIndex < user.maxLevelIndex)
			{
				prepareItem = custom_level.prepareItemRetry;
			}
			else
			{
				prepareItem = custom_level.prepareItem;
			}

			RefeshBuffItems(custom_level);
			view.currency = user.currency;
			view.castCurrency = 0;
			view.coin = user.coin;
			view.castCoin = 0;

			RefeshRecommend(custom_level);
			// Must follow RefeshRecommend, which sets avatarName used later by OnSwitcAvatar.
			best_char = this.GetBestChar(custom_level.best_char);


			LevelType.TypeID levelType = LevelType.GetLevelType(levelList.currentLevelIndex);
			// On mini levels the fight avatar is forced to the character of the current mini, and
			// the title shows the next mini level number: with two recorded scores it reads level
			// 3.
			if (levelType == LevelType.TypeID.Mini)
			{
				int miniID = user.miniLevelData.currentMiniID;
				if (miniID > 0)
				{
					IMiniChar miniChar = miniChars.getMiniCharByID(miniID);
					ICharacterInfo avatar = characterInfoList.GetCharacterByMiniID (miniID);
					IThemeLevel theme = themeList.getThemeByID(avatar.themeID);
					user.avatarData.currentFightAvatarID = avatar.id;
					this.RefreshAvatar (avatar.id);

					int level_num = user.miniLevelData.GetLevelScoresByID (miniChar.id).Count + 1;
					view.titleText = localizationService.GetText ("minivictory_title", level_num.ToString ());
					theme.themeName = localizationService.GetText(theme.themeName_key);
					view.talkText = localizationService.GetText ("minilevel_limit", theme.themeName, miniChar.minichar_name);
					RefreshLevelProgress ();
				}
			}
			view.Refresh();
			uiState.victoryView.Reset();
			roundStats.extraBoostBought = 0;

		    // Achievements use one-based level numbers, so index 0 unlocks LEVEL_1 and index 23
		    // unlocks LEVEL_24.
		    int level_index = levelList.currentLevelIndex + 1;
		    switch (level_index)
		    {
                case 1: achivementService.Unlock("ACHIEVEMENT_ID_LEVEL_1");break;
                case 2: achivementService.Unlock("ACHIEVEMENT_ID_LEVEL_2");break;
                case 4: achivementService.Unlock("ACHIEVEMENT_ID_LEVEL_4");break;
                case 13: achivementService.Unlock("ACHIEVEMENT_ID_LEVEL_13");break;
                case 16: achivementService.Unlock("ACHIEVEMENT_ID_LEVEL_16");break;
                case 24: achivementService.Unlock("ACHIEVEMENT_ID_LEVEL_24");break;
            }
		}

		/// <summary>
		/// Cancelled spend is cleared before SyncCoinCurrency so the shown totals fall back to the
		/// user's real coin and currency.
		/// </summary>
		protected override void OnHide()
		{
			view.castCurrency = 0;
			view.castCoin = 0;
			waitForBonus = false;
			SyncCoinCurrency();
			_onGameLoaded = null;
			_managedView.TriggerAnimation("Hide",false,null);
			worldMapDragSignal.Dispatch();
			// The view's GameObject is switched off 0.5 seconds later on the main thread, after
			// the Hide animation was triggered.
			Loom.QueueOnMainThread(() => {
				WireableView managedView = (WireableView)_managedView.currentView;
				managedView.gameObject.SetActive(false);
			},0.5f);
		}

		private void RefreshLevelProgress()
		{
			List<int> progressState = GetLevelScoreState (user.miniLevelData.GetLevelScoresByID (user.miniLevelData.currentMiniID));
			view.SetMiniLevelsProgress (progressState);
		}

		/// <summary>
		/// Maps recorded mini level scores to three slot states: 1 for played, 0 for the next one,
		/// -1 for later ones. With one score the result is [1, 0, -1]; with none it is [0, -1, -1];
		/// with three or more it is [1, 1, 1].
		/// </summary>
		private List<int> GetLevelScoreState(List<int> miniLevelScore)
		{
			List<int> states = new List<int> ();
			for (int i = 0; i < 3; i++) {
				int state = -1;
				if (i < miniLevelScore.Count) {
					state = 1;
				} else if (i == miniLevelScore.Count) {
					state = 0;
				} else {
					state = -1;
				}
				states.Add (state);
			}
			return states;
		}

		/// <summary>
		/// Makes the recommended avatar the fight avatar and shows the recommended speech text for
		/// it.
		/// </summary>
		public void OnSwitcAvatar()
		{
			if (custom_level == null)
				return;

			user.avatarData.currentFightAvatarID = best_char;
			view.talkText = string.Format (localizationService.GetText ("start_talk_recom"), avatarName);
			RefreshAvatar (user.avatarData.currentFightAvatarID);
		}

		/// <summary>
		/// Among the user's avatars of the given type, picks the one with the most items (plus one
		/// if a mini applies). Because of &lt;=, a tie goes to the later avatar in the list; an
		/// empty list returns char_id unchanged.
		/// </summary>
		private int GetBestChar(int char_id)
		{
			List<int> allAvatars = user.avatarData.GetAvatarIDOfType(char_id);
			int useItemNum = 0;
			int bestAvatarID = char_id;
			foreach (int avatarID in allAvatars)
			{
				List<int> itemIDOfAvatar = user.avatarData.GetItemIDOfAvatar(avatarID);
				ICharacterInfo character = characterInfoList.GetCharacterByID(char_id);
				// This adds to the list returned by GetItemIDOfAvatar, using the mini of the
				// type's character and not of avatarID.
				AddMiniToItems(character,itemIDOfAvatar);

				if (useItemNum <= itemIDOfAvatar.Count)
				{
					bestAvatarID = avatarID;
					useItemNum = itemIDOfAvatar.Count;
				}
			}
			return bestAvatarID;
		}

		private void AddMiniToItems(ICharacterInfo avatar, List<int> items)
		{
			int miniByAvatar = user.miniLevelData.GetMiniIDByAvatar(avatar);
			if (miniByAvatar > 0){
				items.Add (miniByAvatar);
			}
		}

		/// <summary>
		/// Shows an avatar with its owned items, mini and idle animation. When the user has no item
		/// list for avatarID, the fight avatar is reset to that avatar's type id and the type's
		/// character and items are shown instead.
		/// </summary>
		private void RefreshAvatar(int avatarID)
		{
			ICharacterInfo avatar = characterInfoList.GetCharacterByID(avatarID);
			List<int> avatarGotItemIDByAvatarId = user.avatarData.GetItemIDOfAvatar(avatarID);
			if(avatarGotItemIDByAvatarId == null){
				int type = user.avatarData.GetAvatarType(avatarID);
				user.avatarData.currentFightAvatarID = type;
				avatar = characterInfoList.GetCharacterByID(type);
				avatarGotItemIDByAvatarId = user.avatarData.GetItemIDOfAvatar(type);
			}
			List<IAvatarItem> gotItems = avatarItemDic.GetAvatarGotItems(avatarGotItemIDByAvatarId);
			int miniByAvatar = user.miniLevelData.GetMiniIDByAvatar(avatar);
			IAvatarAnimation animation = avatarAnimations.GetAnimationOfType(avatarID,avatarGotItemIDByAvatarId,miniByAvatar, "idle");

			view.RefreshShowAvatar(avatar, gotItems, miniByAvatar, animation);
			// Listeners receive the fight avatar id, which may differ from avatarID after the
			// fallback above.
			updateAvatarProfileSignal.Dispatch (user.avatarData.currentFightAvatarID);
		}


		/// <summary>
		/// Sets up the recommendation bubble and avatar button from the level's best_char.
		/// </summary>
		private void RefeshRecommend(ICustomLevel custom_level)
		{
			if (custom_level == null)
				return;

			view.avatarSprite = custom_level.best_char + "_tip";

			// Rounds the fight avatar down to its thousand, e.g. 4023 becomes 4000, so it can be
			// compared with best_char.
			int currentAvatarID = (user.avatarData.currentFightAvatarID / 1000) * 1000;

			ICharacterInfo character = characterInfoList.GetCharacterByID(custom_level.best_char);

			view.avatarID = custom_level.best_char;
			if (custom_level.best_char <= 0) {
				view.avatarID = 0;
			}
			this.RefreshAvatar (user.avatarData.currentFightAvatarID);

			avatarName = "";
			if (character != null)
				avatarName = character.avatar_name;

			if (currentAvatarID == custom_level.best_char)
			{
				view.talkText = string.Format (localizationService.GetText ("start_talk_recom"), avatarName);
			} else {
				view.talkText = string.Format (localizationService.GetText ("start_talk_unrecom"), avatarName);
			}
			view.switchBtText = string.Format (localizationService.GetText ("start_swithbutton"), avatarName);

			// No best_char means no recommendation: a tutorial text keyed by the level number
			// replaces the talk text and the avatar button is hidden.
			if (custom_level.best_char <= 0) {
				view.talkText = localizationService.GetText ("tutorial_start_" + (custom_level.level + 1));
				view.SetAvatatBtn(false);
			}
			else {
				view.SetAvatatBtn(true);
			}
			// Tutorial:
			if (levelList.currentLevelIndex == 11 && currentAvatarID != 4000)
			{
				commonTutorialSignal.Dispatch ("avatar_tutorial");
			}
		}

		/// <summary>
		/// Fills each prepared item with icon, description and the count the user owns in the
		/// backpack; items with id 0 or less keep their current values apart from being passed to
		/// the view.
		/// </summary>
		private void RefeshBuffItems(ICustomLevel custom_level)
		{
			List<Custem_Level_Item> results = null;
			if (custom_level != null)
			{

				results = this.prepareItem;
				for (int i = 0; i < results.Count; i ++){
					Custem_Level_Item item = results[i];
					int num = user.bagpack.GetBuffNumByID(item.item_id);

					if (item.item_id > 0) {
						IBuff skill = buffDic.getBuffById(item.item_id);
						item.item_icon = skill.icon;
						item.num = num;
						item.item_desc = skill.buff_desc;
					}

				}
			}
			// Tutorial:
			if (results.Count < 3 && results.Count > 0) {
				commonTutorialSignal.Dispatch ("buy_item_tutorial");
			}
			else if (results.Count == 3 && levelList.currentLevelIndex < 30) {
				commonTutorialSignal.Dispatch ("luckybonus_tutorial");
			}


			view.itemdesc = localizationService.GetText ("UI_prepare_pickitem");
			view.SetSkillItem(results);
		}

		/// <summary>
		/// On a replayed level with a positive cost, the cost is capped at
		/// settings.replayRequiredEnergy: energy 5 with a cap of 2 gives 2. A cost of 0 stays 0.
		/// </summary>
		private int GetRequiredEnergy()
		{
			int result = levelList.level.energy;
			if( result > 0 && levelList.currentLevelIndex < user.maxLevelIndex )
				result = Mathf.Min(levelList.level.energy, settings.replayRequiredEnergy);
			return result;
		}

		private void SetInitialTab()
		{
			int levelId = levelList.currentLevelIndex;

			bool hasPlayed = user.GetScore(levelId) > 0;
			bool isPrechargeVisible = levelList.currentLevelIndex >= settings.prechargeFeatureIntroductionLevel;

			if (settings.prechargeFeature == PrechargeFeatureStatusId.NotOfferedAnywhere)
			{
				view.facebookContainer.SetTitleVisbility(true);
			}
			else
			{
				view.facebookContainer.SetTitleVisbility(!isPrechargeVisible);
			}
			UpdatePrefillHelpers();
		}

		/// <summary>
		/// Counts friends who can precharge the companion for this level, adds one in the
		/// prefilled-with-a-friend mode and caps the total at 5. The charge is helpers ×
		/// levelPrecharge × companionRequiredCharge, truncated to int; for example 4 helpers, 0.1
		/// and 50 give 20.
		/// </summary>
		private void UpdatePrefillHelpers()
		{
			int helpers = facebook.companionPrechargeService.GetHelperForLevel(levelList.currentLevelIndex).Count;

			if (settings.prechargeFeature == PrechargeFeatureStatusId.PrefilledWithAFriend)
				helpers++;

			helpers = Mathf.Min (helpers, 5);

			float companionPreCharge = helpers*settings.levelPrecharge*levelList.level.companionRequiredCharge;

			roundStats.companionPrechargeHelpersAmount = helpers;
			roundStats.companionPrecharge = (int)companionPreCharge;
		}

		/// <summary>
		/// Chooses the lowest friend score that is still above the user's own score. Without such a
		/// friend it shows the threshold of the next star, indexed by the stars already earned;
		/// with all stars earned it shows the user's score, or no target if the level was never
		/// scored.
		/// </summary>
		private void UpdateTargetScore()
		{
			int levelIndex = levelList.currentLevelIndex;
			List<FacebookUser> userWithTargetScore = facebook.GetUsersWithScoresForLevel(levelIndex);
			FacebookUser specialUser = null;
			string thousandsSeparator = localizationService.GetText("thousands_separator");
			int specialScore = int.MaxValue;
			ILevel level = levelList.level;

			if(userWithTargetScore.Count > 0)
			{
				int currentUserScore = user.GetScore(levelIndex);
				for (int i = 0; i < userWithTargetScore.Count; i++)
				{
					FacebookUser u = userWithTargetScore[i];
					int friendScore = u.GetScoreForLevel(levelIndex);
					if(friendScore > currentUserScore && friendScore < specialScore)
					{
						specialUser = u;
						specialScore = friendScore;
					}
				}
			}

			if(specialUser != null)
			{
				Sprite image = imageCachingService.GetImage(specialUser.imageId);
				string formattedScore = NumberHelpers.FormatWithThousandsSeparator(specialScore, thousandsSeparator);
				string formattedText = localizationService.GetText("ui_friend_score_target", formattedScore, specialUser.name);

				view.SetFriendTargetScore(image, formattedText);
			}
			else
			{
				int stars = user.GetStars(levelList.currentLevelIndex);

				if(stars >= 0 && stars < level.starThresholds.Count)
				{
					int threshold = level.starThresholds[stars];
					string formattedScore = localizationService.GetText("ui_star_target") + ": " + NumberHelpers.FormatWithThousandsSeparator(threshold, thousandsSeparator);

					view.SetStarTarget(stars, formattedScore);
				}
				else
				{
					int currentUserScore = user.GetScore(levelIndex);
					if(currentUserScore > 0)
					{
						string formattedText = localizationService.GetText("ui_score_target",
						                                   NumberHelpers.FormatWithThousandsSeparator(user.GetScore(levelIndex), thousandsSeparator));
						view.SetFriendTargetScore(null, formattedText);
					}
					else
					{
						view.SetNoTarget();
					}
				}
			}
		}

		private void OnGameLoaded()
		{
			if(_onGameLoaded != null)
				_onGameLoaded();
		}

		/// <summary>
		/// The objectives signal fills the list and the description text passed to it.
		/// </summary>
		private void InitObjectiveList()
		{
			List<ObjectiveProgress> objectives = new List<ObjectiveProgress>();
			ReturnValue<string> text = new ReturnValue<string>();
			levelToObjectives.Dispatch(levelList.level, objectives, text);
			view.progress = objectives;
			view.objectivesDescriptionText = text.value;
		}

		/// <summary>
		/// Saves the user before the energy check that can lead to the level starting.
		/// </summary>
		private void StartGame()
		{
			UnityLogHandler.Log ("BeginLevel");
			audioService.Play(AudioId.NeutralButton,true);
			saveUser.Dispatch(true);

			StartGameEnergySystem();

			int level = levelList.currentLevelIndex;
			if (level == 12 || level == 17)
			{
				// Level index 12 gives funnel id 1299 with "level 13 button pushed".
				int id = level * 100 + 99;
				string description = "level " + (level + 1) + " button pushed";
				trackFunnel.Dispatch(id, description);
			}
		}

		/// <summary>
		/// Rebuilds passive skill data for the round from the view's selected buffs; each selected
		/// buff not listed in settings.excludePreBuffID, and a gold lucky bonus, adds one to
		/// extraBoostBought.
		/// </summary>
		private void initPassiveSkillData()
		{
			passiveSkillData.Clear();
			List<int> trackingBoostID = new List<int>();

			List<int> selectedIDs = this.view.getSelectedBuff();
			for (int i = 0; i < selectedIDs.Count; i++)
			{
				if (selectedIDs [i] != DICE_BUFF_ID) {
					trackingBoostID.Add (selectedIDs [i]);
					passiveSkillData.passiveSkillID.Add (selectedIDs [i]);
					if (!settings.excludePreBuffID.Contains (selectedIDs [i])) {
						roundStats.extraBoostBought += 1;
					}
				}
			}

			if (this.luckBonus != null)
			{
				passiveSkillData.passiveSkillID.Add(this.luckBonus.item_id);
				if (passiveSkillData.isGoldBonus) {
					roundStats.extraBoostBought += 1;
				}
			}

			passiveSkillData.bonusItem = this.luckBonus;
			AddBoostTracking (trackingBoostID);
		}

		/// <summary>
		/// Sends one "buy" event per selected boost that matches a prepared item; costtype 1 is
		/// reported as diamonds and anything else as coins.
		/// </summary>
		private void AddBoostTracking(List<int> trackingBoostID)
		{
			for (int i = 0; i < trackingBoostID.Count; i++)
			{
				int boostID = trackingBoostID [i];

				for (int j = 0; j < prepareItem.Count; j++)
				{
					Custem_Level_Item custemItem = prepareItem [j];
					if (boostID == custemItem.item_id)
					{
						IBuff skill = buffDic.getBuffById(boostID);
						TrackBoosts.TrackBoostData data = new TrackBoosts.TrackBoostData ();
						data.action_made = "buy";
						data.boost_name = skill != null ? skill.tracking_name : string.Empty;
						data.price = custemItem.item_cost;
						data.currency_type = custemItem.costtype == 1 ? "diamonds" : "coins";

						trackBoostSignal.Dispatch (data);
					}
				}
			}

			if (luckBonus !=null)
			{
				bool is_selected = view.getSelectedBuff ().Contains (DICE_BUFF_ID);
				// The third prepared slot holds the lucky bonus price; this branch runs only after
				// a lucky bonus, which requires at least three slots.
				Custem_Level_Item diceCustem = prepareItem [2];
				TrackBoosts.TrackBoostData data = new TrackBoosts.TrackBoostData ();
				data.action_made = is_selected ? "buy": "use";
				data.boost_name = luckBonus.tracking_name;
				data.price = is_selected ? diceCustem.item_cost : 0;
				data.currency_type = is_selected ? "diamonds" : "free";
				TrackBoosts.TrackBoostData diceTrackData = data;
				trackBoostSignal.Dispatch (diceTrackData);
			}
		}

		/// <summary>
		/// Wraps a buff as a single item for the dice result; ids of 0 or less give null.
		/// </summary>
		private Custem_Level_Item GetDiceItem(int item_id)
		{
			if (item_id <= 0) {
				return null;
			}

			Custem_Level_Item custem = new Custem_Level_Item ();
			IBuff skill = buffDic.getBuffById(item_id);
			custem.item_id = skill.id;
			custem.item_desc = skill.buff_desc;
			custem.num = 1;
			custem.item_name = skill.buff_name;
			custem.item_icon = skill.icon;

			return custem;
		}

		/// <summary>
		/// With enough energy and fewer than three slots the level begins directly; with three or
		/// more a lucky bonus roll runs first and BeginLevel follows from OnStartDiceResult.
		/// Without enough energy the energy purchase screen opens.
		/// </summary>
		private void StartGameEnergySystem()
		{
			int requiredEnergy = GetRequiredEnergy();

			if(user.energy >= requiredEnergy)
			{
				if(prepareItem.Count < 3)
				{
					luckBonus = null;
					passiveSkillData.isGoldBonus = false;
					BeginLevel();
				}
				else
				{
					StartLuckBonus();
				}
			}
			else
			{
				buyEnergyEnvironment.completeHandler = null;
				managedViewEvent.Dispatch("!GetEnergy");
			}
		}

		private void StartLuckBonus()
		{
			this.waitForBonus = true;
			bool fromDiceBuff = this.view.getSelectedBuff().Contains(DICE_BUFF_ID);
			this.getLuckyBonus.Dispatch(fromDiceBuff);
			passiveSkillData.isGoldBonus = fromDiceBuff;
			Custem_Level_Item diceItem = prepareItem [2];
			// A price of 0 on the lucky bonus slot marks the free first roll.
			passiveSkillData.firstLuckyBonus = diceItem.item_cost == 0;
		}

		/// <summary>
		/// After 2.3 seconds on the main thread it stores the chosen boosts, sends any pending coin
		/// or currency spend with its trade source, and asks for the game to load.
		/// </summary>
		private void BeginLevel()
		{
			view.BeginLevel();
			this.playUIAnimationSignal.Dispatch(UIAnimationID.APP_FLY_HEART);
			Loom.QueueOnMainThread(() =>
			{
				this.initPassiveSkillData();

				if (view.castCoin != 0 || view.castCurrency != 0)
				{
					pitaya.syncEcnomicLaw(user.ConsumeCoinAndCurrency (view.castCoin, view.castCurrency), GetTradeSource(), null);
				}
				else if (Language.IsJapanese)
				{
					// For japaness players, we ping the server every pre level
					pitaya.pingServer(null, true);
				}
				managedViewEvent.Dispatch("!LoadingGame");
			}, 2.3f);
		}
		
		/// <summary>
		/// Builds a label such as "PreLv4:101,10999" from the level index and every selected buff
		/// id, the dice buff included.
		/// </summary>
		private string GetTradeSource()
		{
			List<int> trackingBoostID = this.view.getSelectedBuff();
			System.Text.StringBuilder emit = new System.Text.StringBuilder("PreLv");
			emit.Append(this.levelList.currentLevelIndex);
			emit.Append(":");
			for (int i = 0; i < trackingBoostID.Count; i++)
			{
				if (i > 0) {
					emit.Append(",");
				}
				emit.Append(trackingBoostID[i].ToString());
			}
			return emit.ToString();
		}
		
		private void StartGameLifeSystem()
		{
			if(user.lives > 0)
			{
				managedViewEvent.Dispatch(UI_EVENT_START_GAME);
			}
			else
			{
				buyLivesEnvironment.completeHandler = () =>
				{
					managedViewEvent.Dispatch(UI_EVENT_START_GAME);
				};
				managedViewEvent.Dispatch("!AddLives");
			}
		}

		private void Cancel()
		{
			audioService.Play(AudioId.NeutralButton,true);
			commonSignal.Dispatch ("ResetLevelBt", true);
			LevelType.TypeID typeID = LevelType.GetLevelType(levelList.currentLevelIndex);
			if (typeID == LevelType.TypeID.Mini) {
				managedViewEvent.Dispatch(_screenId + "!MiniCancel"); 
			}
			else {
				managedViewEvent.Dispatch(_screenId +"!Close");
			}
		}

		private void OpenAvatar()
		{
			this.uiState.avatarState.recommandAvatarID = best_char;
			this.uiState.avatarState.isCancel = false;
			managedViewEvent.Dispatch(_screenId + "!ShowAvatar");
		}

		/// <summary>
		/// Takes the rolled item only while a roll is pending, so a single result begins the level
		/// once.
		/// </summary>
		private void OnStartDiceResult(Custem_Level_Item result)
		{
			if (waitForBonus){
				waitForBonus = false;
				luckBonus = result;
				BeginLevel();
			}
		}

		private void OnDice(int item_id)
		{
			// The dice screen reads the chosen item id from commonArgs under "LastDiceItem".
			commonArgs.AddArg("LastDiceItem", item_id);

			managedViewEvent.Dispatch(_screenId + "!ShowDice");
		}

		/// <summary>
		/// Both purchase prompts share commonConfirmContext; each overwrites its text, icon and
		/// callback before showing the confirm view.
		/// </summary>
		private void OnBuyCurrency()
		{
			TrackPayment.currentReason = "lucky_bonus";
			commonConfirmContext.descLabel = localizationService.GetText ("code_noenough_dia");
			commonConfirmContext.icon = "hud_d_icon";
			commonConfirmContext.num = 0;
			commonConfirmContext.state = 2;
			commonConfirmContext.callback = delegate () {
				buyCurrencyEnvironment.completeHandler = delegate(bool obj) {
					
				};
				managedViewEvent.Dispatch("!AddCurrency");
			};
			managedViewEvent.Dispatch("!ShowCommonView");
		}

		private void OnBuyCoin()
		{
			TrackPayment.currentReason = "out_of_coins";
			commonConfirmContext.descLabel = localizationService.GetText ("code_noenough_coin");
			commonConfirmContext.icon = "hud_c_icon";
			commonConfirmContext.num = 0;
			commonConfirmContext.state = 2;
			commonConfirmContext.callback = delegate () {
				buyCoinEnvironment.completeHandler = null;
				managedViewEvent.Dispatch("!AddCoin");
			};
			managedViewEvent.Dispatch("!ShowCommonView");
		}

		private void OnUpdateUI()
		{
			SyncCoinCurrency ();
		}
		
		/// <summary>
		/// Shown totals are the real balance plus the amounts the view holds in castCurrency and
		/// castCoin.
		/// </summary>
		private void SyncCoinCurrency()
		{
			user.showCurrency = user.currency + view.castCurrency;
			user.showCoin = user.coin + view.castCoin;

			view.currency = user.showCurrency;
			view.coin = user.showCoin;
		}

		/// <summary>
		/// Writes the custom level's energy onto the shared level object; levels without a custom
		/// entry keep their own energy.
		/// </summary>
		private void InitCustomLevel()
		{
			ICustomLevel customLevel = customLevelDic.GetItemByLevel (levelList.currentLevelIndex);
			ILevel level = levelList.level;
			if (customLevel != null) {
				level.energy = customLevel.energy;
			}
		}

		private void OnUpdateFightAvatar(int fightAvatarID)
		{
			this.RefreshAvatar (fightAvatarID);
		}
	}
}
