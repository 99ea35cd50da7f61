/*
 * Drives the pre-level screen: it fills the view with the level title, energy cost, objectives,
 * score target, prepare items and recommended avatar, then turns the start button into a level
 * launch. RefreshView builds the shared state (custom_level, prepareItem, best_char, avatarName)
 * that the button handlers read later, so it must run before any of them. Starting checks energy,
 * then either begins the level at once or, when three prepare items exist, asks for a lucky bonus
 * roll and waits for the dice result signal before beginning. Mini levels get their own title,
 * talk text, progress row and cancel route.
 */
using System;
using UnityEngine;
using Alsanor.Hex4;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.NumberUtils;
using Alsanor.Hex4.Services;
using Alsanor.Utils;

namespace Alsanor.Hex4 {
	public class MiniPreStartMediator : ManagedMediator<IMiniPreStartView> 
	{
		/// <summary>
		/// Screen event raised by StartGameLifeSystem, either directly or from the lives purchase
		/// complete handler.
		/// </summary>
		const string UI_EVENT_START_GAME = "!Start";
		/// <summary>
		/// Selected-buff id that marks a bought dice roll; it is kept out of the passive skill list
		/// and its tracking, and its presence makes the lucky bonus a paid one.
		/// </summary>
		const int DICE_BUFF_ID = 10999;
		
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
		public IBuyCoinEnvironment buyCoinEnvironment {get; set;}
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
		public IEnergy energy	{ get; set; }
		
		[Inject]
		public SaveUserSignal saveUser {get;set;}
		
		[Inject]
		public IThemeLevelList themeList{get;set;}
		
		[Inject]
		public ISkillDic skillDic {get;set;}
		
		[Inject]
		public IAvatarItemDic itemDic{get;set;}
		
		[Inject]
		public ICustomLevelDic customLevelDic { get; set; }
		
		[Inject]
		public IPassiveSkillDataPerRound passiveSkillData { get; set; }
		
		[Inject]
		public IBuffDic buffDic{get;set;}
		
		[Inject]
		public LuckyBonusResultSignal diceResult { get; set; }
		
		[Inject]
		public ICommonConfirm commonConfirmContext{ get; set; }
		
		[Inject]
		public UpdateAppUISignal updateAppUI{ get; set; }
		
		[Inject]
		public CommonSignal commonSignal{ get; set; }
		
		[Inject]
		public ILocalizationService localizationService { get; set; }
		
		[Inject]
		public ICharacterInfoList characterInfoList { get; set; }
		
		[Inject]
		public ICommonArgs commonArgs{ get; set; }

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
		public IBuyCurrencyEnvironment buyCurrencyEnvironment {get; set;}
		
		[Inject]
		public CommonTutorialSignal commonTutorialSignal{get;set;}
		
		[Inject]
		public PlayUIAnimationSignal playUIAnimationSignal { get; set; }
		
		[Inject]
		public UpdateAvatarProfileSignal updateAvatarProfileSignal { get; set; }


		[Inject]
		public IDiceBuffDic diceBuffDic { get; set; }		

		[Inject]
		public TrackBoostSignalCrossContex trackBoostSignal { get; set; }
		
		[Inject]
		public TrackFunnelSignal trackFunnel { get; set; }
		
		[Inject]
		public IUIState uiState { get; set; }
		
		[Inject]
		public UpdateFightAvatarSignal updateFightAvatarSignal{get;set;}

		[Inject]
		public ISocialIdentityService socialIdentityService{ get; set; }

		/// <summary>
		/// Every handler added here has a matching removal in TearDown; a subscription added here
		/// without one would keep calling into this mediator after its view is gone.
		/// </summary>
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

			diceResult.AddListener (OnStartDiceResult);
			gameLoaded.AddListener(OnGameLoaded);
			updateAppUI.AddListener(SyncCoinCurrency);
			updateFightAvatarSignal.AddListener(OnUpdateFightAvatar);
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
			diceResult.RemoveListener (OnStartDiceResult);
			updateAppUI.RemoveListener(SyncCoinCurrency);
			updateFightAvatarSignal.RemoveListener(OnUpdateFightAvatar);
		}

		/// <summary>
		/// While a loading screen exists the view is only hidden and nothing else is rebuilt, so
		/// the shared fields keep their earlier values.
		/// </summary>
		public override void RefreshView()
		{
			if (LoadingHandler.CurrentInstance != null)
			{
				view.HideWhenLoading();
				return;
			}
			
			
			view.ShowAfterLoading();
			audioService.Play(AudioId.MenuAppearance, true);

			// Clearing waitForBonus makes OnStartDiceResult ignore any dice result that arrives
			// before a new start press.
			_onGameLoaded = null;
			waitForBonus = false;

			view.titleText = localizationService.GetText("ui_defeat_title",levelList.currentLevelIndex+1);
						
			view.buttonText = localizationService.GetText("button_play");


			// Must run before GetRequiredEnergy is read below, because it overwrites the level's
			// energy with the custom level value.
			InitCustomLevel ();
			view.energyButtonText = localizationService.GetText("button_play");
			view.energyAmountText = localizationService.GetText("ui_energy_prefix",GetRequiredEnergy());

			view.energyAmount = GetRequiredEnergy();
			
			ILevel level = levelList.level;
			int stars = user.GetStars(levelList.currentLevelIndex);

			view.SetStars(stars);
			
			view.SetUseEnergy(settings.useEnergySystem);

			InitObjectiveList ();
			
			UpdateTargetScore ();
			custom_level= customLevelDic.GetItemByLevel(levelList.currentLevelIndex);
			// Levels below maxLevelIndex have already been passed, so they use the retry item list
			// instead of the first-play list.
			if(levelList.currentLevelIndex<user.maxLevelIndex)
			{
				prepareItem = custom_level.prepareItemRetry;
			}else
			{
				prepareItem = custom_level.prepareItem;
			}

			// Needs prepareItem assigned just above; it fills each item's icon, owned count and
			// description.
			RefeshBuffItems(custom_level);
			
			view.currency = user.currency;
			// Pending spends start at zero, so the shown balances equal the user's real ones until
			// items are picked.
			view.castCurrency = 0;
			view.coin = user.coin;
			view.castCoin = 0;

			// Runs before best_char is updated on the next line, so it works from
			// custom_level.best_char directly.
			RefeshRecommend(custom_level);
			
			best_char = GetBestChar(custom_level.best_char);

			LevelType.TypeID mType = LevelType.GetLevelType(levelList.currentLevelIndex);

			if(mType == LevelType.TypeID.Mini){

				int miniLevelID = user.miniLevelData.currentMiniID;
				
				if(miniLevelID > 0)
				{

					IMiniChar curMini = miniChars.getMiniCharByID(miniLevelID);
					
					ICharacterInfo curAvatar = characterInfoList.GetCharacterByMiniID(miniLevelID);
					
					IThemeLevel curTheme = themeList.getThemeByID(curAvatar.themeID);
					
					// On a mini level the fight avatar is forced to the character tied to the
					// current mini, overriding the player's choice.
					user.avatarData.currentFightAvatarID = curAvatar.id;
					{

						RefreshAvatar(curAvatar.id);

					}
					
					// The next mini level number is the count of recorded scores plus one, e.g.
					// two scores give a title of 3.
					int curMininLevel = user.miniLevelData.GetLevelScoresByID( curMini.id).Count+1;
					
					view.titleText = localizationService.GetText("minivictory_title",curMininLevel.ToString());
					
					// Writes the localized name back onto the theme object so the talk text below
					// can use it.
					curTheme.themeName = localizationService.GetText(curTheme.themeName_key);
					
					view.talkText = localizationService.GetText("minilevel_limit", curTheme.themeName, curMini.minichar_name);

					RefreshLevelProgress();
				}
			}

			view.Refresh ();
			uiState.victoryView.Reset();
		}

		/// <summary>
		/// Shows the three-slot progress row for the current mini using its recorded scores.
		/// </summary>
		void RefreshLevelProgress()
		{

			List<int> levelScoreState = GetLevelScoreState(user.miniLevelData.GetLevelScoresByID( user.miniLevelData.currentMiniID));
			view.SetMiniLevelsProgress(levelScoreState);

		}


		/// <summary>
		/// Maps the score count to three slot states: 1 for done, 0 for the next one to play, -1
		/// for later; e.g. one score gives [1, 0, -1], and three or more give [1, 1, 1].
		/// </summary>
		List<int> GetLevelScoreState(List<int> miniLevelScore)
		{
			List<int> scoreStateList = new List<int>();

			for(int i = 0;i<3;i++)
			{
				int curScore = -1;
				if(i<miniLevelScore.Count)
				{
					curScore = 1;
				}else if(i == miniLevelScore.Count)
				{
					curScore = 0;
				}else
				{
					curScore = - 1;
				}

				scoreStateList.Add(curScore);

			}

			return scoreStateList;

		}
		
		/// <summary>
		/// Does nothing until RefreshView has loaded a custom level; otherwise it makes best_char
		/// the fight avatar and reuses the avatarName set by RefeshRecommend.
		/// </summary>
		public void OnSwitcAvatar()
		{
			if(custom_level == null)
				return;
			
			user.avatarData.currentFightAvatarID = best_char;
			
			view.talkText = string.Format(localizationService.GetText("start_talk_recom"),avatarName);
			
			
			RefreshAvatar(user.avatarData.currentFightAvatarID);
		}
		
		/// <summary>
		/// Among the user's avatars of the given type, keeps the one with the most items, counting
		/// a mini as one more item when AddMiniToItems finds one. The `&lt;=` test lets a later
		/// avatar win a tie, and char_id itself is returned when the list is empty.
		/// </summary>
		int GetBestChar(int char_id)
		{
			List<int> allAvatars = user.avatarData.GetAvatarIDOfType(char_id);
			
			int useItemNum = 0;
			int  bestAvatarID = char_id;
			foreach (int avatarID in allAvatars) 
			{
				List<int> bestAvatarItems = user.avatarData.GetItemIDOfAvatar(avatarID);
				
				ICharacterInfo curAvatar = characterInfoList.GetCharacterByID(char_id);
				
				AddMiniToItems(curAvatar,bestAvatarItems);
				
				if(useItemNum <= bestAvatarItems.Count)
				{
					bestAvatarID = avatarID;
					useItemNum = bestAvatarItems.Count;
				}
				
			}

			return bestAvatarID;
		}

		

		/// <summary>
		/// Appends the mini id only when the lookup returns a positive id, so an avatar without a
		/// mini adds nothing.
		/// </summary>
		void AddMiniToItems(ICharacterInfo avatar,List<int> items)
		{
			int miniID = user.miniLevelData.GetMiniIDByAvatar(avatar);
			if(miniID > 0)
			{
				items.Add(miniID);
			}
		}
		
		/// <summary>
		/// When the avatar has no item list, it falls back to the avatar's base type, makes that
		/// the current fight avatar and renders it instead. The profile signal sends the fight
		/// avatar id, which may be that fallback.
		/// </summary>
		void RefreshAvatar(int avatarID)
		{
			ICharacterInfo curAvatar = characterInfoList.GetCharacterByID(avatarID);
			
			List<int> usedItems = user.avatarData.GetItemIDOfAvatar(avatarID);
			if(usedItems == null)
			{
				int baseID = user.avatarData.GetAvatarType(avatarID);
				
				user.avatarData.currentFightAvatarID = baseID;
				
				curAvatar = characterInfoList.GetCharacterByID(baseID);
				
				usedItems = user.avatarData.GetItemIDOfAvatar(baseID);
			}
			
			List<IAvatarItem> allItems = avatarItemDic.GetAvatarGotItems(usedItems);
			
			int curMiniID = user.miniLevelData.GetMiniIDByAvatar(curAvatar);
			
			IAvatarAnimation curAnim =  avatarAnimations.GetAnimationOfType(avatarID,usedItems,curMiniID,"idle");
			
			this.view.RefreshShowAvatar(curAvatar,allItems,curMiniID,curAnim);
			
			this.updateAvatarProfileSignal.Dispatch(user.avatarData.currentFightAvatarID);
		}
		
		/// <summary>
		/// Sets the recommendation tip, talk text and switch button from custom_level.best_char and
		/// stores avatarName for OnSwitcAvatar.
		/// </summary>
		void RefeshRecommend(ICustomLevel custom_level)
		{
			if(custom_level == null)
			{
				return;
			}
			
			view.avatarSprite = custom_level.best_char + "_tip";
			
			// Integer division drops the variant part, e.g. 4023 / 1000 * 1000 gives type 4000,
			// which is compared with best_char below.
			int curAvatarType = user.avatarData.currentFightAvatarID / 1000 * 1000;
			
			ICharacterInfo curAvatar = characterInfoList.GetCharacterByID(custom_level.best_char);
			
			
			view.avatarID = custom_level.best_char;
			
			// A non-positive best_char means no recommended avatar; the tutorial text and hidden
			// avatar button further down handle that case.
			if(custom_level.best_char <= 0)
			{
				view.avatarID = 0;
			}
			
			
			RefreshAvatar(user.avatarData.currentFightAvatarID);
			
			avatarName = string.Empty;
			if(curAvatar != null)
			{
				avatarName = curAvatar.avatar_name;
			}
			
			bool recViVisible =  curAvatarType == custom_level.best_char;
			
			if(recViVisible)
			{
				view.talkText = string.Format(localizationService.GetText("start_talk_recom"),avatarName);
			}else
			{
				view.talkText = string.Format(localizationService.GetText("start_talk_unrecom"),avatarName);
			}
			
			view.switchBtText = string.Format(localizationService.GetText("start_swithbutton"),avatarName);
			
			if(custom_level.best_char <= 0)
			{
				// With no recommendation the talk line comes from the tutorial key for this level,
				// e.g. level 2 uses "tutorial_start_3".
				view.talkText = localizationService.GetText("tutorial_start_"+(custom_level.level+1));
				view.SetAvatatBtn(false);
			}else
			{
				view.SetAvatatBtn(true);
			}

			if(levelList.currentLevelIndex == 11 && curAvatarType != 4000)
			{
				commonTutorialSignal.Dispatch("avatar_tutorial");
			}
		}

		
		/// <summary>
		/// Writes buff icon, description and the owned count from the bagpack onto the items in
		/// prepareItem; items with an id of 0 or less keep their data. One or two items trigger the
		/// item-buying tutorial; exactly three below level index 30 trigger the lucky bonus
		/// tutorial.
		/// </summary>
		void RefeshBuffItems(ICustomLevel custom_level)
		{
			
			List<Custem_Level_Item> items = null;
			
			if(custom_level != null)
			{
				items = prepareItem;
				
				for(int i = 0;i<items.Count;i++)
				{
					Custem_Level_Item item = items[i];
					int num = user.bagpack.GetBuffNumByID(item.item_id);
					
					if(item.item_id > 0)
					{
						IBuff buffInfo = buffDic.getBuffById(item.item_id);
						
						item.item_icon = buffInfo.icon;
						
						item.num = (num);
						
						item.item_desc = buffInfo.buff_desc;
					}
				}
			}

			if(items.Count < 3 && items.Count > 0)
			{
				commonTutorialSignal.Dispatch("buy_item_tutorial");
			}else if(items.Count == 3 && levelList.currentLevelIndex < 30)
			{
				commonTutorialSignal.Dispatch("luckybonus_tutorial");
			}

			view.itemdesc = localizationService.GetText("UI_prepare_pickitem");
			
			view.SetSkillItem(items);
		
		}
		
		/// <summary>
		/// A replayed level costs the smaller of its own energy and the replay setting, e.g. energy
		/// 5 with replayRequiredEnergy 3 costs 3; a first play costs 5, and a zero cost stays zero.
		/// </summary>
		private int GetRequiredEnergy()
		{
			int requiredEnergy = levelList.level.energy;
			if(requiredEnergy > 0 && levelList.currentLevelIndex < user.maxLevelIndex)
			{
				requiredEnergy = Mathf.Min(levelList.level.energy, settings.replayRequiredEnergy);
			}
			return requiredEnergy;
		}
		
		/// <summary>
		/// The friends title shows whenever the feature is FriendWithThisLevel; otherwise it shows
		/// only on levels before the precharge introduction level.
		/// </summary>
		private void SetInitialTab()
		{
			int levelIndex = levelList.currentLevelIndex;
			bool hasScore = user.GetScore(levelIndex) > 0;
			bool companionPrechargeFeatureAvailable = levelList.currentLevelIndex >= settings.prechargeFeatureIntroductionLevel;	
		
			if (settings.prechargeFeature == PrechargeFeatureStatusId.FriendWithThisLevel)
			{
				view.facebookContainer.SetTitleVisbility(true);
			}
			else
			{
				view.facebookContainer.SetTitleVisbility(!companionPrechargeFeatureAvailable);
			}
			UpdatePrefillHelpers();
		}
		
		/// <summary>
		/// Counts friend helpers for this level, adds one in the PrefilledWithAFriend mode and caps
		/// the total at 5. The precharge is helpers × levelPrecharge × companionRequiredCharge
		/// truncated to int, e.g. 3 × 0.1 × 50 gives 15.
		/// </summary>
		private void UpdatePrefillHelpers()
		{
			int helpers = facebook.companionPrechargeService.GetHelperForLevel(levelList.currentLevelIndex).Count;
			
			if(settings.prechargeFeature == PrechargeFeatureStatusId.PrefilledWithAFriend)
			{
				helpers += 1;
			}
			
			helpers = Mathf.Min(helpers, 5);
			
			float precharge = helpers*settings.levelPrecharge*levelList.level.companionRequiredCharge;
			roundStats.companionPrechargeHelpersAmount = helpers;
			roundStats.companionPrecharge = (int)precharge;
		}
		
		/// <summary>
		/// Target priority is: the friend whose score is the lowest one still above the user's
		/// best, then the next star threshold, then the user's own score, else no target.
		/// </summary>
		private void UpdateTargetScore()
		{
			int levelIndex = levelList.currentLevelIndex;
			
			List<FacebookUser> bestFriends = facebook.GetUsersWithScoresForLevel(levelIndex);
			FacebookUser target = null;
			
			String thousandsSeparator = localizationService.GetText("thousands_separator");
			
			int bestScoreToBeat = Int32.MaxValue;
			ILevel targetLevel = levelList.level;
			
			if(bestFriends.Count > 0)
			{	
				int bestScore = user.GetScore(levelIndex);
				
				// find the best friend around
				for(int i = 0; i < bestFriends.Count; i++)
				{
					FacebookUser friend = bestFriends[i];
					int score = friend.GetScoreForLevel(levelIndex);
					// Example: user best 1000 and friends at 900, 1500 and 1200 pick the 1200
					// friend, the smallest score to beat.
					if(score > bestScore && score < bestScoreToBeat)
					{
						target = friend;
						bestScoreToBeat = score;
					}
				}
			}
			
			if(target != null)
			{
				// there is a friend to beat
				Sprite friendAvatar = imageCachingService.GetImage(target.imageId);
				String bestScoreToBeatString = NumberHelpers.FormatWithThousandsSeparator(bestScoreToBeat, thousandsSeparator);				
				String text = localizationService.GetText("ui_friend_score_target", bestScoreToBeatString, target.name);
				
				view.SetFriendTargetScore(friendAvatar, text);
			}
			else
			{
				// there is no friend to beat, check if there are star threshholds to beat
				int prevStars = user.GetStars(levelList.currentLevelIndex);
				// The star count indexes the threshold for the next star, e.g. 1 star with
				// thresholds [500, 1000, 2000] targets 1000; with every star earned the index is
				// out of range and the own-score branch runs.
				if(prevStars >= 0 && prevStars < targetLevel.starThresholds.Count)
				{
					int nextStarScore = targetLevel.starThresholds[prevStars];
					String nextStarScoreString = localizationService.GetText("ui_star_target") + ": " + NumberHelpers.FormatWithThousandsSeparator(nextStarScore, thousandsSeparator);
					
					view.SetStarTarget(prevStars, nextStarScoreString);
				}
				else
				{
					int score = user.GetScore(levelIndex);
					if(score > 0)
					{
						String text = localizationService.GetText("ui_score_target", NumberHelpers.FormatWithThousandsSeparator(user.GetScore(levelIndex), thousandsSeparator));
						view.SetFriendTargetScore(null, text);
					}
					else
					{
						view.SetNoTarget();
					}
				}
			}
		}
		
		private static Action<bool> aob;
		/// <summary>
		/// Run by OnGameLoaded when set; RefreshView clears it.
		/// </summary>
		private Action _onGameLoaded;
		/// <summary>
		/// True only between StartLuckBonus and the first dice result that follows it.
		/// </summary>
		private bool waitForBonus;

		/// <summary>
		/// The item won by the lucky bonus roll, or null when the level starts without a roll;
		/// initPassiveSkillData and AddBoostTracking read it.
		/// </summary>
		private Custem_Level_Item luckBonus;
		
		private ICustomLevel custom_level;
		
		/// <summary>
		/// The first-play or retry item list chosen by RefreshView; its count decides whether
		/// starting goes through the lucky bonus.
		/// </summary>
		private List<Custem_Level_Item> prepareItem;
		
		private string avatarName;
		
		/// <summary>
		/// Recommended avatar found by GetBestChar; used by OnSwitcAvatar and passed on by
		/// OpenAvatar.
		/// </summary>
		private int best_char;
		
		private void OnGameLoaded()
		{
			if(_onGameLoaded != null)
			{
				_onGameLoaded();
			}
		}
		
		/// <summary>
		/// The objectives signal fills the empty list and the ReturnValue, which are then handed to
		/// the view.
		/// </summary>
		private void InitObjectiveList()
		{
			List<ObjectiveProgress> progress = new List<ObjectiveProgress>();
			ReturnValue<string> description = new ReturnValue<string>();
			
			levelToObjectives.Dispatch(levelList.level, progress, description);
			
			view.progress = progress;
			view.objectivesDescriptionText = description.value;
		}
		
		
		
		/// <summary>
		/// The user is saved before the energy check and start flow run.
		/// </summary>
		private void StartGame()
		{
			UnityLogHandler.Log ("BeginLevel");

			audioService.Play(AudioId.NeutralButton, true);
			saveUser.Dispatch(true);

			StartGameEnergySystem();
			
			int curLevel = levelList.currentLevelIndex;

			if(curLevel == 12 || curLevel == 17)
			{
				// Only levels 12 and 17 are tracked, e.g. index 12 sends funnel id 1299 with
				// "level 13 button pushed".
				int funnelID = curLevel * 100 + 99;
				
				string stepInfo = "level " + (curLevel +1) + " button pushed";
				
				trackFunnel.Dispatch(funnelID, stepInfo);	
			}
			
		}

		/// <summary>
		/// Rebuilds the passive skills for the round: every selected buff except the dice one, plus
		/// the lucky bonus item when there is one.
		/// </summary>
		void initPassiveSkillData()
		{
			passiveSkillData.Clear();

			List<int> trackingBoostID = new List<int>();
			
			List<int> selectedBuff = view.getSelectedBuff();
			for(int i = 0;i<selectedBuff.Count;i++)
			{
				if(selectedBuff[i] != DICE_BUFF_ID)
				{
					trackingBoostID.Add(selectedBuff[i]);
					passiveSkillData.passiveSkillID.Add(selectedBuff[i]);
				}
			}
			if(luckBonus != null)
			{
				passiveSkillData.passiveSkillID.Add(luckBonus.item_id);
			}

			passiveSkillData.bonusItem = luckBonus;

			AddBoostTracking(trackingBoostID);
		}

		/// <summary>
		/// Each selected buff that matches a prepare item is tracked as a buy priced in diamonds
		/// when costtype is 1 and in coins otherwise; a buff matching several prepare items is
		/// tracked once per match.
		/// </summary>
		void AddBoostTracking(List<int> trackingBoostID)
		{
			for(int i = 0;i<trackingBoostID.Count;i++)
			{
				int curBuffID =  trackingBoostID[i];
				
				for(int j = 0; j<prepareItem.Count;j++)
				{
					
					Custem_Level_Item curItem = prepareItem[j];
					
					if(curBuffID == curItem.item_id)
					{

						IBuff buff = buffDic.getBuffById(curBuffID);
						TrackBoosts.TrackBoostData boostData = new TrackBoosts.TrackBoostData	{
							action_made = "buy",
							boost_name = buff != null? buff.tracking_name :string.Empty,
							price = curItem.item_cost,
							currency_type = curItem.costtype == 1 ? "diamonds" : "coins"
						};

						trackBoostSignal.Dispatch(boostData);
					}
				}

			}

			// The lucky bonus is tracked as a diamond buy priced from the third prepare item when
			// the dice buff was selected, else as a free use.
			if(luckBonus != null)
			{
				bool isDiceBuy = view.getSelectedBuff().Contains(DICE_BUFF_ID);
				
				Custem_Level_Item diceItem = prepareItem[2];
				
				TrackBoosts.TrackBoostData boostData = new TrackBoosts.TrackBoostData	{
					action_made =  isDiceBuy ? "buy" : "use",
					boost_name = luckBonus.tracking_name,
					price = isDiceBuy ? diceItem.item_cost: 0,
					currency_type = isDiceBuy ? "diamonds" : "free"
				};

				trackBoostSignal.Dispatch(boostData);
			}
		}

		

		
		/// <summary>
		/// Builds a one-count item from the buff's data; ids of 0 or less give null.
		/// </summary>
		Custem_Level_Item GetDiceItem(int item_id)
		{
			if(item_id <= 0)
			{
				return null;
			}
			
			Custem_Level_Item diceItem = new Custem_Level_Item();
			
			IBuff curBuff = buffDic.getBuffById(item_id);
			
			diceItem.item_id = curBuff.id;
			diceItem.item_desc = curBuff.buff_desc;
			diceItem.num = 1;
			diceItem.item_name = curBuff.buff_name;
			diceItem.item_icon = curBuff.icon;
			
			return diceItem;
		}
		
		/// <summary>
		/// With too little energy, the energy purchase screen opens with no complete handler set,
		/// so the level is not started from here after buying.
		/// </summary>
		void StartGameEnergySystem()
		{
			int required_energy = this.GetRequiredEnergy();
			if (user.energy >= required_energy)
			{
				// Fewer than three prepare items means no dice slot, so the bonus state is cleared
				// and the level begins at once.
				if(prepareItem.Count < 3)
				{
					luckBonus = null;
					passiveSkillData.isGoldBonus = false;
					BeginLevel();
				}else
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

		/// <summary>
		/// The level begins later in OnStartDiceResult, which acts only while waitForBonus is set.
		/// Only called with at least three prepare items, so index 2 exists; a zero price on that
		/// item marks the first lucky bonus.
		/// </summary>
		void StartLuckBonus()
		{
			waitForBonus = true;
			bool isDiceBuy = view.getSelectedBuff().Contains(DICE_BUFF_ID);
			getLuckyBonus.Dispatch(isDiceBuy);
			passiveSkillData.isGoldBonus = isDiceBuy;
			Custem_Level_Item diceItem = prepareItem[2];
			passiveSkillData.firstLuckyBonus = diceItem.item_cost == 0;
		}

		/// <summary>
		/// The work in the lambda is handed to Loom.QueueOnMainThread with 2.3f after the heart
		/// animation is dispatched. Pending coin or currency spends are consumed and synced with
		/// the trade source; with none, Japanese builds only ping the server, and loading then
		/// starts in both cases.
		/// </summary>
		void BeginLevel()
		{
			playUIAnimationSignal.Dispatch(UIAnimationID.APP_FLY_HEART);
			Loom.QueueOnMainThread(() => {
				initPassiveSkillData();
				if(view.castCoin != 0 || view.castCurrency != 0)
				{
					pitaya.syncEcnomicLaw(user.ConsumeCoinAndCurrency(view.castCoin,view.castCurrency), GetTradeSource(), null);
				}
				else if( Language.IsJapanese )
				{
					pitaya.pingServer( null, true );
				}
				managedViewEvent.Dispatch("!LoadingGame");
			},2.3f);
		}

		/// <summary>
		/// Example: level index 5 with selected buffs 3 and 7 gives "PreLv5:3,7"; with no selection
		/// it gives "PreLv5:".
		/// </summary>
		string GetTradeSource()
		{
			List<int> selectedBuff = view.getSelectedBuff();
			System.Text.StringBuilder tSource =new System.Text.StringBuilder("PreLv");
			tSource.Append(levelList.currentLevelIndex);
			tSource.Append(":");
			for(int i = 0;i<selectedBuff.Count;i++)
			{
				if(i>0)
				{
					tSource.Append(",");
				}
				tSource.Append(selectedBuff[i].ToString());
			}

			return tSource.ToString();
		}
		
		/// <summary>
		/// Like the energy flow, but checks lives; the lives purchase complete handler starts the
		/// game once lives are bought.
		/// </summary>
		void StartGameLifeSystem()
		{
			if (user.lives > 0)
			{
				managedViewEvent.Dispatch(UI_EVENT_START_GAME);
			}
			else
			{
				buyLivesEnvironment.completeHandler = () => {
					managedViewEvent.Dispatch(UI_EVENT_START_GAME);
				};
				managedViewEvent.Dispatch("!AddLives");
			}	
		}
		
		private void Cancel()
		{
			audioService.Play(AudioId.NeutralButton, true);
			commonSignal.Dispatch("ResetLevelBt", (object)true);
			
			LevelType.TypeID mType = LevelType.GetLevelType(levelList.currentLevelIndex);
			
			// Mini levels close through their own cancel event; other levels close the screen.
			if(mType == LevelType.TypeID.Mini)
			{
				managedViewEvent.Dispatch(_screenId + "!MiniCancel");
			}else
			{
				managedViewEvent.Dispatch(_screenId + "!Close");
			}
		}
		
		/// <summary>
		/// The avatar screen gets the recommended avatar and a cleared cancel flag before it opens.
		/// </summary>
		private void OpenAvatar()
		{
			uiState.avatarState.recommandAvatarID = best_char;
			uiState.avatarState.isCancel = false;
			managedViewEvent.Dispatch(_screenId + "!ShowAvatar");
		}

		/// <summary>
		/// Results that arrive without a pending roll are ignored; the flag is cleared first so one
		/// press begins the level only once.
		/// </summary>
		private void OnStartDiceResult(Custem_Level_Item result)
		{
			if (this.waitForBonus)
			{
				this.waitForBonus = false;
				this.luckBonus = result;
				this.BeginLevel();
			}
		}
		private void OnDice(int item_id)
		{
			// The chosen dice item id is stored in commonArgs before the dice screen opens so that
			// screen can read it.
			this.commonArgs.AddArg("LastDiceItem", item_id);
			managedViewEvent.Dispatch(_screenId + "!ShowDice");
		}
		
		/// <summary>
		/// Fills the shared confirm context and opens it; its callback opens the currency purchase
		/// with an empty complete handler.
		/// </summary>
		private void OnBuyCurrency()
		{
			
			TrackPayment.currentReason = "lucky_bonus";
			
			this.commonConfirmContext.descLabel = localizationService.GetText("code_noenough_dia");
			this.commonConfirmContext.icon = "hud_d_icon";
			this.commonConfirmContext.num = 0;
			this.commonConfirmContext.state = 2;
			this.commonConfirmContext.callback = () => {
				this.buyCurrencyEnvironment.completeHandler = (a) => {};
				managedViewEvent.Dispatch("!AddCurrency");
			};
			managedViewEvent.Dispatch("!ShowCommonView");
		}
		
		/// <summary>
		/// Same confirm flow as OnBuyCurrency, but for coins, with the coin purchase complete
		/// handler cleared.
		/// </summary>
		private void OnBuyCoin()
		{
			
			TrackPayment.currentReason= "out_of_coins";
			
			this.commonConfirmContext.descLabel = localizationService.GetText("code_noenough_coin");
			this.commonConfirmContext.icon = "hud_c_icon";
			this.commonConfirmContext.num = 0;
			this.commonConfirmContext.state = 2;
			this.commonConfirmContext.callback = () => {
				this.buyCoinEnvironment.completeHandler = null;
				managedViewEvent.Dispatch("!AddCoin");
			};
			managedViewEvent.Dispatch("!ShowCommonView");
		}
		
		
		private void OnUpdateUI()
		{	
			SyncCoinCurrency();
		}
		
		
		/// <summary>
		/// The shown balances are the real ones plus the view's pending cast amounts, and they are
		/// written back to both the user and the view.
		/// </summary>
		private void SyncCoinCurrency()
		{
			user.showCurrency = (user.currency + view.castCurrency);
			user.showCoin = (user.coin + view.castCoin);
			
			view.currency = (user.showCurrency);
			view.coin = (user.showCoin);
		}
		
		
		private void InitCustomLevel()
		{
			ICustomLevel custom_level = customLevelDic.GetItemByLevel(levelList.currentLevelIndex);
			
			ILevel level =  levelList.level;
			
			if(custom_level!= null)
			{
				// Overwrites the level's energy with the custom level value, so GetRequiredEnergy
				// sees the new cost only after this runs; RefreshView calls it before the
				// energy text is set.
				level.energy =custom_level.energy;
			}
		}
		/// <summary>
		/// Re-renders the avatar whenever the fight avatar changes elsewhere.
		/// </summary>
		void OnUpdateFightAvatar(int fightAvatarID)
		{
			RefreshAvatar(fightAvatarID);
		}
	}
}
