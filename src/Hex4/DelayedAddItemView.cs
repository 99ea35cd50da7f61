/*
 * Component holding one float, timeLeft, which starts at zero.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class DelayedAddItemView : Hex4Component
	{
		public float timeLeft;
	}
}
