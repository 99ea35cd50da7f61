/*
 * Component naming a triggered effect by its EffectId.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class TriggeredEffect : Hex4Component
    {
		public TriggeredEffect() : base() {}

        public EffectId id { get; set; }
	}
}
