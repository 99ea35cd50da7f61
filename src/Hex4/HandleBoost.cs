/*
 * Base command for taps during a boost. A tap on a non-negative, selectable index toggles that
 * index. If the index is already selected, its marker is cleared and its input removed; otherwise
 * it is added as input and marked, and AcceptAction runs once the boost reports its input
 * complete. Subclasses decide only which cells are selectable.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4 {
    public abstract class HandleBoost : Command {
        protected HandleBoost() {}

        [Inject]
        public int index { get; set; }
        [Inject]
        public IBoost boost { get; set; }
        [Inject]
        public IBoard board { get; set; }
        [Inject]
        public SetSelectionSignal setSelection { get; set; }

        public override void Execute() {
            // Negative indices are ignored before IsSelectable is ever called.
            if (index >= 0 && IsSelectable(index)) {
                // toggle selection state
                if (boost.IsSelected(index)) {
                    AddSelectionLayer(index, false);
                    boost.RemoveInput(index);
                }
                else {
                    SelectInput();
                    if (boost.isInputComplete) {
                        boost.AcceptAction();
                    }
                }
            }
        }

        void SelectInput() {
            boost.AddInput(index);
            AddSelectionLayer(index, true);
        }

        protected abstract bool IsSelectable(int index);

        /// <summary>
        /// selected defaults to false, so a call without the flag clears the marker.
        /// </summary>
        protected void AddSelectionLayer(int itemIndex, bool selected = false) {
            setSelection.Dispatch(itemIndex, selected);
        }
    }
}
