namespace Alsanor.Hex4
{
	/// <summary>
	/// The boost the player is about to buy: its skill, its type and where the purchase popup
	/// opens. The boost buttons fill it in and the purchase mediator and BuyBoosts read it.
	/// </summary>
	public class BoostPurchase : IBoostPurchase
	{
		public int x { get; set; }

		public int y { get; set; }

		public ISkill skill { get; set; }

		public BoostType type { get; set; }
	}
}
