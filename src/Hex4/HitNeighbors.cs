using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Hits what stands next to cells that were cleared (HitNeighborsSignal: the cells and whether
	/// the hits destroy): every cell next to one of them, and not one of them, is hit once. Its
	/// topmost entity that neighbours can hit (HittableByNeighbor: dirt, fish cans, viral items,
	/// creator fields, ...) takes the hit, unless an entity above it stops hits; a boss next to
	/// the cells takes one hit (HitBossSignal).
	/// </summary>
	public class HitNeighbors : Command
	{
		private static readonly LayerId[] TOP_DOWN = { LayerId.Covers, LayerId.Items, LayerId.Fields };

		[Inject]
		public IList<int> indices { get; set; }

		[Inject]
		public bool destroy { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public HitItemSignal hitItem { get; set; }

		[Inject]
		public HitBossSignal hitBoss { get; set; }

		public override void Execute()
		{
			if (indices == null || indices.Count == 0)
			{
				return;
			}
			var cleared = new HashSet<int>(indices);
			var done = new HashSet<int>();
			var bossCells = new List<int>();

			foreach (int index in indices)
			{
				foreach (int neighbor in board.GetNeighborIndices(index))
				{
					if (cleared.Contains(neighbor) || !done.Add(neighbor) || !board.IsOnBoard(neighbor))
					{
						continue;
					}
					HitCell(neighbor, bossCells);
				}
			}

			if (bossCells.Count > 0)
			{
				hitBoss.Dispatch(bossCells, 1, false);
			}
		}

		private void HitCell(int index, List<int> bossCells)
		{
			foreach (LayerId layerId in TOP_DOWN)
			{
				Entity item = board.GetItemAt(layerId, index);
				if (item == null || item.HasComponent(CId.Empty))
				{
					continue;
				}
				if (item.HasComponent(CId.HittableByNeighbor))
				{
					if (item.HasComponent(CId.HittableBoss))
					{
						bossCells.Add(index);
					}
					else
					{
						hitItem.Dispatch(item, destroy);
					}
					return;
				}
				if (item.HasComponent(CId.HitStopping))
				{
					return;
				}
			}
		}
	}
}
