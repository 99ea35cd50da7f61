using System;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Brings the round's statistics up to date at the end of a move (UpdateRoundStatsSignal; the
	/// bool is whether the round is won): the score, the moves made, the stars the score reaches
	/// (none before the round is won), and the objective items the level asks for and how many
	/// of them were collected (each goal counts up to its target).
	/// </summary>
	public class UpdatedRoundStats : Command
	{
		[Inject]
		public bool won { get; set; }

		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IScore score { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IObjectives objectives { get; set; }

		public override void Execute()
		{
			roundStats.score = score.amount;
			roundStats.moves = round.moves;
			roundStats.stars = won ? Math.Max(1, level.GetStarsForScore(score.amount)) : 0;
			roundStats.amountCascadesMax = Math.Max(roundStats.amountCascadesMax, round.cascades);

			int required = 0;
			int collected = 0;
			foreach (KeyValuePair<ItemTypeId, int> condition in level.typeWinningConditions)
			{
				int target = condition.Value + round.GetExtraWinningCondition(condition.Key);
				required += target;
				collected += Math.Min(target, objectives.GetTypeCount(condition.Key));
			}
			foreach (ColorWinningCondition condition in level.colorWinningConditions)
			{
				required += condition.amount;
				collected += Math.Min(condition.amount, objectives.GetColorCount(condition.colors));
			}
			roundStats.objectiveItemsRequired = required;
			roundStats.objectiveItemsCollected = collected;
		}
	}
}
