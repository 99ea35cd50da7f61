
/*
 * On a win, signals the turn end first, then enters the winning phase with the "Game!Won"
 * transition.
 */
namespace Alsanor.Hex4
{
	public class HandleWin : HandleScreenFlow
	{
		[Inject]
		public TurnEndSignal turnEndSignal {get;set;}

		public override void Execute()
		{
			turnEndSignal.Dispatch ();

			SwitchToPhase(PhaseType.Winning, GAME_SCREEN_ID, "Won");
		}
	}
}
