/*
 * Re-adds every component id listed in the entity's ReloadingBeforeHandleItem data through
 * EnsureComponent. That component is not removed here, so this repeats on every run.
 */
using Entitas;

namespace Alsanor.Hex4 {
	public class ReloadBeforeHandleItemSystem : Hex4System {

		protected override int[] GetTypeIds() {
			return new int[] {
				CId.ReloadingBeforeHandleItem
			};
		}

		protected override void Process(Entity item) {			
			Reloadable reloadable = item.GetComponent<Reloadable>(CId.ReloadingBeforeHandleItem);
			foreach (int cid in reloadable.componentIdsToReload) {
				item.EnsureComponent(cid);
			}
		}
	}
}
