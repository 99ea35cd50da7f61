/*
 * Component holding a single float delay; ItemEvents reads it as the base delay.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class Delay : Hex4Component
	{
		public float delay;
	}
}
