/*
 * Turns giving up into a lost match by dispatching HandleMatchEndSignal with
 * RoundStats.Result.Lost.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class HandleGiveUp : Command
	{
		[Inject]
		public HandleMatchEndSignal handleMatchEnd { get; set; }

		public override void Execute()
		{
			handleMatchEnd.Dispatch(RoundStats.Result.Lost);
		}
	}
}
