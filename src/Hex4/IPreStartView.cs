/*
 * Declares the view used before a level begins, and it offers BeginLevel. It raises events for
 * start, cancel, avatar, dice, currency and coin purchase, UI update and avatar switch. It takes
 * write-only texts and values, exposes readable currency and coin pairs, and accepts objective
 * progress, stars, targets, skill and buff items, an avatar display and mini-level progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IPreStartView : IObjectivesView, IWireableView, IMediatableView
	{
		event Action onStart;
		event Action onCancel;
		event Action onAvatar;
		/// <summary>
		/// onDice carries an int, while every other event here carries no argument.
		/// </summary>
		event Action<int> onDice;
		event Action onBuyCurrency;
		event Action onBuyCoin;
		event Action onUpdateUI;
		event Action onSwitchAvatar;

		string titleText { set; }
		string buttonText { set; }
		string energyButtonText { set; }
		string energyAmountText { set; }
		string objectivesDescriptionText { set; }

		FacebookContainerView facebookContainer { get; }

		int energyAmount { set; }
		int avatarID { set; }
		string talkText { set; }
		string avatarSprite { set; }

		/// <summary>
		/// These four amounts can be both read and written, unlike the write-only texts and values
		/// above.
		/// </summary>
		int currency { get; set; }
		int castCurrency { get; set; }
		int coin { get; set; }
		int castCoin { get; set; }

		String itemdesc { get; set; }

		String switchBtText { set; }

		void SetStars (int stars);

		void SetFriendTargetScore (Sprite sprite, string text);

		void SetStarTarget (int currentStars, string text);

		void SetNoTarget ();

		void SetUseEnergy (bool useEnergy);

		void SetSkillItem (List<Custem_Level_Item> skillItems);

		/// <summary>
		/// Both selectedBuff and getSelectedBuff return a List&lt;int&gt;, and the interface does
		/// not say whether they return the same list.
		/// </summary>
		List<int> selectedBuff { get; }

		List<int> getSelectedBuff ();

		void SetBuffItem (Custem_Level_Item itemData);

		void RefreshShowAvatar (ICharacterInfo avatar, List<IAvatarItem> items, int miniID, IAvatarAnimation animation);

		void SetMiniLevelsProgress (List<int> states);

		void SetAvatatBtn (bool visible);

		void BeginLevel ();
	}
}
