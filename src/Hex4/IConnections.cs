/*
 * Records connections per LayerId from one int to another, and reads back the connection stored
 * for an index.
 */
namespace Alsanor.Hex4
{
	public interface IConnections
	{
		void AddConnection(LayerId layerId, int from, int to);
		int GetConnection(LayerId layerId, int index);
	}
}
