using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Drives the mini level screen ("!ShowMiniLevel" from the map's mini corner). It shows the
	/// current mini character (user.miniLevelData.currentMiniID): its three runs, the character
	/// it belongs to with that character's skill beside the mini's, and whether a run is left.
	/// Start picks the mini's next run as the current level and opens its pre-start
	/// ("MiniLevel!StartLevel"); the avatar button opens the avatar screen ("!ShowAvatar").
	/// </summary>
	public class MiniLevelMediator : ManagedMediator<IMiniLevelView>
	{
		private const int RUNS_PER_MINI = 3;
		private const string IDLE = "idle";

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ILevelList levelList { get; set; }

		[Inject]
		public IMiniCharDic miniCharDic { get; set; }

		[Inject]
		public ICharacterInfoList characterInfoList { get; set; }

		[Inject]
		public ISkillDic skillDic { get; set; }

		[Inject]
		public IAvatarAnimationList avatarAnimations { get; set; }

		[Inject]
		public IThemeLevelList themeList { get; set; }

		[Inject]
		public CurrentLevelIndexChangedSignal currentLevelIndexChanged { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		protected override void WireUp()
		{
			view.onCancel += OnCancel;
			view.onStartMiniGame += OnStartMiniGame;
			view.onClickMiniChar += OnClickMiniChar;
			view.onAvatar += OnAvatar;
		}

		protected override void TearDown()
		{
			view.onCancel -= OnCancel;
			view.onStartMiniGame -= OnStartMiniGame;
			view.onClickMiniChar -= OnClickMiniChar;
			view.onAvatar -= OnAvatar;
		}

		public override void RefreshView()
		{
			audioService.Play(AudioId.MenuAppearance, true);
			int miniID = user.miniLevelData.currentMiniID;
			IMiniChar miniChar = miniCharDic.getMiniCharByID(miniID);
			if (miniChar == null)
			{
				view.SetStartBtnState(false);
				view.Refresh();
				return;
			}

			List<int> scores = user.miniLevelData.GetLevelScoresByID(miniID);
			bool isGotMini = user.miniLevelData.isMapMiniGot(miniID);
			view.SetLevelsProgress(GetRunStates(scores));
			view.SetStartBtnState(GetNextRunLevel(miniChar, scores) >= 0);
			// As on the map: 2 collected, 1 all runs done but not yet collected, -1 still playing.
			view.RefreshMiniAniState(miniID, isGotMini ? 2 : (scores.Count >= RUNS_PER_MINI ? 1 : -1));

			ICharacterInfo avatar = characterInfoList.GetCharacterByMiniID(miniID);
			if (avatar != null)
			{
				view.RefreshShowAvatar(avatar, avatarAnimations.GetAnimationOfType(avatar.id, avatar.getItemsID(), miniID, IDLE));
				view.RefreshSkill(skillDic.getSkillByID(avatar.default_skill), skillDic.getSkillByID(miniChar.skill_id), isGotMini);
			}

			int run = System.Math.Min(scores.Count + 1, RUNS_PER_MINI);
			view.SetLabels(localizationService.GetText("minivictory_title", run.ToString()),
				localizationService.GetText("minilevel_limit", GetThemeName(avatar), miniChar.minichar_name));
			view.Refresh();
		}

		/// <summary>
		/// 1 for a run done, 0 for the next run, -1 for a run still to come.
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

		/// <summary>
		/// The level index of the mini's next run (mini_levels holds level numbers, which count from
		/// 1); -1 once every run is done.
		/// </summary>
		private static int GetNextRunLevel(IMiniChar miniChar, List<int> scores)
		{
			if (scores.Count >= RUNS_PER_MINI || scores.Count >= miniChar.mini_levels.Count)
			{
				return -1;
			}
			return miniChar.mini_levels[scores.Count] - 1;
		}

		private string GetThemeName(ICharacterInfo avatar)
		{
			IThemeLevel theme = avatar != null ? themeList.getThemeByID(avatar.themeID) : null;
			return theme != null ? localizationService.GetText(theme.themeName_key) : string.Empty;
		}

		private void OnStartMiniGame()
		{
			audioService.Play(AudioId.NeutralButton, true);
			int miniID = user.miniLevelData.currentMiniID;
			IMiniChar miniChar = miniCharDic.getMiniCharByID(miniID);
			if (miniChar == null)
			{
				return;
			}
			int level = GetNextRunLevel(miniChar, user.miniLevelData.GetLevelScoresByID(miniID));
			if (level < 0)
			{
				return;
			}
			levelList.currentLevelIndex = level;
			currentLevelIndexChanged.Dispatch();
			managedViewEvent.Dispatch(_screenId + "!StartLevel");
		}

		/// <summary>
		/// Another mini character of the screen becomes the current one once it is unlocked.
		/// </summary>
		private void OnClickMiniChar(int miniID)
		{
			if (miniID == user.miniLevelData.currentMiniID || miniCharDic.getMiniCharByID(miniID) == null)
			{
				return;
			}
			if (!user.miniLevelData.IsMapMiniUnlock(miniID) && !user.miniLevelData.isMapMiniGot(miniID))
			{
				return;
			}
			audioService.Play(AudioId.NeutralButtonReal, true);
			user.miniLevelData.currentMiniID = miniID;
			saveUser.Dispatch(true);
			RefreshView();
		}

		private void OnAvatar()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch("!ShowAvatar");
		}

		private void OnCancel()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch(_screenId + UI_EVENT_CLOSE);
		}
	}
}
