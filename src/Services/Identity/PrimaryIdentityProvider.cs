namespace Alsanor.Services.Identity
{
	/// <summary>
	/// The platform's sign-in (Google Play, Game Center) in the role of the primary identity: the
	/// one the backend account follows. It hands on to the wrapped provider; without one there is
	/// no primary identity.
	/// </summary>
	public class PrimaryIdentityProvider : IIdentityProvider
	{
		private readonly IIdentityProvider _provider;

		public PrimaryIdentityProvider(IIdentityProvider provider)
		{
			_provider = provider;
		}

		public string Id
		{
			get { return _provider == null ? null : _provider.Id; }
		}

		public void Authenticate(AuthenticationResultHandler resultHandler)
		{
			if (_provider == null)
				resultHandler(Alsanor.Lambda.Control.Monad.Maybe.Nothing<Identity>());
			else
				_provider.Authenticate(resultHandler);
		}
	}
}
