/*
 * Turns a pending opacity change into an Update item event for entities that have a view. The
 * event carries the alpha as value and the tween time as duration. UpdateOpacity is cleared either
 * way, so a viewless entity does not keep matching.
 */
using Entitas;

namespace Alsanor.Hex4 {
	public class RenderOpacitySystem : Hex4System {
		
		protected override int[] GetTypeIds() {
			return new int[] {
				CId.ViewComponent,
				CId.Opacity,
				CId.UpdateOpacity
			};
		}

		protected override void Process(Entity item) {
			Opacity opacity = item.GetComponent<Opacity>(CId.Opacity);
			ViewComponent viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
			if (viewComponent.view != null) {
				ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				ItemEvents.Event opacityEvent = new ItemEvents.Event { id = ItemEventId.Update };
				opacityEvent.options["value"] = opacity.alpha;
				opacityEvent.options["duration"] = opacity.tweenTime;
				itemEvents.events.Add(opacityEvent);
			}

			item.RemoveComponent(CId.UpdateOpacity);
		}
	}
}
