namespace Alsanor.InAppPurchase
{
	/// <summary>
	/// What Setup asks the store for: the product ids to list, and the app's store key.
	/// </summary>
	public class StoreInitData
	{
		public string[] productIds { get; set; }
		public string publicKey { get; set; }
	}
}
