/*
 * Re-adds every component id listed in the entity's ReloadingAfterSwap data through
 * EnsureComponent. The ReloadingAfterSwap component itself stays, so this repeats on every run.
 */
using Entitas;

namespace Alsanor.Hex4 {
	public class ReloadAfterSwap : Hex4System {

		protected override int[] GetTypeIds() {
			return new int[] {
				CId.ReloadingAfterSwap
			};
		}

		protected override void Process(Entity item) {			
			Reloadable reloadable = item.GetComponent<Reloadable>(CId.ReloadingAfterSwap);
			foreach (int cid in reloadable.componentIdsToReload) {
				item.EnsureComponent(cid);
			}
		}
	}
}
