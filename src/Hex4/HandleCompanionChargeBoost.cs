/*
 * Boost handler whose IsSelectable always returns false, so the inherited Execute never changes
 * selection or input for any tap.
 */
using Entitas;

namespace Alsanor.Hex4 {
    public class HandleCompanionChargeBoost : HandleBoost {
        public HandleCompanionChargeBoost() {}

        [Inject]
        public ICompanion companion { get; set; }
        [Inject]
        public EnterReceivingInputSignal enterReceivingInput { get; set; }

        protected override bool IsSelectable(int index) {
            return false;
        }
    }
}
