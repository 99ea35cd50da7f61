/*
 * Orientation-aware managed view. Hide calls back when done. Animation triggers take an optional
 * delayed start and callback.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IManagedView : IOrientatedView, Strange.Mediators.IMediatableView
	{
		IUITransitionState uiTransitionState { set; }

		void Show();

		void Hide(Action callback);

		void TriggerAnimation(string animationTrigger, bool delayStart = false, Action callback = null);
	}

}
