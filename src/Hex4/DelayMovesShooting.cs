/*
 * Component holding a deltaMoves integer, zero by default.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class DelayMovesShooting : Hex4Component
    {
        public DelayMovesShooting() : base() {}

        public int deltaMoves { get; set; }
	}
}
