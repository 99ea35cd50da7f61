/*
 * Shows one energy package's localized amount, icon and price, and keeps the given index so that a
 * buy press reports it through onBuyEnergy.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4
{
    public class EnergyPackageView : MonoBehaviour
    {
        public UILabel amountLabel;
        public UISprite icon;
        public UILabel priceLabel;

        public Action<int> onBuyEnergy;
        private int _index;

        public void UpdateEnergyPackage(int index, EnergyPackage package, ILocalizationService localizationService)
        {
            this._index = index;
            this.amountLabel.text = localizationService.GetText("ui_energy_prefix", package.amountGained);
            this.icon.spriteName = package.iconId;
            this.priceLabel.text = package.price.ToString();
        }

        public void OnBuyEnergy()
        {
            // onBuyEnergy must be assigned before a press, since it is invoked without a null
            // check.
            this.onBuyEnergy(this._index);
        }
    }
}
