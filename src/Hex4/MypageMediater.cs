using System.Collections.Generic;
using UnityEngine;
using Pitaya.Services;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Drives the my page, the room the player decorates with the items won in the gacha. The
	/// page keeps a background (mp_bg) and up to ITEM_UPPER_LIMIT placed items, saved on the
	/// device when the player saves (MyPageData holds only the newest item). Placed items attract
	/// the player's characters (mp_item links an item to characters with a weight on top of the
	/// character's base chance on that background, mp_avatar): on each visit the attracted
	/// characters come to the page and play the recipe their items complete (mp_recipe, placed
	/// clear of the animation's forbidden slots, mp_forbid), or their idle animation. A recipe
	/// seen for the first time leaves a marker; tapping it plays the recipe full screen
	/// ("!ShowMypageRecipeAni") and pays its prize, and a seen recipe with prizes left leaves a
	/// reward marker. Without visitors the placed items are shown and the characters they will
	/// attract wait in the corner (the "tantou"), giving hints from the recipes not yet seen.
	/// The recipe book opens with "!ShowMypageRecipe", the gacha with "!ShowGacha".
	/// </summary>
	public class MypageMediater : ManagedMediator<IMypageView>
	{
		public const string BACKGROUND_KEY = "Mypage.background";
		public const string ITEMS_KEY = "Mypage.items";
		public const string SEEN_RECIPES_KEY = "Mypage.seenRecipes";
		public const string PRIZES_KEY = "Mypage.prizes";

		private const int ITEM_UPPER_LIMIT = 5;
		private const int MAX_VISITORS = 3;
		private const int MAX_TANTOU = 3;
		private const string IDLE = "idle";

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IMP_bgDic bgDic { get; set; }

		[Inject]
		public IMP_ItemWeightDic itemWeightDic { get; set; }

		[Inject]
		public IMP_AvatarWeightDic avatarWeightDic { get; set; }

		[Inject]
		public IMP_RecipeWeightDic recipeDic { get; set; }

		[Inject]
		public IMP_Position_ForbiddenDic forbiddenDic { get; set; }

		[Inject]
		public IAvatarItemDic avatarItemDic { get; set; }

		[Inject]
		public IAvatarAnimationList avatarAnimations { get; set; }

		[Inject]
		public IRewardDic rewardDic { get; set; }

		[Inject]
		public IPitayaService pitaya { get; set; }

		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }

		[Inject]
		public ResumeMypageDragSignal resumeMypageDrag { get; set; }

		[Inject]
		public ShowMypageRecipeAniSignal showMypageRecipeAni { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		/// <summary>
		/// The recipe each visiting character plays on the page now.
		/// </summary>
		private readonly Dictionary<int, IMP_RecipeWeight> _visitorRecipes = new Dictionary<int, IMP_RecipeWeight>();

		protected override void WireUp()
		{
			view.onBack += OnBack;
			view.onSave += OnSave;
			view.onShare += OnShare;
			view.onRecipe += OnRecipe;
			view.onTantou += OnTantou;
			view.onChangeBg += OnChangeBg;
			view.onClickRecipeAnimation += OnClickRecipeAnimation;
			view.onClickAvatarReward += OnClickAvatarReward;
			view.onResetData += OnResetData;
			view.onGacha += OnGacha;
			view.onTestAnimation += OnTestAnimation;
			resumeMypageDrag.AddListener(view.ResumeDrag);
		}

		protected override void TearDown()
		{
			view.onBack -= OnBack;
			view.onSave -= OnSave;
			view.onShare -= OnShare;
			view.onRecipe -= OnRecipe;
			view.onTantou -= OnTantou;
			view.onChangeBg -= OnChangeBg;
			view.onClickRecipeAnimation -= OnClickRecipeAnimation;
			view.onClickAvatarReward -= OnClickAvatarReward;
			view.onResetData -= OnResetData;
			view.onGacha -= OnGacha;
			view.onTestAnimation -= OnTestAnimation;
			resumeMypageDrag.RemoveListener(view.ResumeDrag);
		}

		public override void RefreshView()
		{
			audioService.Play(AudioId.MenuAppearance, true);
			view.item_upper_limit = ITEM_UPPER_LIMIT;
			view.bgThums = GetBgThumbs();
			view.currentBgID = LoadBackground(bgDic);
			view.newBg = 0;
			view.newItem = user.myPageData.newItem;
			view.allItemsOfBg = GetItemsOfBg();
			view.selectItems = LoadItems(view.allItemsOfBg);
			FillTantouTalk(view.currentBgID);
			view.Refresh();
			ShowPage();
		}

		#region Saved state

		/// <summary>
		/// The saved background, else the first one.
		/// </summary>
		public static int LoadBackground(IMP_bgDic backgrounds)
		{
			int saved;
			if (int.TryParse(PlayerPrefs.GetString(BACKGROUND_KEY, string.Empty), out saved) && backgrounds.bgDic.ContainsKey(saved))
			{
				return saved;
			}
			List<int> ids = new List<int>(backgrounds.bgDic.Keys);
			ids.Sort();
			return ids.Count > 0 ? ids[0] : 0;
		}

		public static List<int> LoadIntList(string key)
		{
			List<int> list = new List<int>();
			foreach (string part in PlayerPrefs.GetString(key, string.Empty).Split(','))
			{
				int value;
				if (int.TryParse(part, out value))
				{
					list.Add(value);
				}
			}
			return list;
		}

		public static void SaveIntList(string key, List<int> list)
		{
			PlayerPrefs.SetString(key, string.Join(",", list));
		}

		/// <summary>
		/// The saved items that are still among the page's items, at most ITEM_UPPER_LIMIT.
		/// </summary>
		private List<int> LoadItems(List<IAvatarItem> itemsOfBg)
		{
			List<int> items = new List<int>();
			foreach (int id in LoadIntList(ITEMS_KEY))
			{
				if (items.Count < ITEM_UPPER_LIMIT && !items.Contains(id) && itemsOfBg.Exists(item => item.id == id))
				{
					items.Add(id);
				}
			}
			return items;
		}

		#endregion

		#region Page

		private List<KeyValuePair<int, string>> GetBgThumbs()
		{
			List<int> ids = new List<int>(bgDic.bgDic.Keys);
			ids.Sort();
			List<KeyValuePair<int, string>> thumbs = new List<KeyValuePair<int, string>>();
			foreach (int id in ids)
			{
				thumbs.Add(new KeyValuePair<int, string>(id, bgDic.bgDic[id].icon_name));
			}
			return thumbs;
		}

		/// <summary>
		/// The gacha items the player owns that can be placed on the page (they have an mp_item
		/// entry).
		/// </summary>
		private List<IAvatarItem> GetItemsOfBg()
		{
			List<int> placeable = new List<int>();
			foreach (int id in user.gachaData.GetAllItems())
			{
				if (itemWeightDic.itemWeightDic.ContainsKey(id))
				{
					placeable.Add(id);
				}
			}
			return avatarItemDic.GetAvatarGotItems(placeable);
		}

		private void ShowPage()
		{
			int bg = view.currentBgID;
			if (!bgDic.bgDic.ContainsKey(bg))
			{
				return;
			}
			view.SetBg(bg.ToString());
			view.ClearItems();
			view.ClearAvatars();
			_visitorRecipes.Clear();

			List<int> visitors = view.selectItems.Count > 0 ? ChooseVisitors(bg, view.selectItems) : new List<int>();
			if (visitors.Count == 0)
			{
				view.isShowAvatar = false;
				view.ArrangeItems(view.selectItems);
				view.SetTantou(GetTantou(bg, view.selectItems));
				return;
			}

			view.isShowAvatar = true;
			view.ClearTantouAvatar();
			List<int> seen = LoadIntList(SEEN_RECIPES_KEY);
			foreach (int avatarID in visitors)
			{
				IMP_RecipeWeight recipe = FindRecipe(avatarID, bg, view.selectItems);
				IAvatarAnimation animation = recipe != null ? avatarAnimations.GetAnimationByID(recipe.aninamtion_id) : null;
				if (animation == null)
				{
					animation = avatarAnimations.GetAnimationOfType(avatarID, user.avatarData.GetItemIDOfAvatar(avatarID), 0, IDLE);
				}
				if (animation == null)
				{
					continue;
				}
				int recipeID = 0;
				int reward = 0;
				if (recipe != null)
				{
					_visitorRecipes[avatarID] = recipe;
					bool isNew = recipe.GetItemIDs().Count > 0 && !seen.Contains(recipe.recipe_id);
					recipeID = isNew ? recipe.recipe_id : 0;
					reward = !isNew && HasPrizeLeft(recipe) ? recipe.prize_id : 0;
				}
				view.SetAvatarAnimation(avatarID, user.avatarData.GetItemIDOfAvatar(avatarID), animation, GetForbidden(animation.id, bg), recipeID, reward);
			}
		}

		/// <summary>
		/// Each owned character of the background comes with its base chance (init_percent) plus
		/// the weight of every placed item linked to it, out of 100; the most frequent characters
		/// (appear_weight) first, at most MAX_VISITORS.
		/// </summary>
		private List<int> ChooseVisitors(int bg, List<int> items)
		{
			List<IMP_AvatarWeight> candidates = GetAvatarsOfBg(bg);
			candidates.Sort((a, b) => b.appear_weight.CompareTo(a.appear_weight));
			List<int> visitors = new List<int>();
			foreach (IMP_AvatarWeight candidate in candidates)
			{
				if (visitors.Count >= MAX_VISITORS || !user.avatarData.IsGotAvatar(candidate.avatar_id) || visitors.Contains(candidate.avatar_id))
				{
					continue;
				}
				int chance = candidate.init_percent + GetItemWeight(candidate.avatar_id, items);
				if (Random.Range(0, 100) < chance)
				{
					visitors.Add(candidate.avatar_id);
				}
			}
			return visitors;
		}

		/// <summary>
		/// The characters the placed items attract (owned ones only), else the owned characters of
		/// the background.
		/// </summary>
		private List<int> GetTantou(int bg, List<int> items)
		{
			List<int> tantou = new List<int>();
			foreach (int itemID in items)
			{
				IMP_ItemWeight weight;
				if (!itemWeightDic.itemWeightDic.TryGetValue(itemID, out weight))
				{
					continue;
				}
				AddTantou(tantou, weight.avatar_1);
				AddTantou(tantou, weight.avatar_2);
			}
			if (tantou.Count == 0)
			{
				foreach (IMP_AvatarWeight candidate in GetAvatarsOfBg(bg))
				{
					AddTantou(tantou, candidate.avatar_id);
				}
			}
			return tantou;
		}

		private void AddTantou(List<int> tantou, int avatarID)
		{
			if (avatarID > 0 && tantou.Count < MAX_TANTOU && !tantou.Contains(avatarID) && user.avatarData.IsGotAvatar(avatarID))
			{
				tantou.Add(avatarID);
			}
		}

		private int GetItemWeight(int avatarID, List<int> items)
		{
			int total = 0;
			foreach (int itemID in items)
			{
				IMP_ItemWeight weight;
				if (!itemWeightDic.itemWeightDic.TryGetValue(itemID, out weight))
				{
					continue;
				}
				if (weight.avatar_1 == avatarID)
				{
					total += weight.avatar_weight_1;
				}
				if (weight.avatar_2 == avatarID)
				{
					total += weight.avatar_weight_2;
				}
			}
			return total;
		}

		/// <summary>
		/// The tantou's lines: the hints of the background's recipes not seen yet, else of all its
		/// recipes.
		/// </summary>
		private void FillTantouTalk(int bg)
		{
			view.tantouTalk.Clear();
			List<int> seen = LoadIntList(SEEN_RECIPES_KEY);
			List<IMP_RecipeWeight> recipes = GetRecipesOfBg(bg);
			foreach (IMP_RecipeWeight recipe in recipes)
			{
				if (!seen.Contains(recipe.recipe_id))
				{
					AddTalk(recipe.desc);
				}
			}
			if (view.tantouTalk.Count == 0)
			{
				foreach (IMP_RecipeWeight recipe in recipes)
				{
					AddTalk(recipe.desc);
				}
			}
			if (view.tantouTalk.Count == 0)
			{
				AddTalk("mp_recipe_desc_idle");
			}
		}

		private void AddTalk(string key)
		{
			string text = localizationService.GetText(key);
			if (!string.IsNullOrEmpty(text) && !view.tantouTalk.Contains(text))
			{
				view.tantouTalk.Add(text);
			}
		}

		#endregion

		#region Config lookups

		private List<IMP_AvatarWeight> GetAvatarsOfBg(int bg)
		{
			try
			{
				return avatarWeightDic.GetAvatarsOfBg(bg);
			}
			catch (KeyNotFoundException)
			{
				return new List<IMP_AvatarWeight>();
			}
		}

		private List<IMP_RecipeWeight> GetRecipesOfBg(int bg)
		{
			try
			{
				return new List<IMP_RecipeWeight>(recipeDic.GetRecipesOfBG(bg));
			}
			catch (KeyNotFoundException)
			{
				return new List<IMP_RecipeWeight>();
			}
		}

		/// <summary>
		/// The character's first recipe on this background whose items are all placed (a recipe
		/// without items always fits).
		/// </summary>
		private IMP_RecipeWeight FindRecipe(int avatarID, int bg, List<int> items)
		{
			foreach (IMP_RecipeWeight recipe in GetRecipesOfBg(bg))
			{
				if (recipe.avatar_id != avatarID)
				{
					continue;
				}
				List<int> needed = recipe.GetItemIDs();
				if (needed.TrueForAll(items.Contains))
				{
					return recipe;
				}
			}
			return null;
		}

		private IMP_RecipeWeight GetRecipe(int recipeID)
		{
			try
			{
				return recipeDic.GetRecipeByID(recipeID);
			}
			catch (KeyNotFoundException)
			{
				return null;
			}
		}

		private List<int> GetForbidden(int animationID, int bg)
		{
			IMP_Position_Forbidden forbidden = forbiddenDic.GetForbiddenPosition(animationID, bg);
			return forbidden != null ? forbidden.GetForbiddenPos() : null;
		}

		#endregion

		#region Prizes

		/// <summary>
		/// A recipe pays its prize at most prize_limit times.
		/// </summary>
		private static bool HasPrizeLeft(IMP_RecipeWeight recipe)
		{
			if (recipe.prize_id <= 0)
			{
				return false;
			}
			int taken = LoadIntList(PRIZES_KEY).FindAll(id => id == recipe.recipe_id).Count;
			return taken < recipe.prize_limit;
		}

		private void PayPrize(IMP_RecipeWeight recipe)
		{
			if (recipe == null || !HasPrizeLeft(recipe))
			{
				return;
			}
			IReward reward = rewardDic.GetItemByID(recipe.prize_id);
			if (reward == null)
			{
				return;
			}
			List<int> prizes = LoadIntList(PRIZES_KEY);
			prizes.Add(recipe.recipe_id);
			SaveIntList(PRIZES_KEY, prizes);

			string storeKey = "Mypage" + recipe.recipe_id;
			switch (reward.type)
			{
				case 0:
					pitaya.syncEcnomicLaw(user.HandleCurrency(reward.num), storeKey);
					break;
				case 1:
					user.energy += reward.num;
					break;
				case 2:
					pitaya.syncEcnomicLaw(user.HandleCoin(0, 0, reward.num), storeKey);
					break;
				case 3:
					user.gachaData.gachaTicket += reward.num;
					break;
				case 4:
				case 5:
					user.friendPoint += reward.num;
					break;
			}
			saveUser.Dispatch(false);

			commonConfirmContext.Reset();
			commonConfirmContext.descLabel = localizationService.GetText(reward.desc_key);
			commonConfirmContext.icon = reward.icon;
			commonConfirmContext.num = reward.num;
			commonConfirmContext.btnLabel = localizationService.GetText("code_ok");
			commonConfirmContext.state = CommonConfirmState.REWARD;
			managedViewEvent.Dispatch(CMD_SHOW_COMMON_VIEW);
		}

		#endregion

		#region View events

		private void OnBack()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch(_screenId + UI_EVENT_CLOSE);
		}

		private void OnSave()
		{
			SaveIntList(ITEMS_KEY, view.selectItems);
			PlayerPrefs.SetString(BACKGROUND_KEY, view.currentBgID.ToString());
			user.myPageData.newItem = 0;
			saveUser.Dispatch(false);
		}

		private void OnShare(SocialType socialType)
		{
			audioService.Play(AudioId.NeutralButton, true);
			pitaya.shareScreenShot(socialType, localizationService.GetText(LocalizationKey.FB_SHARE_MYPAGE_MESSAGE_), string.Empty);
		}

		private void OnRecipe()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch("!ShowMypageRecipe");
		}

		private void OnTantou()
		{
			view.SetTantou(GetTantou(view.currentBgID, view.selectItems));
		}

		private void OnChangeBg(int bg)
		{
			PlayerPrefs.SetString(BACKGROUND_KEY, bg.ToString());
			SaveIntList(ITEMS_KEY, view.selectItems);
			FillTantouTalk(bg);
		}

		private void OnClickRecipeAnimation(int recipeID)
		{
			IMP_RecipeWeight recipe = GetRecipe(recipeID);
			if (recipe == null)
			{
				return;
			}
			List<int> seen = LoadIntList(SEEN_RECIPES_KEY);
			if (!seen.Contains(recipeID))
			{
				seen.Add(recipeID);
				SaveIntList(SEEN_RECIPES_KEY, seen);
			}
			IAvatarAnimation animation = avatarAnimations.GetAnimationByID(recipe.aninamtion_id);
			if (animation != null)
			{
				managedViewEvent.Dispatch("!ShowMypageRecipeAni");
				showMypageRecipeAni.Dispatch(recipe.avatar_id, recipe.GetItemIDs(), animation);
			}
			PayPrize(recipe);
			FillTantouTalk(view.currentBgID);
		}

		private void OnClickAvatarReward(int avatarID)
		{
			IMP_RecipeWeight recipe;
			if (_visitorRecipes.TryGetValue(avatarID, out recipe))
			{
				PayPrize(recipe);
			}
		}

		/// <summary>
		/// The page was changed and left: the characters choose new places next time.
		/// </summary>
		private void OnResetData()
		{
			view.last_avatar_pos_map.Clear();
		}

		private void OnGacha()
		{
			audioService.Play(AudioId.NeutralButton, true);
			managedViewEvent.Dispatch("!ShowGacha");
		}

		/// <summary>
		/// Test button: every recipe of the background plays at once.
		/// </summary>
		private void OnTestAnimation()
		{
			int bg = view.currentBgID;
			foreach (IMP_RecipeWeight recipe in GetRecipesOfBg(bg))
			{
				IAvatarAnimation animation = avatarAnimations.GetAnimationByID(recipe.aninamtion_id);
				if (animation != null)
				{
					view.SetAvatarAnimationTest(recipe.avatar_id, recipe.GetItemIDs(), animation, GetForbidden(animation.id, bg), 0, 0);
				}
			}
		}

		#endregion
	}
}
