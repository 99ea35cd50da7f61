using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The screen of a lost level: its title, the character's bubble, a tip for the next try, and
	/// the choice to retry or to go back (quit).
	/// </summary>
	public class DefeatView : WireableView, IDefeatView
	{
		public UILabel title;
		public UILabel bubble;
		public UILabel button;
		public UILabel tip;

		public event Action onRetry;

		public event Action onQuit;

		public string titleText
		{
			set { title.text = value; }
		}

		public string bubbleText
		{
			set { bubble.text = value; }
		}

		public string buttonText
		{
			set { button.text = value; }
		}

		public string defeatTip
		{
			set { tip.text = value; }
		}

		/// <summary>
		/// The character type of the player's fight avatar (its id / CHARACTER_NUM_LIMIT).
		/// </summary>
		public int avatar_index { get; set; }

		public void OnRetry()
		{
			if (onRetry != null)
			{
				onRetry();
			}
		}

		public void OnQuit()
		{
			if (onQuit != null)
			{
				onQuit();
			}
		}
	}
}
