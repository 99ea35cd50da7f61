using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Runs one frame of the game: the current phase runs its systems (FrameUpdateSignal; the app
	/// context's OnFrameUpdate has already moved the time ticker the systems read).
	/// </summary>
	public class ExecuteFrameUpdate : Command
	{
		[Inject]
		public float deltaTime { get; set; }

		[Inject]
		public IGamePhases phases { get; set; }

		public override void Execute()
		{
			phases.Update();
		}
	}
}
