using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Tip of a gacha prize: the item's name and theme, its score-up lines, the character it
	/// belongs to (its sprite is named after the character id, as on the avatar cards), and an
	/// arrow pointing at the tapped tip button (1 to 3).
	/// </summary>
	public class GachaItemTip : MonoBehaviour
	{
		public UILabel nameLabel;
		public UILabel themeLabel;
		public UILabel[] scoreUpLabels;
		public UISprite avatarSprite;
		/// <summary>
		/// arrows[0] points at tip button 1.
		/// </summary>
		public GameObject[] arrows;

		public void Set(string itemName, string themeName)
		{
			if (nameLabel != null)
			{
				nameLabel.text = itemName;
			}
			if (themeLabel != null)
			{
				themeLabel.text = themeName;
			}
		}

		public void SetScoreUp(List<string> scoreUps)
		{
			for (int i = 0; scoreUpLabels != null && i < scoreUpLabels.Length; i++)
			{
				bool used = scoreUps != null && i < scoreUps.Count;
				scoreUpLabels[i].text = used ? scoreUps[i] : string.Empty;
				NGUITools.SetActive(scoreUpLabels[i].gameObject, used);
			}
		}

		public void SetAvatar(int avatarID)
		{
			if (avatarSprite != null)
			{
				avatarSprite.spriteName = avatarID.ToString();
			}
		}

		public void ShowArrow(int index)
		{
			for (int i = 0; arrows != null && i < arrows.Length; i++)
			{
				NGUITools.SetActive(arrows[i], i == index - 1);
			}
		}
	}
}
