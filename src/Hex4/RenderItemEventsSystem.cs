using Entitas;

namespace Alsanor.Hex4 {
	/// <summary>
	/// Sends queued item events to the view, which reports how long the phase must wait for its
	/// animations.
	/// </summary>
	public class RenderItemEventsSystem : Hex4System {
		
		protected override int[] GetTypeIds() {
			return new int[] {
				CId.ViewComponent,
				CId.ItemEvents
			};
		}

		protected override void Process(Entity item) {
			IComponentView componentView = item.GetComponent<ViewComponent>(CId.ViewComponent).view;
			
			// Only items with a view has to render events.
			if (componentView == null) {
				return;
			}
			
			ItemEvents itemEvents = item.GetComponent<ItemEvents>(CId.ItemEvents);			

			float finishPhaseOnDelay = componentView.HandleItemEvents(itemEvents.events);

			// A positive return holds the phase open for that many seconds; zero or less adds no
			// wait.
			if (finishPhaseOnDelay > 0) {
				Delay delay = item.EnsureComponent<Delay>(CId.DelayFinishingPhase);
				delay.delay = finishPhaseOnDelay;
			}

			item.RemoveComponent(CId.ItemEvents);
			
			// This is to prevent Present events from being rendered prematurely.
			item.PreventComponent(CId.ItemEventsBaseDelay);
		}
	}
}
