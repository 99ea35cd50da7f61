/*
 * Component holding one float scale value, zero by default.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class Score_Scale : Hex4Component
	{
		public Score_Scale () : base() {}
        public float scale { get; set; }
	}
}
