/*
 * Component carrying a single destroy flag.
 */
using Entitas;

namespace Alsanor.Hex4 
{
	public class Damage : Hex4Component {
		public bool destroy;
	}
}
