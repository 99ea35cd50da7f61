/*
 * Plain record for one ammo entry: its type code, board layer, amount and hitpoints.
 */
namespace Alsanor.Hex4 {
	public class AmmoData {
		public int hitpoints;
		public int amount;
		public string type;
		public LayerId layer;
    }
}
