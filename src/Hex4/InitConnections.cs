using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Links each portal entrance of the covers layer with its exit, both ways
	/// (IConnections, LayerId.Covers): a portal's id is the Connection the level's cover options
	/// gave it, or else its cell of the covers "connections" matrix. Entrances and exits of one id
	/// are paired in index order.
	/// </summary>
	public class InitConnections : Command
	{
		private const string CONNECTIONS = "connections";
		private const string NO_ID = "-";

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IConnections connections { get; set; }

		public override void Execute()
		{
			var entrances = new Dictionary<string, List<int>>();
			var exits = new Dictionary<string, List<int>>();

			foreach (int index in board.allIndices)
			{
				Entity cover = board.GetItemAt(LayerId.Covers, index);
				if (cover == null)
				{
					continue;
				}
				if (cover.HasComponent(CId.PortalEntrance))
				{
					AddTo(entrances, GetId(cover, index), index);
				}
				else if (cover.HasComponent(CId.PortalExit))
				{
					AddTo(exits, GetId(cover, index), index);
				}
			}

			foreach (KeyValuePair<string, List<int>> pair in entrances)
			{
				List<int> exitIndices;
				if (!exits.TryGetValue(pair.Key, out exitIndices))
				{
					Log.Warning("Portal " + pair.Key + " has no exit.");
					continue;
				}
				for (int i = 0; i < pair.Value.Count && i < exitIndices.Count; i++)
				{
					connections.AddConnection(LayerId.Covers, pair.Value[i], exitIndices[i]);
					connections.AddConnection(LayerId.Covers, exitIndices[i], pair.Value[i]);
				}
			}
		}

		private string GetId(Entity portal, int index)
		{
			Connection connection = portal.GetComponent<Connection>(CId.Connection);
			if (connection != null && !string.IsNullOrEmpty(connection.id) && connection.id != NO_ID)
			{
				return connection.id;
			}
			int x = board.GetGridX(index);
			int y = board.GetGridY(index) + board.scrollOffset;
			return level.GetFromLayer(ConfigLayerId.COVERS, CONNECTIONS, x, y);
		}

		private static void AddTo(Dictionary<string, List<int>> portals, string id, int index)
		{
			List<int> indices;
			if (!portals.TryGetValue(id, out indices))
			{
				indices = new List<int>();
				portals[id] = indices;
			}
			indices.Add(index);
		}
	}
}
