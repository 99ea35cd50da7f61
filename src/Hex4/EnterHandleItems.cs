using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Enters the phase that resolves what a move set off (EnterHandleItemsSignal): the reloading
	/// items (cannons) are armed again first, then the activated items fire and the damage is
	/// resolved until nothing is left to do.
	/// </summary>
	public class EnterHandleItems : Command
	{
		[Inject]
		public IGamePhases phases { get; set; }

		[Inject]
		public ReloadBeforeHandleItemSystem reloadBeforeHandleItem { get; set; }

		public override void Execute()
		{
			reloadBeforeHandleItem.Execute();
			phases.Enter(PhaseType.HandleItems);
		}
	}
}
