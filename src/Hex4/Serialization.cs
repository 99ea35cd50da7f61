/*
 * Component with a string-to-string map, created empty; the private setter keeps code outside the
 * class from replacing it.
 */
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class Serialization : Hex4Component
	{
		public Serialization() : base()
		{
			this.data = new Dictionary<string, string>();
		}

		public IDictionary<string, string> data { get; private set; }
	}
}
