/*
 * Lists four conflict kinds, numbered 0 to 3 in the order listed.
 */
namespace Alsanor.Services.Identity
{
    public enum ConflictType
    {
        OldIdStateVsNewIdState,
        OldIdStateVsNewId,
        OldStateVsNewIdState,
        NoStateVsNewIdState
    }
}
