using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Switches the level editor's input on the board on or off (ActivateEditorInputSignal, from
	/// the editor's HUD): while it is on, a tap on the board applies the current brush.
	/// </summary>
	public class ActivateEditorInput : Command
	{
		[Inject]
		public bool isActive { get; set; }

		[Inject]
		public ILevelEditor levelEditor { get; set; }

		public override void Execute()
		{
			levelEditor.isActive = isActive;
		}
	}
}
