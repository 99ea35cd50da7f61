/*
 * Declares pricing data: an initial currency amount, a life refill price and gacha costs,
 * including a discounted coin cost. It holds currency, energy and coin package lists, some with
 * first or discount variants, a list of payment product infos, and a lookup from product id to a
 * currency package.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public interface IPricing : IUpdateable
	{
		int initialAmountCurrency { get; }
		int refillLivesPrice { get; }
		int gachaCoinCost { get; }
		int gachaTicketCost { get; }

		int gachaCoinCostDiscount { get; }

		IList<CurrencyPackage> packages { get; }

		IList<CurrencyPackage> firstPackages { get; }

		IList<CurrencyPackage> discountPackages { get; }

		IList<EnergyPackage> energyPackages { get; }

		IList<EnergyPackage> discountEnergyPackages { get; }

		IList<CoinPackage> discountCoinPackages { get; }

		IList<CoinPackage> coinPackages { get; }

		List<PaymentService.ProductInfo> products { get; }

		/// <summary>
		/// GetPackage returns a CurrencyPackage only, so energy and coin packages have no lookup by
		/// id here.
		/// </summary>
		CurrencyPackage GetPackage (string productId);
	}
}
