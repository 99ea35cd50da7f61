namespace Alsanor.Hex4
{
	/// <summary>
	/// The coin cap (settings.maxCoin) and the coin package the player picked to buy.
	/// </summary>
	public class Coin : ICoin
	{
		[Inject]
		public ISettings settings { get; set; }

		public int maxCoin
		{
			get { return settings.maxCoin; }
		}

		public CoinPackage currentPackage { get; set; }
	}
}
