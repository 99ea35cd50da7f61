/*
 * Component holding float x and y screen coordinates, both zero at first.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class ScreenPosition : Hex4Component
    {
		public ScreenPosition() : base() {}

        public float x { get; set; }
        public float y { get; set; }
	}
}
