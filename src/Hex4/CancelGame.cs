/*
 * Ends the match as a quit after a mission-stage cleanup signal. A life, stamped with the current
 * epoch time, is subtracted only without the energy system and after at least one move.
 */
using Entitas;
using Alsanor.Utils;
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class CancelGame : Command
	{
		[Inject]
		public SubtractLifeSignal substractLife { get; set;}

		[Inject]
		public HandleMatchEndSignal handleMatchEnd { get; set;} 

		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public MissionStageCleanSignal objClean { get; set; }

		public override void Execute()
		{
			objClean.Dispatch ();
			if (!settings.useEnergySystem && roundStats.moves > 0) {
				substractLife.Dispatch (Alsanor.ThreadSafe.Time.EpochTime());
			}
			
			handleMatchEnd.Dispatch (RoundStats.Result.Quit);
		}
	}
}
