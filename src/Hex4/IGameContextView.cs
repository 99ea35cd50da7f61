/*
 * Extends IContextView with tutorial, debug and background sub views and a write-only position. It
 * adds a game-started hook with an editor flag and creates sub views by prefab id.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4
{
	public interface IGameContextView : IContextView
	{
		ITutorialView tutorialView { get; }
		IDebugConnectorView debugView { get; }
		IMediatableView backgroundView { get; }
		Vector2 position { set; }

		void OnGameStarted(bool editorActive);
		IMediatableView CreateSubView(string prefabId);
	}
}
