using System.Collections.Generic;
using UnityEngine;
using Alsanor.NumberUtils;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Score panel of the game HUD: the score label, a bar that fills towards the last star
	/// threshold, and one star per threshold that lights up when it is reached.
	/// </summary>
	public class ScoreView : MonoBehaviour
	{
		private const string STAR_ANIMATION = "StarOn";

		public UILabel scoreLabel;
		public UISprite progressBar;
		/// <summary>
		/// One per star, in order; a star is shown once its threshold is reached.
		/// </summary>
		public GameObject[] stars;

		private IList<int> _starScores = new List<int>();
		private string _thousandsSeparator = string.Empty;

		/// <summary>
		/// Takes the level's star thresholds (rising) and resets the panel to a score of 0.
		/// </summary>
		public void Init(IList<int> starScores, string thousandsSeparator)
		{
			_starScores = starScores ?? new List<int>();
			_thousandsSeparator = thousandsSeparator;
			for (int i = 0; stars != null && i < stars.Length; i++)
			{
				NGUITools.SetActive(stars[i], false);
			}
			SetScore(0);
		}

		/// <summary>
		/// The bar runs from 0 to the highest threshold; a level without thresholds shows it empty.
		/// </summary>
		public void SetScore(int score)
		{
			if (scoreLabel != null)
			{
				scoreLabel.text = score.FormatWithThousandsSeparator(_thousandsSeparator);
			}
			if (progressBar != null)
			{
				int max = _starScores.Count > 0 ? _starScores[_starScores.Count - 1] : 0;
				progressBar.fillAmount = max > 0 ? (float)score / max : 0f;
			}
		}

		/// <summary>
		/// starNum counts from 1: 2 lights the second star and plays its animation.
		/// </summary>
		public void PlayStarAnimation(int starNum)
		{
			int index = starNum - 1;
			if (stars == null || index < 0 || index >= stars.Length || stars[index] == null)
			{
				return;
			}
			NGUITools.SetActive(stars[index], true);
			Animation animation = stars[index].GetComponent<Animation>();
			if (animation != null)
			{
				animation.Play(STAR_ANIMATION);
			}
		}
	}
}
