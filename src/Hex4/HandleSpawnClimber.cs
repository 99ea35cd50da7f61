using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Lets the climber spawners (ClimberSpawning, the "S" cover) send up new climbers between moves
	/// (HandleSpawnClimberSignal, from PrepareNextMove). While the level still asks for more
	/// climbers (its Climber goal) than have been cleared and stand on the board together, each
	/// spawner whose cell holds a plain gem turns that gem into a climber of a spawn colour, one a
	/// spawner and move; the colours of the new climbers are then changed where they would make a
	/// combo (CheckClimberColorsSignal). A level without a climber goal spawns none.
	/// </summary>
	public class HandleSpawnClimber : Command
	{
		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IObjectives objectives { get; set; }

		[Inject]
		public IItemHelper itemHelper { get; set; }

		[Inject]
		public IItemFactory itemFactory { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public CheckClimberColorsSignal checkClimberColors { get; set; }

		public override void Execute()
		{
			int missing = MissingClimbers();
			if (missing <= 0)
			{
				return;
			}

			var spawned = new List<int>();
			foreach (int index in FindSpawners())
			{
				if (spawned.Count >= missing)
				{
					break;
				}
				if (!IsPlainGem(index))
				{
					continue;
				}
				Entity item = board.GetItemAt(LayerId.Items, index);
				itemFactory.InitClimber(item, index, SpawnColor());
				ItemEvents itemEvents = item.EnsureComponent<ItemEvents>(CId.ItemEvents);
				itemEvents.events.Add(new ItemEvents.Event { id = ItemEventId.Appear });
				spawned.Add(index);
			}

			if (spawned.Count > 0)
			{
				checkClimberColors.Dispatch(spawned);
			}
		}

		/// <summary>The climbers the goal still needs beyond those cleared and those on the board.</summary>
		private int MissingClimbers()
		{
			int goal;
			if (!level.typeWinningConditions.TryGetValue(ItemTypeId.Climber, out goal))
			{
				return 0;
			}
			goal += round.GetExtraWinningCondition(ItemTypeId.Climber);
			return goal - objectives.GetTypeCount(ItemTypeId.Climber) - itemHelper.AmountOnBoard(ItemTypeId.Climber);
		}

		private List<int> FindSpawners()
		{
			var spawners = new List<int>();
			foreach (LayerId layerId in new[] { LayerId.Covers, LayerId.Fields })
			{
				foreach (int index in board.FindItemIndicesWithComponent(layerId, CId.ClimberSpawning))
				{
					if (board.IsOnBoard(index) && !spawners.Contains(index))
					{
						spawners.Add(index);
					}
				}
			}
			return spawners;
		}

		private bool IsPlainGem(int index)
		{
			Entity item = board.GetItemAt(LayerId.Items, index);
			if (item == null || item.HasComponent(CId.ToBeRemoved))
			{
				return false;
			}
			ItemType type = item.GetComponent<ItemType>(CId.ItemType);
			return type != null && type.id == ItemTypeId.Normal;
		}

		private ColorId SpawnColor()
		{
			ColorId color = round.GetRandomColor();
			return color >= ColorId.Color0 && color < ColorId.None ? color : colors.GetRandColor();
		}
	}
}
