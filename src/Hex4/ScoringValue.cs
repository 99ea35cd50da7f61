/*
 * Component holding an integer amount, zero by default.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ScoringValue : Hex4Component
	{
		public ScoringValue () : base() {}
        public int amount { get; set; }
	}
}
