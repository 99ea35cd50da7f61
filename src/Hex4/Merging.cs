/*
 * Component holding one board index integer for a merge.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class Merging : Hex4Component
	{
		public Merging() : base() {}
        public int index { get; set; }
	}
}
