/*
 * Boost button view with a read-only index and write-only label, amount, refill ratio, unlock and
 * discount display, plus an icon setter.
 */
using UnityEngine;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4 {
    public interface IBoostButtonView : IMediatableView {

        int index { get; }

        bool showAmount { set; }

        string label { set; }

        float refillRatio { set; }

        bool unlocked { set; }

        void SetIcon(string icon);

        bool showDiscount { set; }

        string discountRate { set; }
    }
}
