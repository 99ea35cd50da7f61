/*
 * Recipe list dialog. AddRecipe adds one row with icons, ready state, avatar, items, mini id,
 * animation and description. The clicked recipe id and its ready state are read and written
 * through properties next to onClickRecipe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{

	public interface IMypageRecipeView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onCancel;
		event Action onClickRecipe;
		event Action onGacha;

		int clickRecipeID { get; set; }
		bool clickRecipeOK { get; set;}
		void AddRecipe(int recipeID, List<string> itemIcons, bool isRecipOK, int avatarID, List<int> items, int miniID, IAvatarAnimation animation, string desc);
		void Reposition();
	}
}
