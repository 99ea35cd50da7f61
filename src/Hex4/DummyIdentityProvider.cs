/*
 * Identity provider that reports whatever passport SetPassport last stored, under the id
 * "game_center". Authenticate hands it back at once through Maybe.Return.
 */
using UnityEngine;
using Alsanor.Services.Identity;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Hex4
{
	public class DummyIdentityProvider : IIdentityProvider
	{
		private Identity _identity;

		public void SetPassport (string userId, string userName)
		{
			_identity = new Identity {
				IdentityProvider = this,
				Passport = new Passport {
					UserId = userId,
					UserName = userName,
					ProviderId = this.Id
				} 
			};
		}

		public string Id { get { return "game_center"; } }

		public void Authenticate(AuthenticationResultHandler resultHandler)
		{
			resultHandler(Maybe.Return(_identity));
		}
	}
}
