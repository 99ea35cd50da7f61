/*
 * Declares an orientation source that exposes the current ScreenOrientation. It raises
 * prepareOrientationChange and orientationHasChanged, and both events carry a ScreenOrientation.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IScreenOrientationService
	{
		event Action<ScreenOrientation> prepareOrientationChange;
		event Action<ScreenOrientation> orientationHasChanged;

		ScreenOrientation currentOrientation { get; }
	}
}
