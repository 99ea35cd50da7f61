/*
 * Finishes a round. It clears user.lastMatchAt, saves the user and records the injected result on
 * roundStats. It then dispatches the EndOfRound tracking call and GameEndedSignal.
 */
using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	public class HandleMatchEnd : Command
	{
		[Inject]
		public RoundStats.Result result { get; set; }

		[Inject]
		public IRoundStats roundStats { get; set; }

		[Inject]
		public TrackSignal track { get; set; }

		[Inject]
		public IUser user { get; set; }

		[Inject]
		public SaveUserSignal saveUser { get; set; }

		[Inject]
		public GameEndedSignal gameEnded { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public ILevelList levelList { get; set; }

		[Inject]
		public IEnergy energy{ get; set; }

		public override void Execute()
		{
			user.lastMatchAt = 0;

			int maxEnergy = energy.maxEnergy;

			saveUser.Dispatch (true);

			// The result is stored before the tracking and game-ended dispatches, so anything they
			// trigger that reads roundStats.result sees this round's outcome.
			roundStats.result = result;

			track.Dispatch(TrackingCallId.EndOfRound);

			gameEnded.Dispatch();
		}
	}
}
