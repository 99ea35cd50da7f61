/*
 * Passes every entity marked ToBeRemoved to the reset-item signal; the marker itself is not
 * removed here.
 */
using Entitas;

namespace Alsanor.Hex4 {
	public class RemoveItemSystem : Hex4System {

		[Inject] public ResetItemSignal resetItem { get; set; }
		
		protected override int[] GetTypeIds() {
			return new int[] {
				CId.ToBeRemoved
			};
		}

		protected override void Process(Entity item) {
			resetItem.Dispatch(item);
		}
	}
}
