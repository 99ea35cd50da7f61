/*
 * Coin-purchase view contract: it raises close and an int-carrying buy event, takes more and
 * no-more texts, and is given normal and discount package lists with a discount flag.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4 {
    public interface IAddCoinView : IWireableView {

        event Action onClose;

        event Action<int> onBuyCoin;

        string addMore { set; }

        string addNoMore { set; }

        void UpdateCoinPackages(
            IList<CoinPackage> packages,
            IList<CoinPackage> discountPackages,
            ILocalizationService localization,
            bool isDiscount);
    }
}
