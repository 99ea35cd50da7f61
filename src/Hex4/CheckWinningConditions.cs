using System.Collections.Generic;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Tells whether the level's goals are met (CheckWinningConditionsSignal, at the end of every
	/// move; the answer goes into the ReturnValue). A score goal (minScoreWinningCondition) is the
	/// level's only goal, as the HUD shows it; otherwise every item goal (with the round's extra
	/// amounts), colour goal and skill goal must be reached. A level without goals is won when
	/// its moves are used up with the score of its first star.
	/// </summary>
	public class CheckWinningConditions : Command
	{
		[Inject]
		public ReturnValue<bool> result { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public IScore score { get; set; }

		[Inject]
		public IObjectives objectives { get; set; }

		public override void Execute()
		{
			bool won = AreGoalsMet();
			if (result != null)
			{
				result.value = won;
			}
			if (won)
			{
				Log.Info("GOALS MET [" + level.name + "] SCORE " + score.amount + " MOVES " + round.moves + "/" + round.maxMoves);
			}
		}

		private bool AreGoalsMet()
		{
			if (level.minScoreWinningCondition > 0)
			{
				return score.amount >= level.minScoreWinningCondition;
			}

			bool hasGoals = false;
			foreach (KeyValuePair<ItemTypeId, int> condition in level.typeWinningConditions)
			{
				hasGoals = true;
				int target = condition.Value + round.GetExtraWinningCondition(condition.Key);
				if (objectives.GetTypeCount(condition.Key) < target)
				{
					return false;
				}
			}
			foreach (ColorWinningCondition condition in level.colorWinningConditions)
			{
				hasGoals = true;
				if (objectives.GetColorCount(condition.colors) < condition.amount)
				{
					return false;
				}
			}
			if (level.skillWinningConditions != null)
			{
				foreach (KeyValuePair<CompanionTypeId, int> condition in level.skillWinningConditions)
				{
					hasGoals = true;
					if (objectives.GetSkillCount(condition.Key) < condition.Value)
					{
						return false;
					}
				}
			}
			if (hasGoals)
			{
				return true;
			}

			bool outOfMoves = level.maxMoves > 0 && round.moves >= round.maxMoves;
			int firstStar = level.starThresholds != null && level.starThresholds.Count > 0 ? level.starThresholds[0] : 1;
			return outOfMoves && score.amount >= firstStar;
		}
	}
}
