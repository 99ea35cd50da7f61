/*
 * Identity provider with a null id whose Authenticate always reports no identity, at once.
 */
using Alsanor.Lambda.Control.Monad;
using Alsanor.Services.Identity;

namespace Alsanor.Hex4
{
	public class NoPrimaryIdentityProvider : IIdentityProvider
	{
		public void Authenticate(AuthenticationResultHandler resultHandler)
		{
			resultHandler(Maybe.Nothing<Identity>());
		}

		public string Id { get { return null; } }
	}

}
