/*
 * HUD view contract: five parameterless button events, write-only texts plus lives and energy
 * values, and methods that refresh coin, currency, labels, activity and settings display.
 */
using System;

namespace Alsanor.Hex4 {
    public interface IAppHUDView : IWireableView {

        event System.Action onAddCurrency;

        event System.Action onAddEnergy;

        event System.Action onInvite;

        event System.Action onAddCoin;

        event System.Action onSetting;

        string nextLiveAtText { set; }

        string currencyText { set; }

        string coinText { set; }

        /// <summary>
        /// lives takes an int but energy takes a string, so the caller formats energy before
        /// setting it.
        /// </summary>
        int lives { set; }

        string energy { set; }

        void Refresh();

        void RefreshCoin(int coin);

        void RefreshCurrency(int currency);

        void SetUseEnergy(bool useEnergy);

        void RefreshLabel();

        void SetActivity(IActivityConfig activity);

        void ShowSetting(bool show);
    }
}
