using strange.extensions.command.impl;

namespace Alsanor.Hex4
{
	/// <summary>
	/// The level list's new level (AddNewLevelSignal): an empty level with the level defaults is
	/// put at the index the list gives (LevelList.AddAt); the list numbers it by its place.
	/// </summary>
	public class AddNewLevel : Command
	{
		public const string NEW_LEVEL_NAME = "new_level";

		[Inject]
		public int index { get; set; }

		[Inject]
		public ILevelList levelList { get; set; }

		[Inject]
		public ISettings settings { get; set; }

		[Inject]
		public IGameConfig gameConfig { get; set; }

		[Inject]
		public IColors colors { get; set; }

		public override void Execute()
		{
			ILevel level = new Level(settings, gameConfig, colors);
			level.id = NEW_LEVEL_NAME;
			level.name = NEW_LEVEL_NAME;
			levelList.AddAt(index, level);
		}
	}
}
