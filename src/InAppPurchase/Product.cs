namespace Alsanor.InAppPurchase
{
	/// <summary>
	/// A product as the store lists it, with its price in the player's currency: priceAmount
	/// the number, priceText the store's formatted price ("¥120").
	/// </summary>
	public class Product
	{
		public string productId { get; set; }
		public string title { get; set; }
		public string description { get; set; }
		public float priceAmount { get; set; }
		public string currencyCode { get; set; }
		public string priceText { get; set; }
	}
}
