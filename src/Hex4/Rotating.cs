/*
 * Component holding a direction integer and an isRotating flag.
 */
using Entitas;

namespace Alsanor.Hex4
{
	class Rotating : Hex4Component
	{
		public int direction;
		public bool isRotating;
	}
}
