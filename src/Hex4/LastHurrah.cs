/*
 * Holds the number of moves placed and the phase that follows.
 */
using Entitas;

namespace Alsanor.Hex4
{
    public class LastHurrah : ILastHurrah
    {
        public int movesPlaced { get; set; }
        public PhaseType nextPhase { get; set; }

        public LastHurrah()
        { }
    }
}
