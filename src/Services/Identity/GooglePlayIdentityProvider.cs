using Alsanor.Lambda.Control.Monad;
using GooglePlayGames;

namespace Alsanor.Services.Identity
{
	/// <summary>
	/// The Google Play Games account as an identity. It reports the signed-in player
	/// (Social.localUser) when Play Games is signed in and nothing otherwise; Silent marks that
	/// no sign-in screen may be shown, and as this provider never shows one it only records it.
	/// </summary>
	public class GooglePlayIdentityProvider : IIdentityProvider
	{
		public bool Silent { get; set; }

		public string Id
		{
			get { return "google_play"; }
		}

		public void Authenticate(AuthenticationResultHandler resultHandler)
		{
			if (!PlayGamesPlatform.Instance.IsAuthenticated())
			{
				resultHandler(Maybe.Nothing<Identity>());
				return;
			}

			var user = UnityEngine.Social.localUser;
			resultHandler(Maybe.Return(new Identity {
				IdentityProvider = this,
				Passport = new Passport { ProviderId = Id, UserId = user.id, UserName = user.userName }
			}));
		}
	}
}
