using Alsanor.Services.Identity;
using Alsanor.Lambda.Control.Monad;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The Facebook account as a secondary identity. The Facebook service logs in; whoever hears
	/// of the login hands the user here (SocialIdentityService.AssociateFacebookId). Until then,
	/// and after an empty id is set, it reports no identity.
	/// </summary>
	public class FacebookIdentityProvider : IIdentityProvider
	{
		public const string PROVIDER_ID = "facebook";

		private Identity _identity;

		public string Id { get { return PROVIDER_ID; } }

		public void setFacebookUser(string facebookId, string userName)
		{
			if (string.IsNullOrEmpty(facebookId))
			{
				_identity = null;
				return;
			}
			_identity = new Identity {
				IdentityProvider = this,
				Passport = new Passport {
					ProviderId = Id,
					UserId = facebookId,
					UserName = userName
				}
			};
		}

		public void Authenticate(AuthenticationResultHandler resultHandler)
		{
			resultHandler(_identity == null ? Maybe.Nothing<Identity>() : Maybe.Return(_identity));
		}
	}
}
