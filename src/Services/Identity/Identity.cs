namespace Alsanor.Services.Identity
{
	/// <summary>
	/// A signed-in account as a provider reported it: the provider and the passport.
	/// </summary>
	public class Identity
	{
		public IIdentityProvider IdentityProvider { get; set; }
		public Passport Passport { get; set; }
	}
}
