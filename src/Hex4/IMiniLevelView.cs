/*
 * Mini level screen. The view raises cancel, start, avatar and character-click events. The
 * mediator sets the start button state, level progress states, the animation state per mini id,
 * two labels, the avatar shown and its skills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IMiniLevelView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onCancel;
		event Action onStartMiniGame;
		event Action<int> onClickMiniChar;

		event Action onAvatar;

		void SetStartBtnState(bool value);
		void SetLevelsProgress(List<int> states);
		void RefreshMiniAniState(int miniID,int state);
		void SetLabels(string label1,string label2);

		void RefreshShowAvatar(ICharacterInfo avatar, IAvatarAnimation animationt);
		void RefreshSkill(ISkill nakedSkill, ISkill miniSkill, bool isGotMini);
	}
}
