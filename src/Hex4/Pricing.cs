/*
 * Update fills the prices and package lists from one config node, and the list properties hand out
 * the same list objects that later calls to Update clear and fill again. Each read clears its list
 * first, so a reload replaces the old packages instead of adding to them, and a missing key leaves
 * its list empty. The store products are built while the currency packages are read. GetPackage
 * and products only show content after Update has run.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Prices and shop packages from the "pricing" config. Currency packages (bought in the store)
	/// have "productIdentifier", "amountGained", "subGained", "onlyFirst", "discountRate",
	/// "iconId", "priceUSDollars" and "priceJPYen"; energy packages (bought with currency)
	/// have "price", "amountGained", "subGained" and "iconId", coin packages the same without
	/// "iconId". A discount list pairs
	/// with the regular list of the same kind by position.
	/// </summary>
	public class Pricing : IPricing
	{
		/// <summary>
		/// These lists are readonly and returned by the IList properties as they are, so a caller
		/// holding one sees the new packages after the next Update.
		/// </summary>
		private readonly List<CurrencyPackage> _packages = new List<CurrencyPackage>();
		private readonly List<CurrencyPackage> _firstPackages = new List<CurrencyPackage>();
		private readonly List<CurrencyPackage> _discountPackages = new List<CurrencyPackage>();
		private readonly List<EnergyPackage> _energyPackages = new List<EnergyPackage>();
		private readonly List<EnergyPackage> _discountEnergyPackages = new List<EnergyPackage>();
		private readonly List<CoinPackage> _coinPackages = new List<CoinPackage>();
		private readonly List<CoinPackage> _discountCoinPackages = new List<CoinPackage>();
		private readonly List<PaymentService.ProductInfo> _products = new List<PaymentService.ProductInfo>();

		public int initialAmountCurrency { get; private set; }
		public int refillLivesPrice { get; private set; }
		public int gachaCoinCost { get; private set; }
		public int gachaTicketCost { get; private set; }
		public int gachaCoinCostDiscount { get; private set; }

		public IList<CurrencyPackage> packages { get { return _packages; } }
		public IList<CurrencyPackage> firstPackages { get { return _firstPackages; } }
		public IList<CurrencyPackage> discountPackages { get { return _discountPackages; } }
		public IList<EnergyPackage> energyPackages { get { return _energyPackages; } }
		public IList<EnergyPackage> discountEnergyPackages { get { return _discountEnergyPackages; } }
		public IList<CoinPackage> discountCoinPackages { get { return _discountCoinPackages; } }
		public IList<CoinPackage> coinPackages { get { return _coinPackages; } }

		/// <summary>
		/// One store product per product id of the currency packages, in config order.
		/// </summary>
		public List<PaymentService.ProductInfo> products { get { return _products; } }

		/// <summary>
		/// Looks in the regular, first-purchase and discount packages, in that order; null when no
		/// package sells that product.
		/// </summary>
		public CurrencyPackage GetPackage(string productId)
		{
			// The regular list is searched first, so when a product id appears in several lists,
			// its regular package is returned.
			foreach (List<CurrencyPackage> list in new[] { _packages, _firstPackages, _discountPackages })
			{
				foreach (CurrencyPackage package in list)
				{
					if (package.productIdentifier == productId)
					{
						return package;
					}
				}
			}
			return null;
		}

		public void Update(JSONNode data)
		{
			initialAmountCurrency = data.GetInt("initialAmountCurrency", 0);
			refillLivesPrice = data.GetInt("refillLivesPrice", 0);
			gachaCoinCost = data.GetInt("gachaCoinCost", 0);
			// When the ticket cost key is missing, a gacha draw costs one ticket.
			gachaTicketCost = data.GetInt("gachaTicketCost", 1);
			// The default is the coin cost read on the line above, so this line must stay after
			// it; with gachaCoinCost 300 and no discount key, the discount cost is also 300.
			gachaCoinCostDiscount = data.GetInt("gachaCoinCostDiscount", gachaCoinCost);

			// The products are cleared once here and not inside ReadCurrencyPackages, because all
			// three currency reads add to the same list. The order of the three reads decides
			// which package's prices a shared product id keeps.
			_products.Clear();
			ReadCurrencyPackages(data.GetCollection("packages", null), _packages, false);
			ReadCurrencyPackages(data.GetCollection("firstPackages", null), _firstPackages, true);
			ReadCurrencyPackages(data.GetCollection("discountPackages", null), _discountPackages, false);

			ReadEnergyPackages(data.GetCollection("energyPackages", null), _energyPackages);
			ReadEnergyPackages(data.GetCollection("discountEnergyPackages", null), _discountEnergyPackages);
			ReadCoinPackages(data.GetCollection("coinPackages", null), _coinPackages);
			ReadCoinPackages(data.GetCollection("discountCoinPackages", null), _discountCoinPackages);
		}

		/// <summary>
		/// Packages of the first-purchase list count as first-purchase-only unless they say
		/// otherwise.
		/// </summary>
		private void ReadCurrencyPackages(JSONArray content, List<CurrencyPackage> list, bool onlyFirstByDefault)
		{
			list.Clear();
			if (content == null)
			{
				return;
			}
			foreach (JSONNode node in content)
			{
				CurrencyPackage package = new CurrencyPackage();
				package.productIdentifier = node.GetString("productIdentifier", string.Empty);
				package.amountGained = node.GetInt("amountGained", 0);
				package.subGained = node.GetInt("subGained", 0);
				package.onlyFirst = node.GetBoolean("onlyFirst", onlyFirstByDefault);
				package.discountRate = node.GetFloat("discountRate", 0f);
				package.iconId = node.GetString("iconId", string.Empty);
				list.Add(package);
				AddProduct(package, node);
			}
		}

		private void AddProduct(CurrencyPackage package, JSONNode node)
		{
			// The first package read with a product id defines that product; later ones with the
			// same id add nothing. If "packages" has id X with amountGained 100 and
			// "discountPackages" also has X with 120, the product X keeps amount 100.
			foreach (PaymentService.ProductInfo product in _products)
			{
				if (product.id == package.productIdentifier)
				{
					return;
				}
			}
			PaymentService.ProductInfo info = new PaymentService.ProductInfo();
			info.id = package.productIdentifier;
			info.amount = package.amountGained;
			// The store prices live only on the product and are not kept on the CurrencyPackage.
			info.priceUSDollars = node.GetFloat("priceUSDollars", 0f);
			info.priceJPYen = node.GetFloat("priceJPYen", 0f);
			_products.Add(info);
		}

		private static void ReadEnergyPackages(JSONArray content, List<EnergyPackage> list)
		{
			list.Clear();
			if (content == null)
			{
				return;
			}
			foreach (JSONNode node in content)
			{
				EnergyPackage package = new EnergyPackage();
				package.price = node.GetInt("price", 0);
				package.amountGained = node.GetInt("amountGained", 0);
				package.subGained = node.GetInt("subGained", 0);
				package.iconId = node.GetString("iconId", string.Empty);
				list.Add(package);
			}
		}

		/// <summary>
		/// Coin packages are read like energy packages, but without an icon.
		/// </summary>
		private static void ReadCoinPackages(JSONArray content, List<CoinPackage> list)
		{
			list.Clear();
			if (content == null)
			{
				return;
			}
			foreach (JSONNode node in content)
			{
				CoinPackage package = new CoinPackage();
				package.price = node.GetInt("price", 0);
				package.amountGained = node.GetInt("amountGained", 0);
				package.subGained = node.GetInt("subGained", 0);
				list.Add(package);
			}
		}
	}
}
