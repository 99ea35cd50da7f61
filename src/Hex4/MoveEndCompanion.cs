/*
 * At the end of a move, returns a Running companion to Charging once remainingMoves has reached 0.
 * Other states are left unchanged.
 */
using strange.extensions.command.impl;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    class MoveEndCompanion : Command
    {
        [Inject]
        public ICompanion companion { get; set; }

        [Inject]
        public IBoard board { get; set; }

        public override void Execute()
        {
            if (companion.remainingMoves == 0 && companion.state == CompanionState.Running)
            {
                companion.state = CompanionState.Charging;
            }
        }
    }
}
