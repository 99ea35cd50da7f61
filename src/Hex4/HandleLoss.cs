/*
 * Handles a lost round: it logs the reason, subtracts a life when the energy system is off, and
 * enters the losing phase with a transition named after the reason. Only a no-move-possible loss
 * also reports the match as lost here.
 */
using Alsanor.Utils;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class HandleLoss : HandleScreenFlow
	{
		[Inject]
		public LossReasonId lossReason { get; set; }

		[Inject]
		public ILevel level { get; set; }

		[Inject]
		public SubtractLifeSignal substractLife { get; set; }  

		[Inject]
		public HandleMatchEndSignal handleMatchEnd { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		public override void Execute()
		{
			Log.Info("LOST ROUND " + lossReason + " [" + level.name + "]");

			if (!settings.useEnergySystem)
				substractLife.Dispatch (Alsanor.ThreadSafe.Time.EpochTime());
			
			string transitionId = GetScreenId(lossReason);
			if (lossReason == LossReasonId.NoMovePossible) {
				handleMatchEnd.Dispatch (RoundStats.Result.Lost);
			}
			SwitchToPhase(PhaseType.Losing, GAME_SCREEN_ID, transitionId);
		}

		/// <summary>
		/// OutOfMoves and ClimberReachedTop get their own names; every other reason, NoMovePossible
		/// included, uses "Quit".
		/// </summary>
		private string GetScreenId(LossReasonId lossReason) {
			switch (lossReason) {
				case LossReasonId.OutOfMoves:
					return "Lost";
				case LossReasonId.ClimberReachedTop:
					return "LostClimber";
				default:
					return "Quit";
			}
		}
	}
}
