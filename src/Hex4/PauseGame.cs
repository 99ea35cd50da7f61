using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.Hex4;

namespace Alsanor.Hex4 {
	/// <summary>
	/// Stores the current phase and enters the pausing phase.
	/// </summary>
public class PauseGame : Command {

	[Inject] public IGamePhases phases { set; get; }
    [Inject] public IRound round { set; get; }

	public override void Execute() {
		// Skipped when already pausing, so a second pause never overwrites the stored phase with
		// Pausing itself.
		if (phases.currentType != PhaseType.Pausing) {
            round.pausedPhase = phases.currentType; //store the phase before pausing to set back later from that phase
			phases.Enter(PhaseType.Pausing);
		}
		
	}
}

} // namespace end.
