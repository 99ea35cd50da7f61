/*
 * Boost contract: a boost is activated by BoostType, takes selection input by index, reports
 * selection changes through an event, and is then accepted or reset.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4 {
    public interface IBoost {

        event Action onSelectionChange;

        /// <summary>
        /// info is set-only, so callers supply the per-type BoostInfo map but can't read it back;
        /// currentInfo is the readable member.
        /// </summary>
        IDictionary<BoostType, BoostInfo> info { set; }

        /// <summary>
        /// This is an IEnumerator&lt;int&gt;, not an IEnumerable: it is stepped with MoveNext,
        /// can't go straight into foreach, and is used up after one pass unless the getter returns
        /// a fresh one.
        /// </summary>
        IEnumerator<int> selectedIndices { get; }

        bool isInputComplete { get; }

        BoostInfo currentInfo { get; }

        BoostType type { get; }

        Entitas.Entity item { get; set; }

        ColorId currentColor { get; set; }

        void Activate(BoostType type);

        void HandleInput(int index);

        void AddInput(int index);

        void RemoveInput(int index);

        bool IsSelected(int index);

        void AcceptAction();

        int GetSelectionAt(int index);

        void Reset();
    }
}
