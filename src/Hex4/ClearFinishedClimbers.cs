/*
 * Removes every climber that reached the top, without scoring it and without counting it toward
 * objectives, then empties that list. When resumeGame is set, the round is returned to Running
 * mode. Item handling then continues, or it is recorded as the phase to resume if the game is
 * pausing.
 */
using strange.extensions.command.impl;
using Entitas;

namespace Alsanor.Hex4 {
	public class ClearFinishedClimbers : Command {
		public ClearFinishedClimbers() {}

		[Inject]
		public bool resumeGame { get; set; }
		[Inject]
		public IClimber climber { get; set; }
		[Inject]
		public RemoveAndScoreItemSignal removeAndScore { get; set; }
		[Inject]
		public IRound round { get; set; }
		[Inject]
		public IGamePhases phases { get; set; }
		[Inject]
		public IViralSpread viralSpread { get; set; }
		[Inject]
		public EnterHandleItemsSignal handleItems { get; set; }

		public override void Execute() {
			foreach (Entity finishedClimber in climber.climbersReachedTop) {
				// PreventScoring is added before removal so that removeAndScore takes the climber
				// and its view off without awarding score.
				finishedClimber.EnsureComponent(CId.PreventScoring);
				removeAndScore.Dispatch(finishedClimber, new RemoveAndScoreItem.Options {
					spawnItem = false,
					removeView = true
				});
				finishedClimber.PreventComponent(CId.RegisterObjective);
			}

			// Emptied here so that the same climbers are not processed again on a later run.
			climber.climbersReachedTop.Clear();

			if (resumeGame) {
				round.gameMode = GameMode.Running;

				if (phases.currentType == PhaseType.Pausing) {
					// While pausing, HandleItems is stored to run when the game resumes, instead
					// of being entered now.
					round.pausedPhase = PhaseType.HandleItems;
				} else {
					viralSpread.isSpreading = false;
					handleItems.Dispatch();
				}
			}
		}
	}
}
