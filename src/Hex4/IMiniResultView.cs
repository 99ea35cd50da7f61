/*
 * Mini game result screen that adds an avatar animation with item ids and sets icon, title and
 * description texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IMiniResultView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onCancel;

		event Action onAvatar;

		void AddAnimation(int avatarID, List<int> items, IAvatarAnimation ani);

		void SetMiniData(string icon, string title, string desc);
	}
}
