/*
 * Connects the companion signals and the view's default-animation request to the view, resolving
 * the current fight avatar afresh on each use. OnRegister subscribes and builds the avatar at
 * once; OnRemove unsubscribes from the same three signals. A refresh and an animation change find
 * the avatar, its items and its mini id the same way before asking avatarAnimations for the named
 * animation.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Mediates the companion character shown during play: the player's fight avatar with its
	/// items. It moves where ShowCompanionCharacterSignal says, takes the expression of
	/// SetCompanionCharacterStateSignal and plays the animations of
	/// SetCompanionCharacterAnimationSignal ("idle", "skill", "combo", "aseru"), whose name the
	/// companion keeps as its currentState; the view asks for the default (idle) animation.
	/// </summary>
	public class CharacterMediator : ManagedMediator<ICharacterView>
	{
		private const string IDLE = "idle";

		[Inject]
		public ShowCompanionCharacterSignal showCompanionCharacter { get; set; }

		[Inject]
		public SetCompanionCharacterStateSignal setCompanionCharacterState { get; set; }

		[Inject]
		public SetCompanionCharacterAnimationSignal setCompanionCharacterAnimation { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public ICharacterInfoList characterInfoList { get; set; }

		[Inject]
		public IAvatarAnimationList avatarAnimations { get; set; }

		[Inject]
		public ICompanion companion { get; set; }

		public override void OnRegister()
		{
			showCompanionCharacter.AddListener(OnShowCompanionCharacter);
			setCompanionCharacterState.AddListener(OnSetCharacterState);
			setCompanionCharacterAnimation.AddListener(OnSetCharacterAnimation);
			// Builds the fight avatar's idle look at registration; with no avatarData or an
			// unknown avatar id nothing is built.
			RefreshAvatar();
			base.OnRegister();
		}

		public override void OnRemove()
		{
			showCompanionCharacter.RemoveListener(OnShowCompanionCharacter);
			setCompanionCharacterState.RemoveListener(OnSetCharacterState);
			setCompanionCharacterAnimation.RemoveListener(OnSetCharacterAnimation);
			base.OnRemove();
		}

		protected override void WireUp()
		{
			view.PlayDefaultAnimation += OnPlayDefaultAnimation;
			base.WireUp();
		}

		protected override void TearDown()
		{
			view.PlayDefaultAnimation -= OnPlayDefaultAnimation;
			base.TearDown();
		}

		private void OnShowCompanionCharacter(CharacterPosition position, float delay, System.Action callback)
		{
			view.SetCharacterPosition(position, delay, callback);
		}

		private void OnSetCharacterState(CharacterState state, bool once)
		{
			view.SetCharacterExpression(state, once);
		}

		private void OnSetCharacterAnimation(string animationName, bool loop)
		{
			// Set before the avatar lookup, so the companion keeps the name even when no avatar is
			// found and nothing plays.
			companion.currentState = animationName;
			ICharacterInfo avatar = GetAvatar();
			if (avatar == null)
			{
				return;
			}
			List<int> items = GetItems(avatar);
			int miniID = user.miniLevelData.GetMiniIDByAvatar(avatar);
			// A null animation leaves whatever the view's avatar is already playing.
			IAvatarAnimation animation = avatarAnimations.GetAnimationOfType(avatar.id, items, miniID, animationName);
			view.SetCompanionAnimation(items, miniID, animation, loop);
		}

		private void OnPlayDefaultAnimation()
		{
			// Looping idle lets the companion settle back after an expression shown once has
			// ended.
			OnSetCharacterAnimation(IDLE, true);
		}

		private void RefreshAvatar()
		{
			ICharacterInfo avatar = GetAvatar();
			if (avatar == null)
			{
				return;
			}
			List<int> items = GetItems(avatar);
			int miniID = user.miniLevelData.GetMiniIDByAvatar(avatar);
			IAvatarAnimation animation = avatarAnimations.GetAnimationOfType(avatar.id, items, miniID, IDLE);
			view.avatarID = avatar.id;
			view.RefreshAvatar(avatar, items, miniID, animation);
		}

		private ICharacterInfo GetAvatar()
		{
			// Null when avatarData is missing or its fight avatar id is not in the character list.
			return user.avatarData != null ? characterInfoList.GetCharacterByID(user.avatarData.currentFightAvatarID) : null;
		}

		private List<int> GetItems(ICharacterInfo avatar)
		{
			// Called only after GetAvatar found an avatar, so avatarData is set; a null item list
			// becomes an empty one.
			return user.avatarData.GetItemIDOfAvatar(avatar.id) ?? new List<int>();
		}
	}
}
