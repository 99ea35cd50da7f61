/*
 * Boost handler where a cell can be selected only when itemHelper reports its item as swappable.
 */
using Entitas;
using strange.extensions.injector.impl;

namespace Alsanor.Hex4 {
	public class HandleItemSwapBoost : HandleBoost {
		public HandleItemSwapBoost() {}

		[Inject]
		public IItemHelper itemHelper { get; set; }
        [Inject]
        public MoveItemToSignal moveItemTo { get; set; }
        [Inject]
        public ISettings settings { get; set; }

		protected override bool IsSelectable(int index) {
			return itemHelper.IsSwappable(index);
		}

		/// <summary>
		/// Dispatches two moves with the same duration so the two items trade places; only the
		/// moves are dispatched here, and no board slot is written.
		/// </summary>
		protected void SwapItems(int originIndex, int targetIndex) {
            Entity item = board.GetItemAt(LayerId.Items, originIndex);
            Entity otherItem = board.GetItemAt(LayerId.Items, targetIndex);

            float movementDuration = settings.swapItemBoostMoveDuration;

            moveItemTo.Dispatch(item, targetIndex, movementDuration, false);
            moveItemTo.Dispatch(otherItem, originIndex, movementDuration, false);
        }
	}
}
