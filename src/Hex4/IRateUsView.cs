/*
 * Declares a rating prompt view with rate and decline events and four write-only label texts.
 */
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IRateUsView : IWireableView, IMediatableView
	{
		event Action onRateUs;
		event Action onDecline;

		string titleText { set; }
		string captionText { set; }
		string rateUsText { set; }
		string declineText { set; }
	}
}
