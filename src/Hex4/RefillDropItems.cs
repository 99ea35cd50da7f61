using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Brings a new droppable onto the board at the start of a turn (RefillDropItemsSignal, from
	/// PrepareNextMove), once a turn (IDropping.shouldSpawn, which InitInput sets again): for the
	/// first droppable type the level collects (Drop1, Drop2, Drop3) of which the board and the
	/// collected ones together are still short of the goal, a plain gem at the top of the board
	/// becomes one of that type; an enter field's gem first, else the gem in the top cell of a
	/// column, the column picked at random.
	/// </summary>
	public class RefillDropItems : Command
	{
		private static readonly ItemTypeId[] DROP_TYPES = { ItemTypeId.Drop1, ItemTypeId.Drop2, ItemTypeId.Drop3 };

		[Inject]
		public IDropping dropping { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IObjectives objectives { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IItemHelper itemHelper { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		public override void Execute()
		{
			if (!dropping.shouldSpawn)
			{
				return;
			}
			foreach (ItemTypeId type in DROP_TYPES)
			{
				int goal;
				if (!level.typeWinningConditions.TryGetValue(type, out goal))
				{
					continue;
				}
				goal += round.GetExtraWinningCondition(type);
				if (objectives.GetTypeCount(type) + itemHelper.AmountOnBoard(type) >= goal)
				{
					continue;
				}
				int cell = FindSpawnCell();
				if (cell >= 0)
				{
					itemFactory.InitDroppingItem(board.GetItemAt(LayerId.Items, cell), cell, type);
					dropping.shouldSpawn = false;
				}
				return;
			}
		}

		private int FindSpawnCell()
		{
			var tops = new List<int>();
			foreach (int index in board.allIndices)
			{
				if (!IsPlainGem(index))
				{
					continue;
				}
				Entity field = board.GetItemAt(LayerId.Fields, index);
				if (field != null && field.HasComponent(CId.Enter))
				{
					return index;
				}
				int above = board.GetNeighborIndex(index, BoardNeighbors.NORTH);
				if (above < 0 || !board.IsOnBoard(above))
				{
					tops.Add(index);
				}
			}
			return tops.Count > 0 ? tops[Alsanor.Utils.SeededRandom.NextInt(tops.Count)] : -1;
		}

		private bool IsPlainGem(int index)
		{
			if (!board.IsOnBoard(index) || !itemHelper.IsSwappable(index))
			{
				return false;
			}
			Entity item = board.GetItemAt(LayerId.Items, index);
			ItemType type = item != null ? item.GetComponent<ItemType>(CId.ItemType) : null;
			return type != null && type.id == ItemTypeId.Normal && !item.HasComponent(CId.ToBeRemoved);
		}
	}
}
