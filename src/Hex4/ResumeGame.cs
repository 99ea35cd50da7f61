/*
 * Returns the game to the phase that PauseGame stored in round.pausedPhase before entering
 * Pausing.
 */
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
public class ResumeGame : Command {

	[Inject] public IRound round { set; get; }
	[Inject] public IGamePhases gamePhases { set; get; }

	public override void Execute() {
		gamePhases.Enter(round.pausedPhase);
	}
}

} // namespace end.
