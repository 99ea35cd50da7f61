using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Enters the phase in which the removed items dissolve (EnterRenderDissolvingSignal, after
	/// the scoring): the scores of the cells are shown and the game UI shows the new score and
	/// objectives.
	/// </summary>
	public class EnterDissolving : Command
	{
		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public AddScoreTextsSignal addScoreTexts { get; set; }

		[Inject]
		public UpdateGameUISignal updateGameUI { get; set; }

		public override void Execute()
		{
			addScoreTexts.Dispatch();
			updateGameUI.Dispatch();
			phases.Enter(PhaseType.RenderDissolving);
		}
	}
}
