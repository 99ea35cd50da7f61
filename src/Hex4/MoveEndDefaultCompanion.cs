/*
 * A move-end command that leaves the companion and the board unchanged.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    class MoveEndDefaultCompanion : Command
    {
        public override void Execute()
        {
        }
    }
}
