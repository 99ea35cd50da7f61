/*
 * UI animation view with fly animations for stars, hearts and a banner, an objective and item
 * intro, skill animations and an avatar head; OnClose and onFlyItemDone report back.
 */
using System;
using System.Collections.Generic;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IUIAnimation : IMediatableView
	{
		event Action OnClose;
		event Action<int> onFlyItemDone;
		void PlayStageStarFlyAni(int starNum);
		void PlayAppHeartFlyAni();
		void FlyBarnner ();
		void Reset ();
		void PlayRoundObjectiveAndItems (IList<ObjectiveProgress> progress, List<string> itemNames, List<int> itemIDs, ILevel level, IBuffDic buffDic);

		void PlaySkillAnimation (string animationName);
		void PlayCompanionSkillHead ();


		void SetAvatarHead (string avatarID);
	}

	/// <summary>
	/// Each member has an explicit value, so its number stays fixed even if members are reordered.
	/// </summary>
	public enum ITEM_FLY_ID
	{
		Moves = 0,
		Charge = 1,
		Companion = 2,
		Boosts = 3,
		Board = 4
	}
}
