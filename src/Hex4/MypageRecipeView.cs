using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The my page's recipe book: one row (MyPage_Recipe_Item, named after the recipe id) per
	/// recipe of the background, with the icons of the items it needs, its description, whether
	/// the player has it, and the character in the recipe's animation. Tapping a row sets
	/// clickRecipeID and clickRecipeOK and raises onClickRecipe.
	/// </summary>
	public class MypageRecipeView : WireableView, IMypageRecipeView
	{
		private const string AVATAR_PREFAB_PATH = "Prefabs/Avatar/";

		public event Action onCancel;
		public event Action onClickRecipe;
		public event Action onGacha;

		public UIGrid grid;
		public UIScrollView scrollView;
		public GameObject recipePrefab;
		public Vector3 avatarScale = Vector3.one;

		private bool _cleared = true;

		public int clickRecipeID { get; set; }
		public bool clickRecipeOK { get; set; }

		public override void Refresh()
		{
			gameObject.SetActive(true);
			UnlockUI();
		}

		/// <summary>
		/// Rows are added until Reposition lays them out; the next recipe starts a new list.
		/// </summary>
		public void AddRecipe(int recipeID, List<string> itemIcons, bool isRecipOK, int avatarID, List<int> items, int miniID, IAvatarAnimation animation, string desc)
		{
			if (grid == null || recipePrefab == null)
			{
				return;
			}
			if (_cleared)
			{
				NGUITools.DestroyChildren(grid.transform);
				_cleared = false;
			}
			GameObject go = NGUITools.AddChild(grid.gameObject, recipePrefab);
			go.name = recipeID.ToString();
			go.SetActive(true);
			MyPage_Recipe_Item row = go.GetComponent<MyPage_Recipe_Item>();
			if (row == null)
			{
				return;
			}
			row.recipeID = recipeID;
			row.isRecipeAniOK = isRecipOK;
			if (itemIcons != null && row.itemIcons != null && itemIcons.Count >= row.itemIcons.Length)
			{
				row.SetIcons(itemIcons);
			}
			else if (row.itemIcons != null)
			{
				for (int i = 0; i < row.itemIcons.Length; i++)
				{
					row.itemIcons[i].spriteName = itemIcons != null && i < itemIcons.Count ? itemIcons[i] : string.Empty;
				}
			}
			row.SetDesc(desc);
			row.SetState(isRecipOK);
			AddAvatar(row.avatarContainer, avatarID, items, miniID, animation);
		}

		public void Reposition()
		{
			_cleared = true;
			if (grid != null)
			{
				grid.Reposition();
			}
			if (scrollView != null)
			{
				scrollView.ResetPosition();
			}
		}

		public void OnClickRecipe(MyPage_Recipe_Item row)
		{
			if (row == null || onClickRecipe == null || !LockUI(0.4f))
			{
				return;
			}
			clickRecipeID = row.recipeID;
			clickRecipeOK = row.isRecipeAniOK;
			onClickRecipe();
		}

		public void OnCancel()
		{
			if (onCancel != null && LockUI(0.4f))
			{
				StartCoroutine(DelayInvoke(onCancel, 0f));
			}
		}

		public void OnGacha()
		{
			if (onGacha != null && LockUI(0.4f))
			{
				StartCoroutine(DelayInvoke(onGacha, 0f));
			}
		}

		private void AddAvatar(GameObject container, int avatarID, List<int> items, int miniID, IAvatarAnimation animation)
		{
			if (container == null || animation == null)
			{
				return;
			}
			GameObject prefab = Resources.Load(AVATAR_PREFAB_PATH + avatarID) as GameObject;
			if (prefab == null)
			{
				return;
			}
			GameObject go = NGUITools.AddChild(container, prefab);
			go.name = avatarID.ToString();
			go.transform.localScale = avatarScale;
			FrameAnimation frame = go.GetComponent<FrameAnimation>();
			if (frame != null)
			{
				frame.SetAnimationLayer(animation.GetFrameAnimation(items, miniID), 70, true);
			}
		}
	}
}
