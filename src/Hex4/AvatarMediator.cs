using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Drives the avatar screen ("!ShowAvatar"), where the player looks through the characters by
	/// type (one tab per type; the types the player owns a character of are open) and picks the
	/// one to fight with. For the shown character it draws the outfit of the items the player
	/// has (the full-set animation once every item and the mini are got), the skill, each item
	/// with its buff, the mini character, and the score ups the items give. Fight (and back) makes
	/// an owned character the fighter (UpdateFightAvatarSignal) and closes; the gacha button
	/// opens the gacha ("!ShowGacha"), a mini character its mini level ("!ShowMiniLevel").
	/// </summary>
	public class AvatarMediator : ManagedMediator<IAvatarView>
	{
		private const string IDLE = "idle";

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ICharacterInfoList characterInfoList { get; set; }

		[Inject]
		public IAvatarItemDic avatarItemDic { get; set; }

		[Inject]
		public IAvatarAnimationList avatarAnimations { get; set; }

		[Inject]
		public ISkillDic skillDic { get; set; }

		[Inject]
		public IMiniCharDic miniCharDic { get; set; }

		[Inject]
		public IBuffDic buffDic { get; set; }

		[Inject]
		public IThemeLevelList themeList { get; set; }

		[Inject]
		public IUnlockConfigList unlockConfigList { get; set; }

		[Inject]
		public ICustomLevelDic customLevelDic { get; set; }

		[Inject]
		public ILevelList levelList { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public UpdateFightAvatarSignal updateFightAvatar { get; set; }

		[Inject]
		public UpdateAvatarProfileSignal updateAvatarProfile { get; set; }

		private int _currentType;
		private int _shownAvatarID;

		protected override void WireUp()
		{
			view.onTabChange += OnTabChange;
			view.onBack += OnFight;
			view.onFight += OnFight;
			view.onCancel += OnCancel;
			view.onGacha += OnGacha;
			view.onGetMiniChar += OnGetMiniChar;
			view.onRefreshShowAvatar += ShowAvatar;
			view.onApplicationQuit += OnCancel;
			view.onGetScoreUp += OnGetScoreUp;
		}

		protected override void TearDown()
		{
			view.onTabChange -= OnTabChange;
			view.onBack -= OnFight;
			view.onFight -= OnFight;
			view.onCancel -= OnCancel;
			view.onGacha -= OnGacha;
			view.onGetMiniChar -= OnGetMiniChar;
			view.onRefreshShowAvatar -= ShowAvatar;
			view.onApplicationQuit -= OnCancel;
			view.onGetScoreUp -= OnGetScoreUp;
		}

		public override void RefreshView()
		{
			audioService.Play(AudioId.MenuAppearance, true);
			int fightAvatarID = user.avatarData.currentFightAvatarID;
			_currentType = user.avatarData.GetAvatarType(fightAvatarID);

			view.UnlockEntry(unlockConfigList, user.maxLevelIndex);
			view.RefreshAvatarTabBar(_currentType, GetNakedAvatars(), characterInfoList.GetAvatarTypes(GetOwnedAvatars()));
			view.RefreshAvatarTabBarNew(0);
			RefreshTab(_currentType, fightAvatarID);
			view.Refresh();
		}

		#region Tabs

		/// <summary>
		/// The first character of each type, in the order of the types: the tab's name.
		/// </summary>
		private List<ICharacterInfo> GetNakedAvatars()
		{
			List<int> ids = new List<int>(characterInfoList.characters.Keys);
			ids.Sort();
			List<int> types = new List<int>();
			List<ICharacterInfo> naked = new List<ICharacterInfo>();
			foreach (int id in ids)
			{
				int type = characterInfoList.GetAvatarType(id);
				if (!types.Contains(type))
				{
					types.Add(type);
					naked.Add(characterInfoList.GetCharacterByID(id));
				}
			}
			return naked;
		}

		private List<int> GetOwnedAvatars()
		{
			return characterInfoList.GetAllAvatarID(user.avatarData.GetAllAvatarIDByItem(), user.miniLevelData.GetAllMini());
		}

		/// <summary>
		/// The characters of the type; the one shown is the fighter when it is of this type, else
		/// the first owned one, else the first.
		/// </summary>
		private void RefreshTab(int type, int preferredAvatarID)
		{
			_currentType = type;
			List<KeyValuePair<ICharacterInfo, bool>> avatars = characterInfoList.GetAvatarMapOfType(user.avatarData.GetAllAvatarIDByItem(), user.miniLevelData.GetAllMini(), type);
			if (avatars.Count == 0)
			{
				return;
			}

			Dictionary<int, List<IAvatarItem>> itemsMap = new Dictionary<int, List<IAvatarItem>>();
			Dictionary<int, IAvatarAnimation> animationMap = new Dictionary<int, IAvatarAnimation>();
			List<int> isGotMini = new List<int>();
			int selected = 0;
			foreach (KeyValuePair<ICharacterInfo, bool> avatar in avatars)
			{
				int id = avatar.Key.id;
				List<int> itemIDs = user.avatarData.GetItemIDOfAvatar(id);
				int miniID = user.miniLevelData.GetMiniIDByAvatar(avatar.Key);
				itemsMap[id] = avatarItemDic.GetAvatarGotItems(itemIDs);
				animationMap[id] = avatarAnimations.GetAnimationOfType(id, itemIDs, miniID, IDLE);
				isGotMini.Add(miniID > 0 ? 1 : 0);
				if (avatar.Value && (selected == 0 || id == preferredAvatarID))
				{
					selected = id;
				}
			}
			if (selected == 0)
			{
				selected = avatars[0].Key.id;
			}

			ISkill skill = GetSkill(characterInfoList.GetCharacterByID(selected));
			view.RefreshAvatars(avatars, itemsMap, animationMap, selected, skill, isGotMini);
			view.RefreshRecommandAvatarView(type, GetRecommendedType());
			view.RefreshAvatarTabBarActive(user.avatarData.GetAvatarType(user.avatarData.currentFightAvatarID), type);
			ShowAvatar(selected);
		}

		/// <summary>
		/// The type the current level recommends (its best character), 0 for none.
		/// </summary>
		private int GetRecommendedType()
		{
			ICustomLevel level = customLevelDic.GetItemByLevel(levelList.currentLevelIndex);
			return level != null && level.best_char > 0 ? user.avatarData.GetAvatarType(level.best_char) : 0;
		}

		#endregion

		#region Shown character

		private void ShowAvatar(int avatarID)
		{
			ICharacterInfo avatar = characterInfoList.GetCharacterByID(avatarID);
			if (avatar == null)
			{
				return;
			}
			_shownAvatarID = avatarID;
			List<int> itemIDs = user.avatarData.GetItemIDOfAvatar(avatarID);
			List<KeyValuePair<IAvatarItem, bool>> itemStates = GetItemStates(avatar, itemIDs);
			int miniID = user.miniLevelData.GetMiniIDByAvatar(avatar);
			bool isGotMini = miniID > 0;
			bool isFullSet = isGotMini && itemStates.Count > 0 && itemStates.TrueForAll(item => item.Value);

			view.RefreshShowAvatar(avatar, itemIDs, miniID, avatarAnimations.GetAnimationOfType(avatarID, itemIDs, miniID, IDLE), isFullSet);

			ISkill skill = GetSkill(avatar);
			if (skill != null)
			{
				view.RefreshShowAvatarDetail(avatar, skill, itemStates, localizationService, user.myPageData.newItem, isGotMini, GetItemBuffs(itemStates));
			}
			IMiniChar miniChar = miniCharDic.getMiniCharByID(avatar.miniChar);
			ISkill miniSkill = miniChar != null ? skillDic.getSkillByID(miniChar.skill_id) : null;
			if (miniChar != null && miniSkill != null)
			{
				view.RefreshMiniAvatar(miniChar, miniSkill, isGotMini);
			}

			IThemeLevel theme = themeList.getThemeByID(avatar.themeID);
			view.SetAvatarName(localizationService.GetText(avatar.avatar_name), theme != null ? localizationService.GetText(theme.themeName_key) : string.Empty);
			view.RefreshFightBtn(user.avatarData.IsGotAvatar(avatarID));

			List<int> scoreUp = GetScoreUp(avatarItemDic.GetAvatarGotItems(itemIDs));
			view.SetScoreUp(scoreUp[0] + scoreUp[1] + scoreUp[2], scoreUp[0], scoreUp[1], scoreUp[2]);
		}

		/// <summary>
		/// Items of the character missing from the item config are left out.
		/// </summary>
		private List<KeyValuePair<IAvatarItem, bool>> GetItemStates(ICharacterInfo avatar, List<int> gotItemIDs)
		{
			List<KeyValuePair<IAvatarItem, bool>> states = new List<KeyValuePair<IAvatarItem, bool>>();
			foreach (int itemID in avatar.getItemsID())
			{
				List<IAvatarItem> found = avatarItemDic.GetAvatarGotItems(new List<int> { itemID });
				if (found.Count > 0)
				{
					states.Add(new KeyValuePair<IAvatarItem, bool>(found[0], gotItemIDs.Contains(itemID)));
				}
			}
			return states;
		}

		/// <summary>
		/// The first buff of each item, matched to the items by index.
		/// </summary>
		private List<IBuff> GetItemBuffs(List<KeyValuePair<IAvatarItem, bool>> items)
		{
			List<IBuff> buffs = new List<IBuff>();
			foreach (KeyValuePair<IAvatarItem, bool> item in items)
			{
				List<int> buffIDs = item.Key.GetBuffList();
				IBuff buff = buffIDs != null && buffIDs.Count > 0 ? buffDic.getBuffById(buffIDs[0]) : null;
				buffs.Add(buff ?? new Buff());
			}
			return buffs;
		}

		private ISkill GetSkill(ICharacterInfo avatar)
		{
			return avatar != null ? skillDic.getSkillByID(avatar.default_skill) : null;
		}

		/// <summary>
		/// Score, skill and charge ups summed over every buff of the items, in that order.
		/// </summary>
		private List<int> GetScoreUp(List<IAvatarItem> items)
		{
			int score = 0;
			int skill = 0;
			int speed = 0;
			foreach (IAvatarItem item in items)
			{
				List<int> buffIDs = item.GetBuffList();
				for (int i = 0; buffIDs != null && i < buffIDs.Count; i++)
				{
					IBuff buff = buffDic.getBuffById(buffIDs[i]);
					if (buff != null)
					{
						score += buff.score_up;
						skill += buff.skill_up;
						speed += buff.speed_up;
					}
				}
			}
			return new List<int> { score, skill, speed };
		}

		#endregion

		#region View events

		private void OnTabChange(int type)
		{
			RefreshTab(type, user.avatarData.currentFightAvatarID);
		}

		/// <summary>
		/// Fills scoreUps (the tip reads it right after) with the item's own score ups.
		/// </summary>
		private void OnGetScoreUp(int itemID, List<int> scoreUps)
		{
			scoreUps.Clear();
			scoreUps.AddRange(GetScoreUp(avatarItemDic.GetAvatarGotItems(new List<int> { itemID })));
		}

		/// <summary>
		/// An owned character shown becomes the fighter; the screen closes either way.
		/// </summary>
		private void OnFight()
		{
			audioService.Play(AudioId.NeutralButton, true);
			if (_shownAvatarID > 0 && user.avatarData.IsGotAvatar(_shownAvatarID) && _shownAvatarID != user.avatarData.currentFightAvatarID)
			{
				user.avatarData.currentFightAvatarID = _shownAvatarID;
				saveUser.Dispatch(false);
				updateFightAvatar.Dispatch(_shownAvatarID);
				updateAvatarProfile.Dispatch(_shownAvatarID);
			}
			view.CleanGAF();
			managedViewEvent.Dispatch(_screenId + UI_EVENT_CLOSE);
		}

		private void OnCancel()
		{
			audioService.Play(AudioId.NeutralButton, true);
			view.CleanGAF();
			managedViewEvent.Dispatch(_screenId + UI_EVENT_CANCEL);
		}

		private void OnGacha()
		{
			audioService.Play(AudioId.NeutralButton, true);
			view.CleanGAF();
			managedViewEvent.Dispatch("!ShowGacha");
		}

		private void OnGetMiniChar(IMiniChar miniChar)
		{
			if (miniChar == null)
			{
				return;
			}
			audioService.Play(AudioId.NeutralButton, true);
			user.miniLevelData.currentMiniID = miniChar.id;
			view.CleanGAF();
			managedViewEvent.Dispatch("!ShowMiniLevel");
		}

		#endregion
	}
}
