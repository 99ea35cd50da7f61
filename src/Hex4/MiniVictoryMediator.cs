using System.Collections.Generic;
using Pitaya.Services;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Result screen of a won mini level ("Game!MiniVictory"). It shows the run just played (the
	/// mini level's stars and last recorded score), the three runs of the mini, the level's coin
	/// award (synced to the server), the objectives and the next goals, and reports the win to the
	/// missions. Next plays the mini's next run ("!MiniRestart"), or once all three runs are done
	/// opens the mini's result ("MiniVictory!ShowMiniResult"); retry plays the run again, quit goes
	/// back to the map, and the mini quit back to the mini level ("MiniVictory!Cancel").
	/// </summary>
	public class MiniVictoryMediator : ManagedMediator<IMiniVictoryView>
	{
		private const int RUNS_PER_MINI = 3;

		private readonly IList<AudioId> _starSounds = new List<AudioId>
		{
			AudioId.VictoryStar1,
			AudioId.VictoryStar2,
			AudioId.VictoryStar3
		};

		[Inject]
		public ILevelList levelList { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IMiniCharDic miniCharDic { get; set; }

		[Inject]
		public ICharacterInfoList characterInfoList { get; set; }

		[Inject]
		public ICustomLevelDic customLevelDic { get; set; }

		[Inject]
		public IUnlockConfigList unlockConfigList { get; set; }

		[Inject]
		public IUIState uiState { get; set; }

		[Inject]
		public IScoreAndObjectivesUpdatedArgs scoreAndObjectivesArgs { get; set; }

		[Inject]
		public IPitayaService pitaya { get; set; }

		[Inject]
		public MissionDoneSignal missionDone { get; set; }

		[Inject]
		public PuzzleMissionDoneSignal puzzleMissionDone { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public RemoveGameSignal removeGame { get; set; }

		[Inject]
		public RestartLevelSignal restartLevel { get; set; }

		[Inject]
		public UpdateAppUISignal updateAppUI { get; set; }

		[Inject]
		public CurrentLevelIndexChangedSignal currentLevelIndexChanged { get; set; }

		protected override void WireUp()
		{
			view.onNext += OnNext;
			view.onRetry += OnRetry;
			view.onQuit += OnQuit;
			view.onMiniQuit += OnMiniQuit;
			view.onScreenShot += OnScreenShot;
			view.playVictorySound += PlayVictorySound;
			view.playStarAudio += PlayStarAudio;
		}

		protected override void TearDown()
		{
			view.onNext -= OnNext;
			view.onRetry -= OnRetry;
			view.onQuit -= OnQuit;
			view.onMiniQuit -= OnMiniQuit;
			view.onScreenShot -= OnScreenShot;
			view.playVictorySound -= PlayVictorySound;
			view.playStarAudio -= PlayStarAudio;
		}

		public override void RefreshView()
		{
			int levelIndex = levelList.currentLevelIndex;
			int miniID = user.miniLevelData.currentMiniID;
			IMiniChar miniChar = miniCharDic.getMiniCharByID(miniID);
			List<int> scores = user.miniLevelData.GetLevelScoresByID(miniID);

			ICharacterInfo character = characterInfoList.GetCharacterByMiniID(miniID);
			view.currentFightAvatar = character != null ? character.GetAvatarType() : user.avatarData.GetAvatarType(user.avatarData.currentFightAvatarID);

			string thousandsSeparator = localizationService.GetText(LocalizationKey.THOUSANDS_SEPARATOR);
			int stars = user.miniLevelData.GetLevelStarByLevel(levelIndex);
			if (stars <= 0)
			{
				stars = uiState.victoryView.totalStars;
			}
			int score = scores.Count > 0 ? scores[scores.Count - 1] : uiState.victoryView.totalScore;

			string title = localizationService.GetText("minivictory_title", scores.Count.ToString());
			view.titleText = title;
			view.SetStr(title, miniChar != null ? miniChar.detail : string.Empty);
			view.SetStars(stars, true);
			view.SetScore(score, localizationService.GetText(LocalizationKey.UI_SCORE), thousandsSeparator, true, stars);
			view.SetHappinessScore(uiState.victoryView.happinessScore, thousandsSeparator);
			view.SetRefillBadge(false);
			view.SetShareButton(stars >= 3);
			view.SetLevelNum(user.maxLevelIndex, levelIndex, settings.forceToNextLevel);
			view.SetMiniLevelsProgress(GetRunStates(scores));

			GetLevelAward(levelIndex);
			missionDone.Dispatch(new MissionVO(MissionConfigTypeID.ACCOMPLISH_LEVEL, levelIndex + 1, 1));
			RefreshNextGoal();
			ShowObjectives();
			updateAppUI.Dispatch();
			view.Refresh();
			puzzleMissionDone.Dispatch();
		}

		protected override void OnHide()
		{
			base.OnHide();
			worldMapDragSignal.Dispatch();
		}

		/// <summary>
		/// The mini level's coin award; a level without a custom config gives none.
		/// </summary>
		private void GetLevelAward(int levelIndex)
		{
			ICustomLevel config = customLevelDic.GetItemByLevel(levelIndex);
			int coin = config != null ? config.coin_award : 0;
			view.awardTitleText = localizationService.GetText("ui_victory_title");
			view.SetAward(coin, 0, 0, 0);
			if (coin > 0)
			{
				pitaya.syncEcnomicLaw(user.HandleCoin(0, coin, 0), "MiniVict" + (levelIndex + 1), null);
			}
		}

		/// <summary>
		/// 1 for a run done, 0 for the next run, -1 for a run still to come: two done runs give
		/// [1, 1, 0].
		/// </summary>
		private static List<int> GetRunStates(List<int> scores)
		{
			List<int> states = new List<int>();
			for (int i = 0; i < RUNS_PER_MINI; i++)
			{
				states.Add(i < scores.Count ? 1 : (i == scores.Count ? 0 : -1));
			}
			return states;
		}

		private void ShowObjectives()
		{
			IList<ObjectiveProgress> progress = scoreAndObjectivesArgs.progress;
			if (progress == null)
			{
				return;
			}
			foreach (ObjectiveProgress p in progress)
			{
				p.displayText = string.Format("{0}/{1}", p.collected, p.target);
			}
			view.InitIcons(progress);
		}

		/// <summary>
		/// The next corner to unlock (progress from the previous one) and the next character, as
		/// on the victory screen.
		/// </summary>
		private void RefreshNextGoal()
		{
			int maxLevel = user.maxLevelIndex;
			int previous = 0;
			foreach (KeyValuePair<int, IUnlockConfig> corner in unlockConfigList.unlockCornerDic)
			{
				if (corner.Key >= maxLevel)
				{
					float span = corner.Key - previous;
					float progress = span > 0 ? (maxLevel - previous) / span : 1f;
					view.SetNextCorner(corner.Value.pic, localizationService.GetText(corner.Value.desc, corner.Key - maxLevel), progress);
					break;
				}
				previous = corner.Key;
			}
			foreach (KeyValuePair<int, IUnlockConfig> avatar in unlockConfigList.unlockAvatarDic)
			{
				if (avatar.Key > maxLevel)
				{
					view.SetNextAvatar(avatar.Value.pic, localizationService.GetText(avatar.Value.desc, avatar.Key));
					break;
				}
			}
		}

		private void OnNext()
		{
			audioService.Play(AudioId.NeutralButton, true);
			int miniID = user.miniLevelData.currentMiniID;
			IMiniChar miniChar = miniCharDic.getMiniCharByID(miniID);
			List<int> scores = user.miniLevelData.GetLevelScoresByID(miniID);
			if (miniChar == null || scores.Count >= RUNS_PER_MINI || scores.Count >= miniChar.mini_levels.Count)
			{
				OnMiniQuit();
				return;
			}
			removeGame.Dispatch();
			saveUser.Dispatch(false);
			// mini_levels holds level numbers, which count from 1.
			levelList.currentLevelIndex = miniChar.mini_levels[scores.Count] - 1;
			currentLevelIndexChanged.Dispatch();
			managedViewEvent.Dispatch("!RestartCleanup");
			managedViewEvent.Dispatch("!MiniRestart");
		}

		private void OnRetry()
		{
			audioService.Play(AudioId.NeutralButton, true);
			saveUser.Dispatch(false);
			updateAppUI.Dispatch();
			restartLevel.Dispatch(string.Empty);
		}

		private void OnQuit()
		{
			audioService.Play(AudioId.NeutralButton, true);
			removeGame.Dispatch();
			saveUser.Dispatch(false);
			managedViewEvent.Dispatch("!Quit");
		}

		/// <summary>
		/// Three recorded runs complete the mini: its result screen opens instead of the mini
		/// level.
		/// </summary>
		private void OnMiniQuit()
		{
			audioService.Play(AudioId.NeutralButton, true);
			List<int> scores = user.miniLevelData.GetLevelScoresByID(user.miniLevelData.currentMiniID);
			if (scores.Count >= RUNS_PER_MINI)
			{
				managedViewEvent.Dispatch(_screenId + "!ShowMiniResult");
				return;
			}
			managedViewEvent.Dispatch(_screenId + "!Cancel");
		}

		private void OnScreenShot()
		{
			audioService.Play(AudioId.NeutralButton, true);
			int stars = user.miniLevelData.GetLevelStarByLevel(levelList.currentLevelIndex);
			pitaya.shareScreenShot(SocialType.Line, localizationService.GetText(LocalizationKey.FB_SHARE_STAR_MESSAGE_ + stars), string.Empty);
		}

		private void PlayVictorySound()
		{
			audioService.Play(AudioId.LevelWon, true);
		}

		private void PlayStarAudio(int index)
		{
			if (index >= 0 && index < _starSounds.Count)
			{
				audioService.Play(_starSounds[index], true);
			}
		}
	}
}
