/*
 * Groups one boss attack's ammo entries with the probability read for that attack.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4 {
	public class AttackData{
		public List<AmmoData> ammo;
		public int probability;
    }
}
