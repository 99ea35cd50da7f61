/*
 * Personal page where items and avatars are arranged over a chosen background. The view raises
 * back, save, share, recipe, tantou, background change, recipe animation, reward, reset, gacha and
 * test events. The mediator sets the background, thumbnails, items and avatar animations with
 * forbidden positions. Selected items, background items, the item limit and new background or item
 * markers are shared as properties. Separate clear methods remove items, avatars or the tantou
 * avatar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pitaya.Services;

namespace Alsanor.Hex4
{
	public interface IMypageView : IWireableView, Strange.Mediators.IMediatableView
	{
		
		event Action onBack;
		event Action onSave;
		event Action<SocialType> onShare;
		event Action onRecipe;
		event Action onTantou;
		event Action<int> onChangeBg;
		event Action<int> onClickRecipeAnimation;

		event Action<int> onClickAvatarReward;
		event Action onResetData;
		event Action onGacha;
		event Action onTestAnimation;

		void SetBg(string bg_name);

		void ArrangeItemsByName(List<string> itemIcon);

		void SetBGThumbs(List<KeyValuePair<int, string>> bgThumbs, int currentbg);

		/// <summary>
		/// SetAvatarAnimationTest below takes the same parameters.
		/// </summary>
		void SetAvatarAnimation(int avatar_id, List<int> items, IAvatarAnimation animation, List<int> forbiddenPos, int recipeID, int reward);
		void SetAvatarAnimationTest(int avatar_id, List<int> items, IAvatarAnimation animation, List<int> forbiddenPos, int recipeID, int reward);

		List<int> selectItems{ get; set; }
		List<IAvatarItem> allItemsOfBg { get; set; } 
		List<KeyValuePair<int, string>> bgThums { get; set; }
		Dictionary<int, string> last_avatar_pos_map { get;}
		int currentBgID { get; set; }

		int item_upper_limit { get; set; }
		List<string> tantouTalk { get; }
		int newBg { get; set; }
		int newItem { get; set; }
		bool isShowAvatar { get; set; }
		void ResumeDrag();

		void SetTantou(List<int> avatar_ids);

		void GiveUpAward();

		void SetSpecialAnimation(IAvatarAnimation animation, List<int> forbiddenPos);
		void ArrangeItems(List<int> items);
		void ClearItems();
		void ClearAvatars();
		void ClearTantouAvatar();
	}
}
