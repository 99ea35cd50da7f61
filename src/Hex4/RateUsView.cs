/*
 * Relays the rate-us dialog's two button presses as events and exposes setters for its four
 * labels.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4 
{
	public class RateUsView : WireableView, IRateUsView
	{
		/// <summary>
		/// Empty default handlers let OnRateUs and OnDecline raise events when no subscriber is
		/// attached.
		/// </summary>
		public event Action onRateUs = delegate { return; };
		public event Action onDecline = delegate { return; };
		
		public UILabel title;
		public UILabel caption;
		public UILabel rateUs;
		public UILabel decline;

		public string titleText { set { title.text = value; } }
		public string captionText { set { caption.text = value; } }
		public string rateUsText { set { rateUs.text = value; } }
		public string declineText { set { decline.text = value; } }

		public void OnRateUs()
		{
			onRateUs();
		}

		public void OnDecline()
		{
			onDecline();
		}
	}
}
