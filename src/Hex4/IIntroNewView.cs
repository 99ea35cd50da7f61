/*
 * Contract for the newer intro screen. The view raises start, edit and animation-finished events.
 * Its texts are set through write-only properties.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IIntroNewView : IWireableView, Strange.Mediators.IMediatableView
	{
		event Action onStart;
		event Action onEdit;
		event Action onAnimationFinished;

		string loginIncentiveText { set; }
		string startButtonText { set; }
		string facebookLoginText { set; }

		void SetLoginIncentiveTextAction(bool isActive);
	}
}
