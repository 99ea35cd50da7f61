/*
 * Turns a rotating item to a new direction, but only when the round's last action was activating
 * an item. It then queues a Rotate event with that direction. ToRotate is cleared in every case,
 * so the request never carries over to a later turn.
 */
using System.Collections.Generic;
using Entitas;
using Alsanor.Utils;

namespace Alsanor.Hex4 { 
	class RotateSystem : Hex4System { 

		[Inject] public ISettings settings { get; set; }	
		
		[Inject] public IRound round { get; set; }
		
		protected override int[] GetTypeIds() {
			return new []{ CId.Rotating, CId.ToRotate };
		}

		protected override void Process(Entity item) {
			Rotating rotating = item.GetComponent<Rotating>(CId.Rotating);
			if (rotating.isRotating && round.lastActionType == LastActionType.ActivateItem) {
				if (settings.rotateCannonRandomly) {
					// Random mode removes the current direction and picks from the five that
					// remain. Example: direction 2 leaves 0, 1, 3, 4 and 5.
					List<int> directions = new List<int>{ 0, 1, 2, 3, 4, 5 };
					directions.Remove(rotating.direction);
					rotating.direction = directions[SeededRandom.NextInt(5)];
				} else {
					// Otherwise the item steps one direction clockwise in index order, wrapping 5
					// back to 0.
					rotating.direction++;
					if (rotating.direction >= 6) {
						rotating.direction = 0;
					}
				}
			
				ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				ItemEvents.Event itemEvent = new ItemEvents.Event { id = ItemEventId.Rotate };
				itemEvent.options["direction"] = rotating.direction;
				itemEvents.events.Add(itemEvent);
			}

			item.RemoveComponent(CId.ToRotate);
		}

	}
}
