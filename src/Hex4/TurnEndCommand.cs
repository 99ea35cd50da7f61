using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Closes a turn once the next move is prepared (TurnEndSignal, from PrepareNextMove): the
	/// boss may act again after the next move and a stun lasts one turn; the game UI shows the
	/// moves and goals the player starts the next move with.
	/// </summary>
	public class TurnEndCommand : Command
	{
		[Inject]
		public IBoss boss { get; set; }

		[Inject]
		public UpdateGameUISignal updateGameUI { get; set; }

		public override void Execute()
		{
			boss.executedAction = false;
			boss.isStunned = false;
			updateGameUI.Dispatch();
		}
	}
}
