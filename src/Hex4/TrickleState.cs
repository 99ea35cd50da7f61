/*
 * Defines two states visible only inside the assembly; LookForBlocker, at 0, is the default.
 */
namespace Alsanor.Hex4
{
    internal enum TrickleState
    {
        LookForBlocker,
        LookForTrickling
    }
}
