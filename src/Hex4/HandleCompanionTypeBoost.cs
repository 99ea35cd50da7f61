/*
 * Boost handler that treats every non-negative index as selectable.
 */
using Entitas;

namespace Alsanor.Hex4 {
    public class HandleCompanionTypeBoost : HandleBoost {
        public HandleCompanionTypeBoost() {}

        protected override bool IsSelectable(int index) {
            return true;
        }
    }
}
