/*
 * Recipe animation dialog that adds an avatar animation with item ids and raises cancel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{

	public interface IMypageRecipeAniView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onCancel;

		void AddAnimation(int avatarID, List<int> items, IAvatarAnimation ani);
	}
}
