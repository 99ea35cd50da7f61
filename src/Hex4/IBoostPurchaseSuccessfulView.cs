/*
 * Purchase-success view that raises a continue event and takes write-only texts and an info icon
 * index.
 */
using System;

namespace Alsanor.Hex4 {
    public interface IBoostPurchaseSuccessfulView : IWireableView {

        event Action onContinue;

        string title { set; }

        string info { set; }

        string buttonText { set; }

        string amountText { set; }

        int infoIconIndex { set; }
    }
}
