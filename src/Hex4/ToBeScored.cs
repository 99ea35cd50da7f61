/*
 * Component with a score amount that starts at 1.
 */
using Entitas;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class ToBeScored : Hex4Component
	{
		public ToBeScored () : base()
		{
			this.amount = 1;
		}
        public int amount { get; set; }
	}
}
