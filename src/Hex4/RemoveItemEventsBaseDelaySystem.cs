/*
 * Removes the base delay from every entity that has one, so later item events start without it.
 */
using Entitas;

namespace Alsanor.Hex4 {
	public class RemoveItemEventsBaseDelaySystem : Hex4System {

		protected override int[] GetTypeIds() {
			return new int[] {
				CId.ItemEventsBaseDelay
			};
		}

		protected override void Process(Entity item) {			
			item.RemoveComponent(CId.ItemEventsBaseDelay);			
		}
	}
}
