using System.Collections.Generic;
using Entitas;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Works out how many hits the level's item goals still need (CalculateObjectiveHitpointsSignal,
	/// which the app context can send through the cross context) and keeps it in the round
	/// (IRound.objectiveHitpoints). Every item on the board, on any layer, whose type is one of the
	/// level's type goals adds its hitpoints (one for an item without hitpoints, as a droppable or
	/// a climber); the boss adds what its goal still lacks (the goal, with the round's extra, less
	/// the boss hits counted so far), since its cells carry no hitpoints. Before the first move of
	/// the round the result is also the round's starting value (initialObjectiveHitpoints).
	/// </summary>
	public class CalculateObjectiveHitpoints : Command
	{
		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IBoard board { get; set; }

		[Inject]
		public IObjectives objectives { get; set; }

		public override void Execute()
		{
			int total = 0;
			foreach (int index in board.allIndices)
			{
				foreach (Entity item in board.GetItemsAt(index))
				{
					total += HitpointsFor(item);
				}
			}
			total += BossHitpoints();

			round.objectiveHitpoints = total;
			if (round.moves == 0)
			{
				round.initialObjectiveHitpoints = total;
			}
		}

		private int HitpointsFor(Entity item)
		{
			if (item == null || item.HasComponent(CId.ToBeRemoved))
			{
				return 0;
			}
			ItemType type = item.GetComponent<ItemType>(CId.ItemType);
			if (type == null || type.id == ItemTypeId.Boss || !level.typeWinningConditions.ContainsKey(type.id))
			{
				return 0;
			}
			Hitpoints hitpoints = item.GetComponent<Hitpoints>(CId.Hitpoints);
			return hitpoints != null ? hitpoints.amount : 1;
		}

		private int BossHitpoints()
		{
			int goal;
			level.typeWinningConditions.TryGetValue(ItemTypeId.Boss, out goal);
			goal += round.GetExtraWinningCondition(ItemTypeId.Boss);
			int left = goal - objectives.GetTypeCount(ItemTypeId.Boss);
			return left > 0 ? left : 0;
		}
	}
}
