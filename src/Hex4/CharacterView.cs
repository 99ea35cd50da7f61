using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The companion character shown during play (Prefabs/UI/NGUI/CharacterScreen): the player's
	/// fight avatar (its prefab Prefabs/Avatar/ID with its frame animation) in the container, moved
	/// to the character's position (off hides it) after a delay, with the expression it is told to
	/// show; an expression shown once is followed by the default animation.
	/// </summary>
	public class CharacterView : WireableView, ICharacterView
	{
		public GameObject character;
		/// <summary>
		/// Where the character stands, by CharacterPosition (off, bottom, middle, top).
		/// </summary>
		public Transform[] characterPositions;
		public Transform avatarContainer;
		/// <summary>
		/// Plays the expression: its integer "state" is the CharacterState.
		/// </summary>
		public Animator expressionAnimator;
		public float expressionDuration = 1f;

		private FrameAnimation _avatar;

		public event Action PlayDefaultAnimation;

		public bool isFullSet { get; set; }
		public int avatarID { get; set; }

		public void SetCharacterPosition(CharacterPosition position, float delay, Action callback)
		{
			StartCoroutine(MoveCharacter(position, delay, callback));
		}

		public void SetCharacterExpression(CharacterState state, bool once = false)
		{
			expressionAnimator.SetInteger("state", (int)state);
			if (once)
			{
				StartCoroutine(DelayInvoke(OnExpressionEnd, expressionDuration));
			}
		}

		public void SetCompanionChargePosition(CharacterState state)
		{
			SetCharacterExpression(state);
		}

		public void RefreshAvatar(ICharacterInfo avatar, List<int> items, int miniID, IAvatarAnimation animation)
		{
			NGUITools.DestroyChildren(avatarContainer);
			GameObject avatarObject = Instantiate(Resources.Load<GameObject>("Prefabs/Avatar/" + avatar.id));
			avatarObject.name = avatar.id.ToString();
			avatarObject.transform.SetParent(avatarContainer, false);
			_avatar = avatarObject.GetComponent<FrameAnimation>();
			SetCompanionAnimation(items, miniID, animation, true);
		}

		/// <summary>
		/// An avatar without an animation of that name keeps the one it plays.
		/// </summary>
		public void SetCompanionAnimation(List<int> gotItems, int miniID, IAvatarAnimation animation, bool isLoop)
		{
			if (animation != null)
			{
				_avatar.SetAnimationLayer(animation.GetFrameAnimation(gotItems, miniID), 70, isLoop);
			}
		}

		private IEnumerator MoveCharacter(CharacterPosition position, float delay, Action callback)
		{
			yield return new WaitForSeconds(delay);
			bool visible = position != CharacterPosition.off;
			character.SetActive(visible);
			if (visible)
			{
				character.transform.position = characterPositions[(int)position].position;
			}
			if (callback != null)
			{
				callback();
			}
		}

		private void OnExpressionEnd()
		{
			expressionAnimator.SetInteger("state", (int)CharacterState.idle);
			if (PlayDefaultAnimation != null)
			{
				PlayDefaultAnimation();
			}
		}
	}
}
