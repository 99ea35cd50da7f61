/*
 * Declares a character view. It moves between positions with a delay and completion callback, and
 * switches expressions. It redraws from an ICharacterInfo with item ids, a mini id and an
 * animation, raises PlayDefaultAnimation, and exposes the isFullSet and avatarID properties.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface ICharacterView : IWireableView
	{
		event Action PlayDefaultAnimation;

		void SetCharacterPosition(CharacterPosition position, float delay, Action callback);
		void SetCharacterExpression(CharacterState state, bool once = false);
		void SetCompanionChargePosition(CharacterState state);
		void RefreshAvatar(ICharacterInfo avatar, List<int> items, int miniID, IAvatarAnimation animation);
		void SetCompanionAnimation(List<int> gotItems, int miniID, IAvatarAnimation animation, bool isLoop);

		bool isFullSet { get; set; }
		int avatarID { get; set; }
	}
}
