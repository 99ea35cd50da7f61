/*
 * A callback receiving a Maybe<Identity>, which may carry no identity.
 */
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Services.Identity
{
    public delegate void AuthenticationResultHandler(Maybe<Identity> identity);
}
