/*
 * Runs the inherited end-of-move companion step as is, with no behavior of its own.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    class MoveEndBombCompanion : MoveEndCompanion
    {
        [Inject]
        public IRound round { get; set; }
        public override void Execute()
        {
            base.Execute();
        }
    }
}
