/*
 * Command that builds objective progress and sends it along with the round's completion percentage
 * and the score. During the RenderInitialBoard phase it dispatches the init signal. In any other
 * phase it dispatches the update signal and also stores the progress and percentage on the shared
 * args object.
 */
using strange.extensions.command.impl;
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class UpdateScoreAndObjectivesUI : Command 
	{

		[Inject]
		public IObjectives objectives { get; set; }

		[Inject]
		public IScore score { get; set; }

		[Inject]
		public ILevel levelConfig { get; set; }

		[Inject]
		public IRound round { get; set; }

		[Inject]
		public ScoreAndObjectivesUpdatedSignal scoreAndObjectivesUpdated { get; set; }

		[Inject]
		public InitScoreAndObjectivesSignal initScoreAndObjectives { get; set; }

		[Inject]
		public IColors colors { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public IScoreAndObjectivesUpdatedArgs scoreAndObjectivesArgs { get; set; }

		public override void Execute() 
		{
			IList<ObjectiveProgress> progress = CalcProgressInfo();
			float completionPercentage = round.progress;
			if(phases.currentType == PhaseType.RenderInitialBoard)
			{
				initScoreAndObjectives.Dispatch(progress, completionPercentage, score);
			}
			else
			{
				scoreAndObjectivesUpdated.Dispatch(progress, completionPercentage, score);

				// Populate signal data object
				scoreAndObjectivesArgs.progress = progress;
				// The args object is only refreshed outside the initial render, so it keeps the
				// values from the last update.
				scoreAndObjectivesArgs.completionPercentage = completionPercentage;
			}
		}

		/// <summary>
		/// A positive minimum score yields a single score objective and skips type and color
		/// conditions entirely. Otherwise the list holds one entry per type condition, then one per
		/// color condition, in that order. With no conditions of any kind, the list is empty.
		/// </summary>
		private IList<ObjectiveProgress> CalcProgressInfo()
		{
			List<ObjectiveProgress> progress = new List<ObjectiveProgress>();

			if(levelConfig.minScoreWinningCondition > 0)
			{
				ObjectiveProgress p = new ObjectiveProgress(score.amount, levelConfig.minScoreWinningCondition);
				p.objectives.Add( "score" );
				progress.Add(p);
			}
			else if(levelConfig.typeWinningConditions.Count > 0 || levelConfig.colorWinningConditions.Count > 0)
			{
				foreach(var typeCondition in levelConfig.typeWinningConditions)
				{
					// Grab the count of matching items that have been removed from the board
					int count = objectives.GetTypeCount(typeCondition.Key);

					// Factor in extra win conditions
					int amount = typeCondition.Value + round.GetExtraWinningCondition(typeCondition.Key);
					// The target includes the round's extra conditions; for example, a type
					// needing 10 with 2 extra gives a target of 12.
					ObjectiveProgress p = new ObjectiveProgress(count, amount, typeCondition.Key);
					progress.Add(p);
				}

				foreach (ColorWinningCondition colorCondition in levelConfig.colorWinningConditions)
				{
					// Grab the count of matching items that have been removed from the board
					int count = objectives.GetColorCount(colorCondition.colors);
					int amount = colorCondition.amount;

					// Color entries count removals across the condition's color set and also take
					// the colors service.
					ObjectiveProgress p = new ObjectiveProgress(count, amount, colorCondition.colors, colors);
					progress.Add(p);
				}
			}
			return progress;
		}
	}
}
