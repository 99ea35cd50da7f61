using System;

namespace Alsanor.InAppPurchase
{
	/// <summary>
	/// Gives the app its store. There is no device store here: GetStore returns the one
	/// ServerStore, which talks to the store server connected at server (route and JSON request
	/// in, JSON answer out; see ServerStore for the calls). While none is connected the store
	/// lists no products and every purchase fails.
	/// </summary>
	public static class Store
	{
		private static readonly ServerStore _store = new ServerStore();

		public static Func<string, string, string> server { get; set; }

		public static IStore GetStore()
		{
			return _store;
		}
	}
}
