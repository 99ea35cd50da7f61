/*
 * Declares the companion prefill view. It wraps a sub view, reacts to FacebookState changes with a
 * bool result, adds helper photos by index and resets them. It holds a prefill percentage, show
 * and ask-friend callbacks and text setters, and refreshes content visibility from login and level
 * availability flags.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface ICompanionPrefillView : IMediatableView
	{
		IMediatableView subView { get; }
		bool FacebookStatusChanged(FacebookState state);
		void AddHelper(int index, Sprite photo);
		void ResetHelpers();
		GameObject lockedInContent { get; }
		float prefillPercentage { get; set; }
		Action onShow { get; set; }
		Action onAskFriend { get; set; }
		string notAvailableText { set; }
		string availableText { set; }
		UISprite fakeFriend { get; }
		void RefreshContentVisbility(bool isLoggedIn, bool prechargeAvailableForThisLevel);
	}
}
