/*
 * Currency-purchase view contract that raises close, buy (with an int) and retry events; its texts
 * are write-only and packages are added one per AddPackage call.
 */
using System;

namespace Alsanor.Hex4 {
    public interface IAddCurrencyView : IWireableView {

        event Action onClose;

        event Action<int> onBuyClick;

        event Action onRetry;

        ILocalizationService localizationService { get; set; }

        string addMore { set; }

        string addNoMore { set; }

        string captionText { set; }

        string retryText { set; }

        void ShowRetryButton(bool visible);

        void LayoutPackages();

        void CleanUp();

        /// <summary>
        /// Each call takes an int id, an isJp flag, a text, and both a normal and a discount
        /// CurrencyPackage.
        /// </summary>
        void AddPackage(int id, bool isJp, string subgainedText, CurrencyPackage package, CurrencyPackage discountPackage);
    }
}
