/*
 * Component with an objective amount; HitWheel sets it to 1.
 */
using Entitas;

namespace Alsanor.Hex4
{
	public class RegisterObjective : Hex4Component
	{
		public int amount;
	}
}
