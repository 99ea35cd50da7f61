/*
 * Exposes an id and authenticates, passing the outcome to the supplied handler.
 */
namespace Alsanor.Services.Identity
{
    public interface IIdentityProvider
    {
        string Id { get; }

        void Authenticate(AuthenticationResultHandler resultHandler);
    }
}
