/*
 * Receives a set of level keys and raises onLevelKey with a KeyCode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{

	public interface ILevelSelectorView : Strange.Mediators.IMediatableView
	{
		event Action<KeyCode> onLevelKey;

		HashSet<KeyCode> levelKeys { set; }

	}
}
