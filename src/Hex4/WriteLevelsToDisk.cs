using System.IO;
using strange.extensions.command.impl;
using Alsanor.Foundation.Json;

namespace Alsanor.Hex4
{
	/// <summary>
	/// Saves the levels as the editor left them (WriteLevelsToDiskSignal): the level list's JSON
	/// (LevelList.Serialize, the levels config's layout) goes to the levels file (path; by default
	/// the configs/levels.json that the config service reads, relative to the working directory)
	/// and becomes the loaded "levels" config, so that reloading the list keeps the edits.
	/// </summary>
	public class WriteLevelsToDisk : Command
	{
		public const string DEFAULT_PATH = "../../configs/levels.json";

		/// <summary>The file the levels are written to.</summary>
		public static string path = DEFAULT_PATH;

		[Inject]
		public ILevelList levelList { get; set; }

		[Inject]
		public IConfigService configService { get; set; }

		public override void Execute()
		{
			string json = JSON.Serialize(levelList.Serialize(), true, 2);
			string directory = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!string.IsNullOrEmpty(directory))
			{
				Directory.CreateDirectory(directory);
			}
			File.WriteAllText(path, json + "\n");
			configService.configs["levels"] = JSON.Deserialize(json);
			Log.Info("LEVEL EDITOR : " + levelList.levels.Count + " LEVELS WRITTEN TO " + Path.GetFullPath(path));
		}
	}
}
