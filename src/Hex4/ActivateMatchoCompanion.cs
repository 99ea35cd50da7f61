/*
 * Starts the companion's running period: loads its move budget from settings, runs the shared
 * activation step, then sets state to Running.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    class ActivateMatchoCompanion : ActivateCompanion
    {
        [Inject]
        public ISettings settings { get; set; }

        public override void Execute()
        {
            companion.remainingMoves = settings.colorLimiterCompanionMovesActive;
            ActivatedCompanion();
            companion.state = CompanionState.Running;
        }
    }
}
