using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Opens the board for the player's next move, and refreshes the game UI, whose companion
	/// button shows only while the board takes input.
	/// </summary>
	public class EnterReceivingInput : Command
	{
		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public UpdateGameUISignal updateGameUI { get; set; }

		public override void Execute()
		{
			phases.Enter(PhaseType.ReceivingInput);
			updateGameUI.Dispatch();
		}
	}
}
