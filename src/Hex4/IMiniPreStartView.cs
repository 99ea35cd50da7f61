/*
 * Pre-start screen for mini games that also shows objectives. It raises start, cancel, dice, buy,
 * update and avatar-switch events. It receives texts, energy, stars, friend or star targets, skill
 * and buff items, level progress and the avatar to display. Currency and coin each have a current
 * and a cast amount, both readable and writable. Selected buffs can be read through the
 * selectedBuff property or through getSelectedBuff.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IMiniPreStartView : IObjectivesView, IWireableView,Strange.Mediators.IMediatableView
	{
		event Action onStart;
		event Action onCancel;
		event Action onAvatar; 

		/// <summary>
		/// Raised with an int chosen on the view.
		/// </summary>
		event Action<int> onDice;

		event Action onBuyCurrency;
		event Action onBuyCoin;
		event Action onUpdateUI;

		event Action onSwitchAvatar;

		string titleText  { set; }
		string buttonText  { set; }
		string energyButtonText  { set; }
		string energyAmountText  { set; }
		string objectivesDescriptionText  { set; }
		FacebookContainerView facebookContainer { get; }
		int energyAmount { set; }

		int avatarID { set; }
		string talkText { set; }
		string avatarSprite { set; }

		int currency { get; set; }
		int castCurrency { get; set; }

		int coin { get; set; }
		int castCoin { get; set; }

		string itemdesc { get; set; }

		string switchBtText { set; }

		void SetStars(int stars);
		void SetFriendTargetScore(Sprite sprite, string text);
		void SetStarTarget(int currentStars, string text);

		void SetNoTarget();

		void SetUseEnergy(bool useEnergy);
		void SetSkillItem(List<Custem_Level_Item> skillItems);
		List<int> selectedBuff { get; }
		List<int> getSelectedBuff();
		void SetBuffItem(Custem_Level_Item itemData);

		void RefreshShowAvatar(ICharacterInfo avatar, List<IAvatarItem> items, int miniID, IAvatarAnimation animation);
	
		void SetMiniLevelsProgress(List<int> states);

		void SetAvatatBtn(bool visible);
	}
}
