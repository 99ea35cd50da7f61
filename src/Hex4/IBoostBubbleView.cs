/*
 * Boost bubble view that raises cancel and accept events, with a layout set per BoostType, a
 * visible flag, and write-only text and icon name.
 */
using UnityEngine;
using System;
using Alsanor.Strange.Mediators;

namespace Alsanor.Hex4 {
    public interface IBoostBubbleView : IMediatableView {

        event Action cancelBoost;
        event Action acceptBoost;

        void SetLayout(BoostType type, bool requiresSelections, bool isCancelable);
        bool visible { get; set; }

        string infoBubbleText { set; }

        string iconName { set; }
    }
}
