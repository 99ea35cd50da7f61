namespace Alsanor.Services.Identity
{
	/// <summary>
	/// One sign-in account: the provider's id ("google_play", "facebook" ...), the user's id there
	/// and the name to show.
	/// </summary>
	public class Passport
	{
		public string ProviderId { get; set; }
		public string UserId { get; set; }
		public string UserName { get; set; }

		public override string ToString()
		{
			return ProviderId + ":" + UserId;
		}
	}
}
