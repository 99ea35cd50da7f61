/*
 * Target alpha and tween time; the tutorial cover fades to 0 over 0.3.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class Opacity : Hex4Component
	{
		public Opacity() : base() {}

        public float alpha { get; set; }
        public float tweenTime { get; set; }
	}
}
