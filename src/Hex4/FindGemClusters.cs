using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Finds the clusters of neighbouring gems of one colour on the board (FindGemClustersSignal:
	/// the list to fill), for adaptive colour spawning: every group of two or more normal gems
	/// of a real colour that touch each other, cells in the order they were reached from the
	/// group's first cell.
	/// </summary>
	public class FindGemClusters : Command
	{
		[Inject]
		public List<GemCluster> clusters { get; set; }

		[Inject]
		public IBoard board { get; set; }

		public override void Execute()
		{
			if (clusters == null)
			{
				return;
			}
			var visited = new HashSet<int>();
			foreach (int start in board.allIndices)
			{
				ColorId color = GetColor(start);
				if (color == ColorId.None || !visited.Add(start))
				{
					continue;
				}
				var cluster = new GemCluster { color = color };
				var open = new Queue<int>();
				open.Enqueue(start);
				while (open.Count > 0)
				{
					int index = open.Dequeue();
					cluster.indices.Add(index);
					foreach (int neighbor in board.GetNeighborIndices(index))
					{
						if (!visited.Contains(neighbor) && GetColor(neighbor) == color)
						{
							visited.Add(neighbor);
							open.Enqueue(neighbor);
						}
					}
				}
				if (cluster.indices.Count > 1)
				{
					clusters.Add(cluster);
				}
			}
		}

		private ColorId GetColor(int index)
		{
			Entity item = board.GetItemAt(LayerId.Items, index);
			if (item == null || !item.HasComponent(CId.ItemColor) || item.HasComponent(CId.ToBeRemoved))
			{
				return ColorId.None;
			}
			ItemType type = item.GetComponent<ItemType>(CId.ItemType);
			if (type == null || type.id != ItemTypeId.Normal)
			{
				return ColorId.None;
			}
			ColorId color = item.GetComponent<ItemColor>(CId.ItemColor).id;
			return color >= ColorId.Color0 && color < ColorId.None ? color : ColorId.None;
		}
	}
}
