using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Tip panel of the avatar screen for the item or companion the player tapped: name, detail,
	/// story and icon, the owned or not-owned look, where it points (the tapped cell's index), the
	/// score ups of an item, and the companion skill (shown locked until the companion is got).
	/// </summary>
	public class AvatarTip : MonoBehaviour
	{
		public GameObject panel;
		public UILabel nameLabel;
		public UILabel detailLabel;
		public UILabel storyLabel;
		public UISprite iconSprite;
		public GameObject gotNode;
		public GameObject notGotNode;
		/// <summary>
		/// Shown on a not-owned item while the gacha is unlocked: the way to get it.
		/// </summary>
		public GameObject gachaHint;
		/// <summary>
		/// One arrow per item cell; the tapped cell's arrow is shown.
		/// </summary>
		public GameObject[] arrows;
		/// <summary>
		/// Score, skill and charge ups of an item, in the order the mediator fills them.
		/// </summary>
		public UILabel[] scoreUpLabels;
		public GameObject scoreUpNode;

		public UILabel skillNameLabel;
		public UISprite skillIcon;
		public GameObject skillLockedNode;

		/// <summary>
		/// type is AvatarItemUnit.TYPE_ITEM or TYPE_MINI; only an item shows score ups.
		/// </summary>
		public void Set(string itemName, string itemDetail, string itemStory, string itemIcon, bool isGot, int index, int type, bool canGacha)
		{
			NGUITools.SetActive(panel != null ? panel : gameObject, true);
			SetText(nameLabel, itemName);
			SetText(detailLabel, itemDetail);
			SetText(storyLabel, itemStory);
			if (iconSprite != null)
			{
				iconSprite.spriteName = itemIcon;
			}
			NGUITools.SetActive(gotNode, isGot);
			NGUITools.SetActive(notGotNode, !isGot);
			NGUITools.SetActive(gachaHint, !isGot && canGacha);
			NGUITools.SetActive(scoreUpNode, type == AvatarItemUnit.TYPE_ITEM);
			for (int i = 0; arrows != null && i < arrows.Length; i++)
			{
				NGUITools.SetActive(arrows[i], i == index);
			}
		}

		public void SetScoreUp(List<int> scoreUps)
		{
			for (int i = 0; scoreUpLabels != null && i < scoreUpLabels.Length; i++)
			{
				SetText(scoreUpLabels[i], scoreUps != null && i < scoreUps.Count ? "+" + scoreUps[i] : string.Empty);
			}
		}

		public void SetSkill(string skillName, string icon, bool locked)
		{
			SetText(skillNameLabel, skillName);
			if (skillIcon != null)
			{
				skillIcon.spriteName = icon;
			}
			NGUITools.SetActive(skillLockedNode, locked);
		}

		public void OnClose()
		{
			NGUITools.SetActive(panel != null ? panel : gameObject, false);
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
