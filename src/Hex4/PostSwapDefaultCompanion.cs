/*
 * A post-swap command that only inherits the remainingMoves countdown from PostSwapCompanion.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
    class PostSwapDefaultCompanion : PostSwapCompanion
    {
    }
}
