/*
 * Mutable pair holding a count of moves placed and the PhaseType to switch to next.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public interface ILastHurrah
	{
		int movesPlaced { get; set; }
		PhaseType nextPhase { get; set; }
	}
}
