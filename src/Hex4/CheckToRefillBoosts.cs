/*
 * Runs for CheckToRefillBoostsSignal, but Execute has no statements, so dispatching it changes
 * nothing.
 */
using strange.extensions.command.impl;
using Alsanor.Hex4;

namespace Alsanor.Hex4
{
	public class CheckToRefillBoosts : Command
	{
		[Inject]
		public IUser user { get; set; }

		[Inject]
		public UpdateBoostsUISignal updateBoostUI { get; set; }


		public override void Execute ()
		{
		}
	}
}
