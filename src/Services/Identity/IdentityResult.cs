/*
 * Lists seven identity outcomes; NoPrimaryIdentity is 0, the default for unset values.
 */
namespace Alsanor.Services.Identity
{
    public enum IdentityResult
    {
        NoPrimaryIdentity,
        IdentityUnverified,
        IdentityVerified,
        IdentityVerifiedFirstTime,
        IdentityChanged,
        IdentityChangedToNew,
        IdentityChangedFromNone
    }
}
