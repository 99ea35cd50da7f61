using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The mini level screen: the mini character of the map corner with its three runs (done,
	/// next, still empty), the character it belongs to in its idle animation, the character's own
	/// skill beside the mini's, and the start button. Mini characters on the screen are named
	/// after their ids; tapping one raises onClickMiniChar with it.
	/// </summary>
	public class MiniLevelView : WireableView, IMiniLevelView
	{
		private const string AVATAR_PREFAB_PATH = "Prefabs/Avatar/";
		private const string MINI_STATE = "state";

		public event Action onCancel;
		public event Action onStartMiniGame;
		public event Action<int> onClickMiniChar;
		public event Action onAvatar;

		public UIButton startButton;
		public UILabel label1;
		public UILabel label2;

		/// <summary>
		/// One per run: runDone[i] while run i is done, runNext[i] while it is the next one.
		/// </summary>
		public GameObject[] runDone;
		public GameObject[] runNext;

		/// <summary>
		/// Holds the mini characters, each named after its mini id and animated by the "state"
		/// integer of its Animator.
		/// </summary>
		public GameObject miniCharRoot;

		public GameObject avatarContainer;
		public Vector3 avatarScale = Vector3.one;

		public UILabel nakedSkillName;
		public UILabel nakedSkillDesc;
		public UISprite nakedSkillIcon;
		public UILabel miniSkillName;
		public UILabel miniSkillDesc;
		public UISprite miniSkillIcon;
		public GameObject miniSkillGot;
		public GameObject miniSkillNotGot;

		public void SetStartBtnState(bool value)
		{
			if (startButton != null)
			{
				startButton.isEnabled = value;
			}
		}

		public void SetLevelsProgress(List<int> states)
		{
			for (int i = 0; runDone != null && i < runDone.Length; i++)
			{
				int state = states != null && i < states.Count ? states[i] : -1;
				NGUITools.SetActive(runDone[i], state == 1);
				if (runNext != null && i < runNext.Length)
				{
					NGUITools.SetActive(runNext[i], state == 0);
				}
			}
		}

		public void RefreshMiniAniState(int miniID, int state)
		{
			if (miniCharRoot == null)
			{
				return;
			}
			foreach (Transform child in miniCharRoot.GetComponentsInChildren<Transform>(true))
			{
				if (child.name != miniID.ToString())
				{
					continue;
				}
				Animator animator = child.GetComponent<Animator>();
				if (animator != null)
				{
					animator.SetInteger(MINI_STATE, state);
				}
			}
		}

		public void SetLabels(string text1, string text2)
		{
			if (label1 != null)
			{
				label1.text = text1;
			}
			if (label2 != null)
			{
				label2.text = text2;
			}
		}

		/// <summary>
		/// The character's frame avatar (Resources/Prefabs/Avatar/&lt;id&gt;) in the animation's
		/// layers; a character without a prefab shows nothing.
		/// </summary>
		public void RefreshShowAvatar(ICharacterInfo avatar, IAvatarAnimation animation)
		{
			if (avatarContainer == null)
			{
				return;
			}
			ResourcesReloadManager.RemoveAllGafMovies(avatarContainer);
			NGUITools.DestroyChildren(avatarContainer.transform);
			if (avatar == null)
			{
				return;
			}
			GameObject prefab = Resources.Load(AVATAR_PREFAB_PATH + avatar.id) as GameObject;
			if (prefab == null)
			{
				return;
			}
			GameObject go = NGUITools.AddChild(avatarContainer, prefab);
			go.name = avatar.id.ToString();
			go.transform.localScale = avatarScale;
			FrameAnimation frame = go.GetComponent<FrameAnimation>();
			if (frame != null && animation != null)
			{
				frame.SetAnimationLayer(animation.GetFrameAnimation(avatar.getItemsID(), avatar.miniChar), 70, true);
			}
		}

		public void RefreshSkill(ISkill nakedSkill, ISkill miniSkill, bool isGotMini)
		{
			ShowSkill(nakedSkill, nakedSkillName, nakedSkillDesc, nakedSkillIcon);
			ShowSkill(miniSkill, miniSkillName, miniSkillDesc, miniSkillIcon);
			NGUITools.SetActive(miniSkillGot, isGotMini);
			NGUITools.SetActive(miniSkillNotGot, !isGotMini);
		}

		public void OnCancel()
		{
			Delay(onCancel);
		}

		public void OnStart()
		{
			Delay(onStartMiniGame);
		}

		public void OnAvatar()
		{
			Delay(onAvatar);
		}

		public void OnClickMiniChar(GameObject miniChar)
		{
			int miniID;
			if (miniChar != null && onClickMiniChar != null && int.TryParse(miniChar.name.Trim(), out miniID))
			{
				onClickMiniChar(miniID);
			}
		}

		private void Delay(Action action)
		{
			if (action == null || !LockUI(0.4f))
			{
				return;
			}
			StartCoroutine(DelayInvoke(action, 0));
		}

		private static void ShowSkill(ISkill skill, UILabel nameLabel, UILabel descLabel, UISprite icon)
		{
			if (nameLabel != null)
			{
				nameLabel.text = skill != null ? skill.name : string.Empty;
			}
			if (descLabel != null)
			{
				descLabel.text = skill != null ? skill.detail : string.Empty;
			}
			if (icon != null)
			{
				icon.spriteName = skill != null ? skill.icon : string.Empty;
			}
		}
	}
}
