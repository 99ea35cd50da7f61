/*
 * Maps board indices to target indices separately for each layer, with at most one target per
 * source index.
 */
using Entitas;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	public class Connections : IConnections
	{
		private IDictionary<LayerId, IDictionary<int, int>> _connectionMap = new Dictionary<LayerId, IDictionary<int, int>>();

        public Connections()
		{
			// Pre-creating a map for every LayerId lets AddConnection and GetConnection index any
			// layer without a missing-key exception.
			foreach(LayerId layerId in EnumUtils.GetValues<LayerId>())
			{
				_connectionMap[layerId] = new Dictionary<int, int>();
			}
		}

		public void AddConnection(LayerId layerId, int from, int to)
		{
			// A second connection from the same index overwrites the first.
			_connectionMap[layerId][from] = to;
		}

		public int GetConnection(LayerId layerId, int index)
		{
			int target = -1;
			// A missing index returns -1 rather than throwing.
			if (!_connectionMap[layerId].TryGetValue(index, out target))
				target = -1;
			return target;
		}
	}
}
