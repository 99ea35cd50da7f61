/*
 * Component carrying a single integer amount field for boss damage.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class BossDamage : Hex4Component {
		public int amount;
	}
}
