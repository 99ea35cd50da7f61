namespace Pitaya.Services
{
	/// <summary>
	/// Kinds of reward that fly to the HUD. The numbers are the reward "type" of the configs and
	/// the mails (MailMediator reads 0 as currency, 1 energy, 2 coins, 3 gacha tickets).
	/// </summary>
	public static class FloatingItemInfo
	{
		public enum ItemType
		{
			Diamonds = 0,
			Energy = 1,
			Coin = 2,
			RouletteTicket = 3
		}
	}
}
