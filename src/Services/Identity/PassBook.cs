using System.Collections.Generic;

namespace Alsanor.Services.Identity
{
	/// <summary>
	/// The passports bound to the player's backend account, at most one a provider.
	/// </summary>
	public class PassBook
	{
		private readonly List<Passport> _passports = new List<Passport>();

		public IList<Passport> Passports
		{
			get { return _passports.AsReadOnly(); }
		}

		public Passport Find(string providerId)
		{
			return _passports.Find(p => p.ProviderId == providerId);
		}

		/// <summary>
		/// Binds passport, replacing the one of the same provider.
		/// </summary>
		public void Put(Passport passport)
		{
			_passports.RemoveAll(p => p.ProviderId == passport.ProviderId);
			_passports.Add(passport);
		}
	}
}
