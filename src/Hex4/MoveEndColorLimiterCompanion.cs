/*
 * At the end of a move, runs the base state update. Once the limiter's moves are used up, it
 * removes the colour from the round's exclusions and clears companion.currentColor. The
 * ColorId.None check stops the removal from repeating on later moves.
 */
using strange.extensions.command.impl;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
    class MoveEndColorLimiterCompanion : MoveEndCompanion
    {
        [Inject]
        public IRound round { get; set; }

        public override void Execute()
        {
            base.Execute();

            if (companion.remainingMoves == 0 && companion.currentColor != ColorId.None)
            {
                round.RemoveExcludeColor(companion.currentColor);
                companion.currentColor = ColorId.None;
            }
        }
    }

}
