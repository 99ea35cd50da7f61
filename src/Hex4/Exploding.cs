/*
 * Component holding radius, amount and a flag to destroy all layers.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class Exploding : Hex4Component
	{
		public int radius { get; set; }
		public int amount { get; set; }
		public bool destroyAllLayers { get; set; }
	}
}
