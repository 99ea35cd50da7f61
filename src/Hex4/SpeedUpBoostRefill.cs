/*
 * Receives a boost type, a number of seconds, the user and the save signal, but Execute has no
 * statements, so running it changes nothing.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class SpeedUpBoostRefill : Command
	{

		[Inject]
		public BoostType boostType { get; set; }

		[Inject]
		public int SpeedUpTimeInSeconds { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		public override void Execute()
		{
		}
	}
}
