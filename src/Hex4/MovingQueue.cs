/*
 * Component holding a queue of Moving entries, created empty in the constructor.
 */
using System.Collections.Generic;
using Entitas;

namespace Alsanor.Hex4
{
	public class MovingQueue : Hex4Component
	{
		public MovingQueue() : base() {
			queue = new Queue<Moving>();
		}

		public Queue<Moving> queue { get; set; }
	}
}
