/*
 * Declares a view that is set to a ScreenOrientation, exposes its current inner view, and raises a
 * wireUp event.
 */
using System;
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IOrientatedView : IMediatableView
	{
		event Action wireUp;

		IMediatableView currentView { get; }

		void SetOrientation (ScreenOrientation orientation);
	}
}
