/*
 * Single move from a start point to a target board index over a duration, with elapsed time, a
 * delay, and quad ease-in by default.
 */
using Entitas;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	public class Moving : Hex4Component
	{
		public EquationDelegate equation = Equations.QuadEaseIn;
		public int startX { get; set; }
		public int startY { get; set; }
		public int targetIndex { get; set; }
		public float duration { get; set; }

		public float elapsed { get; set; }

		public float delay { get; set; }
	}
}
