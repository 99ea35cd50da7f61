/*
 * AddAnimation starts with Clear, so the container holds at most one clip, and a request that
 * cannot be loaded still removes the previous clip. OnCancel accepts a tap only when LockUI(0.4f)
 * allows it, then clears the clip from a coroutine and raises onCancel, which the mediator turns
 * into closing the screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GAF.Core;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Plays a recipe of the my page full screen: the recipe animation's body clip (a GAF movie
	/// from Resources/Prefabs/MyPage/Animation/) at the body layer's rate. Closing removes it.
	/// </summary>
	public class MypageRecipeAniView : WireableView, IMypageRecipeAniView
	{
		private const string ANIMATION_PATH = "Prefabs/MyPage/Animation/";

		public event Action onCancel;

		public GameObject avatarContainer;
		public int spriteLayerValue = 25;

		public void AddAnimation(int avatarID, List<int> items, IAvatarAnimation ani)
		{
			// Clearing before the checks means a second request replaces the shown clip instead of
			// stacking another child.
			Clear();
			if (avatarContainer == null || ani == null)
			{
				return;
			}
			IAnimationLayer body = ani.GetAnimationLayerByItemID(AvatarAnimation.BODY_ITEM_ID);
			GameObject prefab = body != null ? Resources.Load(ANIMATION_PATH + body.animationName) as GameObject : null;
			if (prefab == null)
			{
				return;
			}
			GameObject clip = NGUITools.AddChild(avatarContainer, prefab);
			clip.name = avatarID.ToString();
			GAFMovieClip movie = clip.GetComponent<GAFMovieClip>();
			if (movie != null)
			{
				// The prefab is only loaded when body is non-null, so body is set here; a rate of
				// 0 or below becomes 1 before the uint cast, e.g. fpaps 0 gives 1.
				movie.settings.targetFPS = (uint)Mathf.Max(1, body.fpaps);
				movie.settings.spriteLayerValue = spriteLayerValue;
			}
		}

		public void OnCancel()
		{
			if (!LockUI(0.4f))
			{
				return;
			}
			StartCoroutine(DelayInvoke(() =>
			{
				Clear();
				if (onCancel != null)
				{
					onCancel();
				}
			}, 0f));
		}

		private void Clear()
		{
			if (avatarContainer != null)
			{
				ResourcesReloadManager.RemoveAllGafMovies(avatarContainer);
				NGUITools.DestroyChildren(avatarContainer.transform);
			}
		}

		protected override void OnDestroy()
		{
			// The whole object's GAF movies are released before the base teardown runs.
			ResourcesReloadManager.RemoveAllGafMovies(gameObject);
			base.OnDestroy();
		}
	}
}
