using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Enters the phase in which the refilled items drop into place (EnterRenderRefillingSignal,
	/// after their colours were adjusted); when it has finished the board is searched for
	/// cascades.
	/// </summary>
	public class EnterRenderRefilling : Command
	{
		[Inject]
		public IGamePhases phases { get; set; }

		public override void Execute()
		{
			phases.Enter(PhaseType.RenderRefilling);
		}
	}
}
