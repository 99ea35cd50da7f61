/*
 * Associates a primary or secondary Identity with a PassBook. Each call returns either an
 * IdentityResult or a conflict that carries a continuation.
 */
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity
{
    public interface IStateProvider
    {
        Either<IdentityResult, IdentityConflictWithContinuation> AssociatePrimaryIdentity(PassBook passbook, Identity identity);

        Either<IdentityResult, IdentityConflictWithContinuation> AssociateSecondaryIdentity(PassBook passbook, Identity identity);
    }
}
