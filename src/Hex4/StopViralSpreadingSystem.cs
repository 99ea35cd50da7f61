/*
 * Any viral item that takes damage switches off viral spreading in the shared spread state.
 */
using Entitas;

namespace Alsanor.Hex4 {
	public class StopViralSpreadingSystem : Hex4System {
		
		[Inject] public IViralSpread viralSpread { get; set; }		
	
		protected override int[] GetTypeIds() {
			return new int[] {
				CId.Viral,
				CId.Damage
			};
		}

		protected override void Process(Entity item) {
			viralSpread.isSpreading = false;
		}
	}
}
