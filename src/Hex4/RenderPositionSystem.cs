/*
 * Pushes the stored screen coordinates to the entity's view when one exists, then clears
 * UpdateScreenPosition. A view is therefore updated only on runs where that flag has been set
 * again, as MoveSystem does.
 */
using Entitas;

namespace Alsanor.Hex4 {
	public class RenderPositionSystem : Hex4System {
		
		[Inject] public IBoard board { get; set; }
		
		protected override int[] GetTypeIds() {
			return new int[] {
				CId.ViewComponent,
				CId.ScreenPosition,
				CId.UpdateScreenPosition
			};
		}

		protected override void Process(Entity item) {
			ScreenPosition screenPosition = item.GetComponent<ScreenPosition>(CId.ScreenPosition);
			
			float x = screenPosition.x;
			float y = screenPosition.y;

			ViewComponent viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
			if (viewComponent.view != null) {
				viewComponent.view.UpdatePosition(x, y);
			}

			item.RemoveComponent(CId.UpdateScreenPosition);
		}
	}
}
