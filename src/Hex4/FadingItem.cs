/*
 * Fade state with from, to, duration and elapsed time, eased linearly by default.
 */
using Entitas;
using UnityEngine;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	public class FadingItem : Hex4Component
	{
		public EquationDelegate equation = Equations.Linear;
		public float from { get; set; }
		public float to { get; set; }
		public float duration { get; set; }

		public float elapsed { get; set; }
	}
}
