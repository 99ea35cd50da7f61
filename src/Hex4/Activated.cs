/*
 * Activation marker that starts with fromIndex -1 and color None until set.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class Activated : Hex4Component
    {
		public Activated() : base() {
			fromIndex = -1;
			color = ColorId.None;
		}

		public int fromIndex { get; set; }
		public ColorId color { get; set; }
	}
}
