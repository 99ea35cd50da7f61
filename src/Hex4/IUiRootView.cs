/*
 * Root view for one screen type that creates sub-views from prefab IDs and exposes the attached
 * ones keyed by string.
 */
using System.Collections.Generic;
using Alsanor.Strange.Mediators;
using UnityEngine;

namespace Alsanor.Hex4
{
	public interface IUIRootView
	{
		UIScreenTypeId rootType { get; }
		IMediatableView CreateSubView(string prefabId);
		IDictionary<string, IMediatableView> attachedPrefabs{ get; }

	}
}
