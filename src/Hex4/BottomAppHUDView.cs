/*
 * Holds the bottom HUD widgets and exposes one event per button for its mediator. The mediator
 * pushes state in through setters such as UnlockEntry, SetStarNum and RefreshMissionNum.
 * puzzleLock and gachaLock are set by UnlockEntry and then hide the puzzle-new, gacha-tip and
 * gacha-activity markers while an entry is locked. Most button handlers first require a subscriber
 * and NGUIMask's LockUI(1f) to return true, then raise the event through the DelayInvoke
 * coroutine.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace Alsanor.Hex4
{
	public class BottomAppHUDView : WireableView, IBottomAppHUDView
	{
		public GameObject mail;

		public GameObject gachaButton;

		public GameObject avatarButton;

		public GameObject newAvatarTip;

		public GameObject friendButton;

		public GameObject settingButton;

		public GameObject puzzleButton;

		public GameObject missionButton;

		public GameObject gachaMask;

		public GameObject puzzleMask;

		public MailView mailView;

		public MissionView missionView;

		public GameObject newTip;

		public UILabel starNumLabel;

		public UISprite themeBg;

		public UILabel themeNameLabel;

		public UITexture currentAvatar;

		public GameObject gachaTip;

		public UILabel num_label;

		public GameObject num_tip;

		public GameObject ten_plus;

		public GameObject gachaActivity;

		public GameObject puzzleNew;

		/// <summary>
		/// Set only by UnlockEntry; until it runs, both flags stay false and no marker is
		/// suppressed.
		/// </summary>
		private bool puzzleLock;

		private bool gachaLock;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action onShowInbox;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action onShowBoostShop;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action onGacha;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action onMission;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action onAvatar;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action onPuzzle;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action onFriend;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action onSetting;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action checkMypage;

		public void Start()
		{
			// The child mail and mission views are mediated here, when the HUD starts.
			Mediate(mailView);
			Mediate(missionView);
			NGUITools.SetActive(base.gameObject, true);
		}

		private void OnEnable()
		{
		}

		private void OnDisable()
		{
			// Unloads the loaded avatar texture and stops coroutines, so a button event still
			// waiting in DelayInvoke is dropped when the HUD is disabled.
			Resources.UnloadAsset(currentAvatar.mainTexture);
			StopAllCoroutines();
		}

		public void OnInbox()
		{
			if (onShowInbox != null)
			{
			}
		}

		public void SetActivity(IActivityConfig activity)
		{
			// The activity marker needs at least one active gacha promotion and an unlocked gacha
			// entry.
			gachaActivity.SetActive((activity.discountGacha || activity.rateUpAvatar > 0 || activity.creditUp) && !gachaLock);
		}

		public void SetPuzzleNew(bool hasNew)
		{
			puzzleNew.SetActive(hasNew && !puzzleLock);
		}

		public void OnBoostShop()
		{
			// A tap is ignored when no one listens or when LockUI returns false.
			if (onShowBoostShop != null && NGUIMask.CurrentInstance.LockUI(1f))
			{
				StartCoroutine(DelayInvoke(onShowBoostShop, 0f));
			}
		}

		public void ShowGachaTip(bool show)
		{
			if (gachaTip != null)
			{
				gachaTip.SetActive(show && !gachaLock);
			}
		}

		public void OnGacha()
		{
			if (onGacha != null && NGUIMask.CurrentInstance.LockUI(1f))
			{
				StartCoroutine(DelayInvoke(onGacha, 0f));
			}
		}

		public void OnAvatar()
		{
			if (onAvatar != null && NGUIMask.CurrentInstance.LockUI(1f))
			{
				// The new-avatar tip is cleared on tap, before the mediator opens the avatar
				// screen.
				SetAvatarTip(false);
				StartCoroutine(DelayInvoke(onAvatar, 0f));
			}
		}

		public void OnMission()
		{
			if (onMission != null && NGUIMask.CurrentInstance.LockUI(1f))
			{
				StartCoroutine(DelayInvoke(onMission, 0f));
			}
		}

		public void OnPuzzle()
		{
			if (onPuzzle != null && NGUIMask.CurrentInstance.LockUI(1f))
			{
				StartCoroutine(DelayInvoke(onPuzzle, 0f));
			}
		}

		public void OnFriend()
		{
			if (onFriend != null && NGUIMask.CurrentInstance.LockUI(1f))
			{
				StartCoroutine(DelayInvoke(onFriend, 0f));
			}
		}

		public void UnlockEntry(IUnlockConfigList config, int curr_level)
		{
			// An entry counts as locked when its unlock level is above the current level. For
			// example, gacha unlock 10 at level 8 locks it and shows its mask, while the mission
			// button is shown from its unlock level onward.
			puzzleLock = config.GetUnlockLevel(UnlockEntryType.PuzzleEntry) > curr_level;
			gachaLock = config.GetUnlockLevel(UnlockEntryType.GachaEntry) > curr_level;
			puzzleMask.SetActive(puzzleLock);
			gachaMask.SetActive(gachaLock);
			missionButton.SetActive(config.GetUnlockLevel(UnlockEntryType.MissionEntry) <= curr_level);
		}

		public void OnSetting()
		{
			if (NGUIMask.CurrentInstance.LockUI(1f))
			{
				StartCoroutine(DelayInvoke(onSetting, 0f));
			}
		}

		public void ShowNewTip(bool visible)
		{
			newTip.SetActive(visible);
		}

		public void SetStarNum(int starNum, IThemeLevel theme, string themeName)
		{
			starNumLabel.text = starNum.ToString();
			// The background sprite name comes from the theme ID, so theme 3 uses
			// "map_star_bg_t3".
			themeBg.spriteName = "map_star_bg_t" + theme.themeID;
			themeNameLabel.text = themeName;
		}

		public void SetAvatarTip(bool visible)
		{
			newAvatarTip.SetActive(visible);
		}

		/// <summary>
		/// Zero or less hides the badge. Counts 1 to 9 are shown as they are, and 10 or more shows
		/// "9" with the ten_plus marker, so 12 appears as 9 plus the marker.
		/// </summary>
		public void RefreshMissionNum(int num)
		{
			if (num <= 0)
			{
				num_tip.SetActive(false);
				ten_plus.SetActive(false);
				return;
			}
			num_tip.SetActive(true);
			num_label.text = num.ToString();
			if (num >= 10)
			{
				num_label.text = "9";
				ten_plus.SetActive(true);
			}
			else
			{
				ten_plus.SetActive(false);
			}
		}

		public void SetAvatar(string icon)
		{
			NGUITools.LoadNGUITexture("AvatarShadow/" + icon, currentAvatar);
		}
	}
}
