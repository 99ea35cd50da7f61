using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;
using Alsanor.Strange.Mediators;
using Hex4.Host;
using UnityEngine;
using Xunit;

namespace Hex4.Tests
{
    public class LevelEditorTests : HostRun
    {
        [Fact]
        public void TheEditedLevelsWrittenToDiskReadBackThroughTheLevelListAsTheSameLevels()
        {
            var levels = host.app.GetInstance<Alsanor.Hex4.ILevelList>();
            // The editor's level list moves level 6 up one.
            levels.MoveBy(5, -1);
            string path = Path.Combine(saveFolder, "levels.json");
            WriteLevelsToDisk.path = path;
            try
            {
                host.app.GetInstance<WriteLevelsToDiskSignal>().Dispatch();
            }
            finally
            {
                WriteLevelsToDisk.path = WriteLevelsToDisk.DEFAULT_PATH;
            }

            var read = new Alsanor.Hex4.LevelList
            {
                settings = host.app.GetInstance<ISettings>(),
                colors = host.app.GetInstance<IColors>(),
                gameConfig = host.app.GetInstance<IGameConfig>()
            };
            read.Update(JSON.Deserialize(File.ReadAllText(path)));

            // The story levels in their new order, then the mini levels (numbered from 1001), which
            // keep their numbers.
            Assert.Equal(new[] { "level_1", "level_2", "level_3", "level_4", "level_6", "level_5", "level_1001" }, read.levels.Take(7).Select(l => l.name));
            Assert.Equal(JSON.Serialize(levels.Serialize()), JSON.Serialize(read.Serialize()));
        }
    }

    /// <summary>
    /// The level editor's start (dotnet run -- --edit): the app that players run, started with
    /// EditorLoader.isActive, driven by the typed commands of the start. The levels are written to
    /// a copy of the configs, which the backend stand-in serves to the next start.
    /// </summary>
    public class LevelEditorStartTests : RealRun
    {
        [Fact]
        public void TheEditorOpensTheListEditsAndPlaysALevelAndANewStartReadsTheSavedLevelsBack()
        {
            string configs = Path.Combine(saveFolder, "configs");
            Directory.CreateDirectory(configs);
            foreach (string file in Directory.GetFiles(Path.Combine(HeadlessHost.FindHostFolder(), "../../configs"), "*.json"))
            {
                File.Copy(file, Path.Combine(configs, Path.GetFileName(file)));
            }
            Servers.GameBackend.ConfigsFolder = configs;
            WriteLevelsToDisk.path = Path.Combine(configs, "levels.json");
            EditorLoader.isActive = true;
            try
            {
                Start();
                Assert.Equal("LevelList", host.uiFlow.screenStack);
                host.app.GetInstance<MediateViewSignal>().Dispatch(new GameObject("LevelListView").AddComponent<LevelListView>());
                host.app.GetInstance<MediateViewSignal>().Dispatch(new GameObject("EditorHUDView").AddComponent<EditorHUDView>());
                var mediators = host.app.GetInstance<IMediatorCache>().mediators;
                Assert.Contains(mediators, m => m is LevelListMediator);
                Assert.Contains(mediators, m => m is EditorHUDMediator);

                var output = new StringWriter();
                var commands = new Commands(host, output);
                var editor = new EditorCommands(host, commands, output);
                // Level 1 selected; a new level after it, then a copy of level 1 after it, moved
                // down one and opened; the bomb brush on cell 3,3.
                foreach (string line in new[] { "select 1", "new", "clone", "down", "down", "select 3", "brush 2 1", "tap 3 3" })
                {
                    if (!editor.Run(line))
                    {
                        commands.Run(line);
                    }
                }
                var levels = host.app.GetInstance<Alsanor.Hex4.ILevelList>();
                Assert.Equal(new[] { "level_1", "new_level", "level_1", "level_2" }, levels.levels.Take(4).Select(l => l.name));
                Assert.Equal("Game|EditorHUD", host.uiFlow.screenStack);
                Assert.Equal('b', BoardTypes()[3][3]);

                editor.Run("play");
                Assert.Equal("WorldMap|BottomAppHUD|AppHUD|PreStart", host.uiFlow.screenStack);
                commands.Run("level 3");
                Assert.Equal(PhaseType.ReceivingInput, host.phase);
                Assert.Equal('b', BoardTypes()[3][3]);

                editor.Run("save");
                Assert.Equal("LevelList", host.uiFlow.screenStack);
                host.Stop();
                Start();
                levels = host.app.GetInstance<Alsanor.Hex4.ILevelList>();
                Assert.Equal(new[] { "level_1", "new_level", "level_1", "level_2" }, levels.levels.Take(4).Select(l => l.name));
                Assert.Equal("b", levels.levels[2].GetFromLayer(ConfigLayerId.ITEMS, ConfigLayerId.TYPES, 3, 3));
            }
            finally
            {
                EditorLoader.isActive = false;
                WriteLevelsToDisk.path = WriteLevelsToDisk.DEFAULT_PATH;
                Servers.GameBackend.ConfigsFolder = null;
            }
        }

        // The board's item codes, row by row, as the game serializes it.
        private IList<string> BoardTypes()
        {
            var layers = new Dictionary<string, IDictionary<string, IList<string>>>();
            host.game.GetInstance<SerializeBoardSignal>().Dispatch(layers);
            return layers[ConfigLayerId.ITEMS][ConfigLayerId.TYPES];
        }
    }
}
