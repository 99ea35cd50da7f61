using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The level list's clone (CloneLevelSignal): a copy of the level at the index (ILevel.Clone)
	/// is put right after it (LevelList.AddAt).
	/// </summary>
	public class CloneLevel : Command
	{
		[Inject]
		public int index { get; set; }

		[Inject]
		public ILevelList levelList { get; set; }

		public override void Execute()
		{
			levelList.AddAt(index + 1, levelList.levels[index].Clone());
		}
	}
}
