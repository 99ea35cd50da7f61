/*
 * Boost-purchase view that raises close, purchase (with an int) and add-currency events, and is
 * filled through write-only texts, two prices, discount display and an info icon index.
 */
using System;
using UnityEngine;

namespace Alsanor.Hex4 {
    public interface IBoostPurchaseView : IWireableView {

        event Action onClose;

        event Action<int> onPurchase;

        event Action onAddCurrency;

        string titleText { set; }

        string captionText { set; }

        string itemName { set; }

        string itemDescr { set; }

        string iconName { set; }

        string price1 { set; }

        string price3 { set; }

        bool showDiscount { set; }

        string discountRate { set; }

        int infoIconIndex { set; }

        /// <summary>
        /// SetPos takes int x and y, the same types as the x and y of IBoostPurchase.
        /// </summary>
        void SetPos(int x, int y);
    }
}
