/*
 * Maps the Fields, Items and Covers layers to fixed lowercase names.
 */
using Entitas;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class LayerMap : ILayerMap
	{
		private IDictionary<LayerId, string> _map = new Dictionary<LayerId, string>();

		public LayerMap()
		{
			_map[LayerId.Fields] = "fields";
			_map[LayerId.Items] = "items";
			_map[LayerId.Covers] = "covers";
		}

		public string Get(LayerId layerId)
		{
			// Throws KeyNotFoundException for any LayerId other than the three set in the
			// constructor.
			return _map[layerId];
		}
	}
}
