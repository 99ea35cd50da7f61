using Entitas;

namespace Alsanor.Hex4 {
	/// <summary>
	/// Returns an entity to the cache after stripping it from the hint list and starting its view's
	/// removal.
	/// </summary>
	public class RecycleSystem : Hex4System {
		
		[Inject] public IEntityCache cache { get; set; }
		
		[Inject] public IHint hint { get; set; }
		
		protected override int[] GetTypeIds() {
			return new int[] {
				CId.Recycle
			};
		}

		protected override void Process(Entity item) {
			/*some items might not exist anymore, even if they are still in the 
			 * hint list. this case is not covered by this system but by destroy.
			 * those items can occur if you caused game over and try to destroy them*/
			if (hint.hintedItems.Contains(item)) {
				hint.hintedItems.Remove(item);
			}
			
			if (item.HasComponent(CId.ViewComponent)) {
				ViewComponent viewComponent = item.GetComponent<ViewComponent>(CId.ViewComponent);
				// Only items with a view have extra work to do here.
				if (viewComponent.view != null) {
					// EnsureComponent adds DelayDestroy when it is missing, so an item without it
					// has its view removed with that component's default delay.
					float delay = item.EnsureComponent<Delay>(CId.DelayDestroy).delay;
					viewComponent.view.Remove(delay);
				}
			}

			// Components are cleared before the entity goes back to the cache so a reused entity
			// starts empty.
			item.RemoveAllComponents();
			cache.DestroyEntity(item);
		}
	}
}
