/*
 * Component holding a single Unity Color value.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ScoreColor : Hex4Component
	{
		public Color color;
	}
}
