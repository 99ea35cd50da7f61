/*
 * Energy-purchase view contract: it raises close, buy (with an int) and ask-friends events, and
 * receives package and discount lists, two energy amounts, localization and a discount flag.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4 {
    public interface IAddEnergyView : IWireableView {

        event Action onClose;

        event Action<int> onBuyEnergy;

        event Action onAskFriends;

        string titleText { set; }

        void UpdateEnergyPackages(
            IList<EnergyPackage> packages,
            IList<EnergyPackage> discountPackages,
            int facebookRequestEnergyAmout,
            int energyAutoRefillAmount,
            ILocalizationService localization,
            bool isDiscount);
    }
}
