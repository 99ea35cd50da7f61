/*
 * Shows one unlocked boost, with text labels set through write-only properties and a single
 * highlighted icon. Pressing the continue button raises onContinue for the mediator.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace Alsanor.Hex4
{
	public class BoostUnlockedView : WireableView, IBoostUnlockedView
	{
		[SerializeField]
		private UILabel titleLabel;

		[SerializeField]
		private UILabel subtitleLabel;

		[SerializeField]
		private UILabel infoLabel;

		[SerializeField]
		private UILabel buttonTextLabel;

		[SerializeField]
		private GameObject[] infoIcons;

		[method:MethodImpl(MethodImplOptions.Synchronized)]
		public event Action onContinue;

		public string title
		{
			set
			{
				titleLabel.text = value;
			}
		}

		public string subtitle
		{
			set
			{
				subtitleLabel.text = value;
			}
		}

		public string info
		{
			set
			{
				infoLabel.text = value;
			}
		}

		public string buttonText
		{
			set
			{
				buttonTextLabel.text = value;
			}
		}

		public int infoIconIndex
		{
			set
			{
				// Activates only the icon at the given index and hides all the others. For
				// example, 2 shows the third icon, and an index outside the array hides them all.
				for (int i = 0; i < infoIcons.Length; i++)
				{
					NGUITools.SetActive(infoIcons[i], i == value);
				}
			}
		}

		public void OnContinue()
		{
			onContinue();
		}
	}
}
