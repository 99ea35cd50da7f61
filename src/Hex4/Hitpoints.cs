/*
 * Component holding an integer hit point amount.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class Hitpoints : Hex4Component
	{
		public Hitpoints() : base() {}
        public int amount { get; set; }
	}
}
