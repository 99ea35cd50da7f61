using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Enters the scoring phase (EnterScoringSignal, when the items have been handled): the
	/// removed items are scored, counted for the objectives and charge the companion.
	/// </summary>
	public class EnterScoring : Command
	{
		[Inject]
		public IGamePhases phases { get; set; }

		public override void Execute()
		{
			phases.Enter(PhaseType.Scoring);
		}
	}
}
