using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.NumberUtils;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Result screen of a won mini level: the run's stars (lit one after another, each raising
	/// playStarAudio), its score and happiness score, the three runs of the mini, the award, the
	/// objectives, and the next corner and character to unlock. Next, retry, quit, share and the
	/// mini quit (back to the mini level) are raised for the mediator.
	/// </summary>
	public class MiniVictoryView : WireableView, IObjectivesView, IMiniVictoryView
	{
		public event Action onNext;
		public event Action onRetry;
		public event Action onQuit;
		public event Action onScreenShot;
		public event Action<int> playStarAudio;
		public event Action playVictorySound;
		public event Action onMiniQuit;

		public float timeBeforeStart = 0.8f;
		public float timeBeforeNextStar = 0.5f;

		public UILabel titleLabel;
		public UILabel awardTitleLabel;
		public UILabel descLabel;
		public GameObject[] stars;
		public UILabel scoreLabel;
		public UILabel happinessScoreLabel;
		public GameObject refillBadge;
		public GameObject shareButton;
		public GameObject closeButton;
		public GameObject retryButton;

		[Header("Award")]
		public UILabel coinLabel;
		public UILabel coinExLabel;
		public GameObject coinExNode;
		public UILabel energyLabel;
		public GameObject energyNode;
		public UISprite avatarSprite;

		[Header("Runs")]
		public GameObject[] runDone;
		public GameObject[] runNext;

		public ObjectiveCollectionView objectives;

		[Header("NextMark")]
		public GameObject nextCornerNode;
		public UISprite nextCornerPic;
		public UILabel nextCornerDesc;
		public UISprite nextCornerProgress;
		public GameObject nextAvatarNode;
		public UISprite nextAvatarPic;
		public UILabel nextAvatarDesc;

		public IList<ObjectiveProgress> progress { private get; set; }

		public string titleText
		{
			set { SetText(titleLabel, value); }
		}

		public string awardTitleText
		{
			set { SetText(awardTitleLabel, value); }
		}

		public int currentFightAvatar { get; set; }

		public override void Refresh()
		{
			gameObject.SetActive(true);
			UnlockUI();
		}

		/// <summary>
		/// Animated, the victory sound plays and the stars light one by one; otherwise they are
		/// all shown at once.
		/// </summary>
		public void SetStars(int value, bool animate)
		{
			ShowStars(0);
			if (animate && gameObject.activeInHierarchy)
			{
				StartCoroutine(AnimateStars(value));
			}
			else
			{
				ShowStars(value);
			}
		}

		public void SetScore(int value, string prefixText, string thousandsSeparator, bool animate, int stars)
		{
			SetText(scoreLabel, prefixText + " " + value.FormatWithThousandsSeparator(thousandsSeparator));
		}

		public void SetHappinessScore(int happinessScore, string thousandsSeparator)
		{
			SetText(happinessScoreLabel, happinessScore.FormatWithThousandsSeparator(thousandsSeparator));
		}

		public void SetRefillBadge(bool visible)
		{
			NGUITools.SetActive(refillBadge, visible);
		}

		public void SetShareButton(bool visible)
		{
			NGUITools.SetActive(shareButton, visible);
		}

		/// <summary>
		/// avatarID is the character type the level rewards (0 for none).
		/// </summary>
		public void SetAward(int coin, int coinEx, int energy, int avatarID)
		{
			SetText(coinLabel, coin.ToString());
			SetText(coinExLabel, coinEx.ToString());
			NGUITools.SetActive(coinExNode, coinEx > 0);
			SetText(energyLabel, energy.ToString());
			NGUITools.SetActive(energyNode, energy > 0);
			if (avatarSprite != null)
			{
				avatarSprite.spriteName = avatarID > 0 ? "victory_" + avatarID : string.Empty;
			}
		}

		public void SetStr(string title, string desc)
		{
			SetText(titleLabel, title);
			SetText(descLabel, desc);
		}

		public void InitIcons(IList<ObjectiveProgress> progress)
		{
			this.progress = progress;
			if (objectives != null)
			{
				objectives.InitIcons(progress, false);
			}
		}

		/// <summary>
		/// One state per run: 1 done, 0 the next, -1 still empty.
		/// </summary>
		public void SetMiniLevelsProgress(List<int> states)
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

		/// <summary>
		/// Right after the newest level was cleared for the first time and it is one the player
		/// must go on from (checkList), only "next" is offered.
		/// </summary>
		public void SetLevelNum(int maxLevel, int currLevel, List<int> checkList)
		{
			bool forced = maxLevel == currLevel + 1 && checkList != null && checkList.Contains(maxLevel);
			NGUITools.SetActive(closeButton, !forced);
			NGUITools.SetActive(retryButton, !forced);
		}

		public void SetNextCorner(string pic, string desc, float progress)
		{
			if (nextCornerPic != null)
			{
				nextCornerPic.spriteName = pic;
			}
			SetText(nextCornerDesc, desc);
			if (nextCornerProgress != null)
			{
				nextCornerProgress.fillAmount = progress;
			}
			NGUITools.SetActive(nextCornerNode, true);
		}

		public void SetNextAvatar(string pic, string desc)
		{
			if (nextAvatarPic != null)
			{
				nextAvatarPic.spriteName = pic;
			}
			SetText(nextAvatarDesc, desc);
			NGUITools.SetActive(nextAvatarNode, true);
		}

		#region Buttons

		public void OnNext()
		{
			Delay(onNext);
		}

		public void OnRetry()
		{
			Delay(onRetry);
		}

		public void OnQuit()
		{
			Delay(onQuit);
		}

		public void OnMiniQuit()
		{
			Delay(onMiniQuit);
		}

		public void OnScreenShot()
		{
			Delay(onScreenShot);
		}

		#endregion

		private IEnumerator AnimateStars(int value)
		{
			yield return new WaitForSeconds(timeBeforeStart);
			if (playVictorySound != null)
			{
				playVictorySound();
			}
			for (int i = 0; i < value && stars != null && i < stars.Length; i++)
			{
				ShowStars(i + 1);
				if (playStarAudio != null)
				{
					playStarAudio(i);
				}
				yield return new WaitForSeconds(timeBeforeNextStar);
			}
		}

		private void ShowStars(int count)
		{
			for (int i = 0; stars != null && i < stars.Length; i++)
			{
				NGUITools.SetActive(stars[i], i < count);
			}
		}

		private void Delay(Action action)
		{
			if (action == null || !LockUI(0.4f))
			{
				return;
			}
			StartCoroutine(DelayInvoke(action, 0f));
		}

		private static void SetText(UILabel label, string text)
		{
			if (label != null)
			{
				label.text = text ?? string.Empty;
			}
		}
	}
}
