/*
 * Removes the ItemEventsBaseDelay component from each item on the Items layer, across all
 * board.count cells.
 */
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Hex4 {
	public class CleanUpLeakedComponents : Command {
		public CleanUpLeakedComponents() {}

		[Inject]
		public IBoard board { get; set; }

		public override void Execute() {
			RemoveUnusedAnimationDelays();
		}

		void RemoveUnusedAnimationDelays() {
			int boardCount = board.count;
			for (int i = 0; i < boardCount; i++) {
				Entity item = board.GetItemAt(LayerId.Items, i);
				// A cell may have no item on the Items layer; such cells are skipped.
				if (item != null) {
					item.PreventComponent(CId.ItemEventsBaseDelay);
				}
			}
		}
	}
}
