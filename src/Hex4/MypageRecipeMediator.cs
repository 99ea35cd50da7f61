/*
 * RefreshView reads the background and seen-recipe list that MypageMediater keeps in PlayerPrefs,
 * so the book shows the background last saved or changed on the page. OnClickRecipe looks the
 * clicked id up again and picks between the full screen animation and a hint dialog from
 * view.clickRecipeOK. Both the gacha and the close paths dispatch ResumeMypageDragSignal first.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Drives the my page's recipe book ("!ShowMypageRecipe"): one row per recipe of the page's
	/// background with the pictures of its items, its hint, the character in the recipe's
	/// animation, and whether the player has seen it on the page. A seen recipe plays again full
	/// screen ("!ShowMypageRecipeAni"); an unseen one repeats its hint. Closing the book lets the
	/// page be dragged again (ResumeMypageDragSignal).
	/// </summary>
	public class MypageRecipeMediator : ManagedMediator<IMypageRecipeView>
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public IMP_bgDic bgDic { get; set; }

		[Inject]
		public IMP_RecipeWeightDic recipeDic { get; set; }

		[Inject]
		public IMP_ItemWeightDic itemWeightDic { get; set; }

		[Inject]
		public IAvatarAnimationList avatarAnimations { get; set; }

		[Inject]
		public ICharacterInfoList characterInfoList { get; set; }

		[Inject]
		public ICommonConfirm commonConfirmContext { get; set; }

		[Inject]
		public ShowMypageRecipeAniSignal showMypageRecipeAni { get; set; }

		[Inject]
		public ResumeMypageDragSignal resumeMypageDrag { get; set; }

		protected override void WireUp()
		{
			view.onCancel += OnCancel;
			view.onClickRecipe += OnClickRecipe;
			view.onGacha += OnGacha;
		}

		protected override void TearDown()
		{
			view.onCancel -= OnCancel;
			view.onClickRecipe -= OnClickRecipe;
			view.onGacha -= OnGacha;
		}

		public override void RefreshView()
		{
			audioService.Play(AudioId.MenuAppearance, true);
			// With no valid saved background this is the lowest background id, the same one the
			// page falls back to.
			int bg = MypageMediater.LoadBackground(bgDic);
			List<int> seen = MypageMediater.LoadIntList(MypageMediater.SEEN_RECIPES_KEY);
			foreach (IMP_RecipeWeight recipe in GetRecipesOfBg(bg))
			{
				List<int> items = recipe.GetItemIDs();
				List<string> icons = new List<string>();
				foreach (int itemID in items)
				{
					IMP_ItemWeight weight;
					// Icons stay aligned by index with items: an item with no mp_item entry gets
					// an empty picture name, e.g. items [3, 7] with 7 missing give icons [picture
					// of 3, ""].
					icons.Add(itemWeightDic.itemWeightDic.TryGetValue(itemID, out weight) ? weight.picture : string.Empty);
				}
				ICharacterInfo avatar = characterInfoList.GetCharacterByID(recipe.avatar_id);
				int miniID = user.miniLevelData.GetMiniIDByAvatar(avatar);
				// The seen flag is whether the id is in the saved list; the animation passed may
				// be null when the recipe's animation id is unknown.
				view.AddRecipe(recipe.recipe_id, icons, seen.Contains(recipe.recipe_id), recipe.avatar_id, items, miniID,
					avatarAnimations.GetAnimationByID(recipe.aninamtion_id), localizationService.GetText(recipe.desc));
			}
			// Reposition runs once, after every row has been added.
			view.Reposition();
			view.Refresh();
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

		private void OnClickRecipe()
		{
			audioService.Play(AudioId.NeutralButton, true);
			IMP_RecipeWeight recipe;
			try
			{
				// An id missing from the dictionary throws KeyNotFoundException; the tap then only
				// plays its sound.
				recipe = recipeDic.GetRecipeByID(view.clickRecipeID);
			}
			catch (KeyNotFoundException)
			{
				return;
			}

			IAvatarAnimation animation = avatarAnimations.GetAnimationByID(recipe.aninamtion_id);
			// Both checks are needed: a seen recipe whose animation cannot be found falls through
			// to the hint dialog.
			if (view.clickRecipeOK && animation != null)
			{
				// The screen opens before the signal because MypageRecipeAniMediator adds its
				// listener in WireUp; a signal sent earlier would have no listener.
				managedViewEvent.Dispatch("!ShowMypageRecipeAni");
				showMypageRecipeAni.Dispatch(recipe.avatar_id, recipe.GetItemIDs(), animation);
				return;
			}
			commonConfirmContext.Reset();
			commonConfirmContext.descLabel = localizationService.GetText(recipe.desc);
			commonConfirmContext.btnLabel = localizationService.GetText("code_ok");
			commonConfirmContext.state = CommonConfirmState.ConfirmOnly;
			managedViewEvent.Dispatch(CMD_SHOW_COMMON_VIEW);
		}

		private void OnGacha()
		{
			audioService.Play(AudioId.NeutralButton, true);
			// The book itself is not closed here; only the page's drag is resumed before the gacha
			// opens.
			resumeMypageDrag.Dispatch();
			managedViewEvent.Dispatch("!ShowGacha");
		}

		private void OnCancel()
		{
			audioService.Play(AudioId.NeutralButton, true);
			resumeMypageDrag.Dispatch();
			managedViewEvent.Dispatch(_screenId + UI_EVENT_CLOSE);
		}
	}
}
