using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Clears the missions' stage data when the game is removed or cancelled (MissionStageCleanSignal
	/// from RemoveGame and CancelGame), so the next stage reports to the puzzle missions again.
	/// The only stage data is PuzzleMissionDone's record that this stage was already reported.
	/// </summary>
	public class MissionStageClean : Command
	{
		public override void Execute()
		{
			PuzzleMissionDone.CleanStage();
		}
	}
}
