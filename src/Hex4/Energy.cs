namespace Alsanor.Hex4
{
	/// <summary>
	/// The energy cap and the energy package the player picked to buy. The cap is
	/// settings.maxEnergyFacebook once the player has logged in with Facebook (when that setting
	/// is above 0), else settings.maxEnergy.
	/// </summary>
	public class Energy : IEnergy
	{
		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IUser user { get; set; }

		public int maxEnergy
		{
			get
			{
				if (user != null && user.hasLoginFacebook && settings.maxEnergyFacebook > 0)
				{
					return settings.maxEnergyFacebook;
				}
				return settings.maxEnergy;
			}
		}

		public EnergyPackage currentPackage { get; set; }
	}
}
