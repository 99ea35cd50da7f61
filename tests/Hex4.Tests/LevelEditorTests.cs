using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;
using Hex4.Host;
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
    /// EditorLoader.isActive; the editor's screens open from their prefabs with their mediators,
    /// and the test presses their views as a player does. The levels are written to a copy of the
    /// configs, which the backend stand-in serves to the next start.
    /// </summary>
    public class LevelEditorStartTests : RealRun
    {
        private string _levelsFile;
        private Commands _commands;
        private EditorCommands _editor;

        public LevelEditorStartTests()
        {
            string configs = Path.Combine(saveFolder, "configs");
            Directory.CreateDirectory(configs);
            foreach (string file in Directory.GetFiles(Path.Combine(HeadlessHost.FindHostFolder(), "../../configs"), "*.json"))
            {
                File.Copy(file, Path.Combine(configs, Path.GetFileName(file)));
            }
            Servers.GameBackend.ConfigsFolder = configs;
            _levelsFile = WriteLevelsToDisk.path = Path.Combine(configs, "levels.json");
            EditorLoader.isActive = true;
        }

        public override void Dispose()
        {
            EditorLoader.isActive = false;
            WriteLevelsToDisk.path = WriteLevelsToDisk.DEFAULT_PATH;
            Servers.GameBackend.ConfigsFolder = null;
            base.Dispose();
        }

        private void StartEditor()
        {
            Start();
            var output = new StringWriter();
            _commands = new Commands(host, output);
            _editor = new EditorCommands(host, _commands, output);
        }

        // A line typed on the editor's start, as its program hands it on.
        private void Type(string line)
        {
            if (!_editor.Run(line))
            {
                _commands.Run(line);
            }
        }

        private Alsanor.Hex4.ILevelList levels
        {
            get { return host.app.GetInstance<Alsanor.Hex4.ILevelList>(); }
        }

        [Fact]
        public void TheEditorOpensTheListEditsAndPlaysALevelAndANewStartReadsTheSavedLevelsBack()
        {
            StartEditor();
            Assert.Equal("LevelList", host.uiFlow.screenStack);
            Assert.IsType<LevelListView>(host.FindView("LevelList"));
            string goals = Goals();
            string file = File.ReadAllText(_levelsFile);

            // Level 3 (whose fields hold background fields that it has no goal for) opened and
            // discarded: back on the list, no level's goals changed.
            Type("select 3");
            Type("select 3");
            Assert.True(host.Press("EditorHUD", "OnDiscard"));
            Assert.Equal("LevelList", host.uiFlow.screenStack);
            Assert.Equal(goals, Goals());

            // Row 1 selected; a new level after it, then a copy of level 1 after it, moved down
            // twice (the selection follows it) and opened. The list's buttons write no level.
            Type("select 1");
            foreach (string button in new[] { "OnNew", "OnClone", "OnDown", "OnDown" })
            {
                Assert.True(host.Press("LevelList", button));
            }
            Assert.Equal(new[] { "level_1", "new_level", "level_1", "level_2" }, _editor.Rows().Take(4).Select(row => row.titleLabel.text));
            Assert.Equal(file, File.ReadAllText(_levelsFile));
            Type("select 3");
            Assert.Equal("Game|EditorHUD", host.uiFlow.screenStack);

            // The HUD's next brush after the normal field is the spawner; it goes on cell 3,3.
            Assert.True(host.Press("EditorHUD", "OnAdd"));
            Type("tap 3 3");
            Assert.Equal('A', BoardFields()[3][3]);
            // A cage on cell 0,5, then the empty field (the brush before the normal one) there: the
            // cell is left empty.
            Type("brush 5");
            Type("tap 0 5");
            Type("brush 0");
            Assert.True(host.Press("EditorHUD", "OnSubtract"));
            Type("tap 0 5");
            Assert.Equal("--", Board(ConfigLayerId.ITEMS)[5][0] + "" + Board(ConfigLayerId.COVERS)[5][0]);

            Assert.True(host.Press("EditorHUD", "OnSave"));
            Assert.Equal("LevelList", host.uiFlow.screenStack);

            // Opened again (it is still selected) and played: the screen before the level shows it.
            Type("select 3");
            Assert.Equal('A', BoardFields()[3][3]);
            Assert.True(host.Press("EditorHUD", "OnPlay"));
            Assert.Contains("PreStart", UIFlow.SplitStack(host.uiFlow.screenStack));
            Assert.Equal("level_1", levels.level.name);
            Assert.Equal("A", levels.level.GetFromLayer(ConfigLayerId.FIELDS, ConfigLayerId.TYPES, 3, 3));

            // A player past levels 1 to 3 (on a new save the map starts level 1 first), then the
            // editor again on that save.
            host.Stop();
            EditorLoader.isActive = false;
            StartPast("3,3,3");
            host.Stop();
            EditorLoader.isActive = true;
            StartEditor();
            Assert.Equal(new[] { "level_1", "new_level", "level_1", "level_2" }, _editor.Rows().Take(4).Select(row => row.titleLabel.text));
            Assert.Equal("A", levels.levels[2].GetFromLayer(ConfigLayerId.FIELDS, ConfigLayerId.TYPES, 3, 3));
            // The hole is saved as the shipped levels write one: no item, no cover.
            Assert.Equal("--", levels.levels[2].GetFromLayer(ConfigLayerId.ITEMS, ConfigLayerId.TYPES, 0, 5)
                + levels.levels[2].GetFromLayer(ConfigLayerId.COVERS, ConfigLayerId.TYPES, 0, 5));

            // Mini level 1001 (row 9) opened, a spawner on cell 3,3 unsaved, played: the mini's
            // screen before the level (!MiniRestart), whose start plays the edited level.
            Type("select 9");
            Type("select 9");
            Assert.True(host.Press("EditorHUD", "OnAdd"));
            Type("tap 3 3");
            Assert.True(host.Press("EditorHUD", "OnPlay"));
            // The day's notice over it, closed by its button.
            Assert.True(host.Press("PopupNotice", "CloseClicked"));
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|MiniPreStart", host.uiFlow.screenStack);
            Assert.True(host.Press("MiniPreStart", "OnStart"));
            FramesUntil(() => host.uiFlow.screenStack == "Game|GameHUD" && host.phase == PhaseType.ReceivingInput, 1000);
            Assert.Equal("Game|GameHUD", host.uiFlow.screenStack);
            Assert.Equal("level_1001", levels.level.name);
            Assert.Equal('A', BoardFields()[3][3]);
        }

        // Every level's item goals.
        private string Goals()
        {
            return string.Join("\n", levels.levels.Select(level => level.name + " " + string.Join(",", level.typeWinningConditions.Select(goal => goal.Key + "=" + goal.Value))));
        }

        // The board's field codes, row by row, as the game serializes it.
        private IList<string> BoardFields()
        {
            return Board(ConfigLayerId.FIELDS);
        }

        // The type codes of a layer of the board, row by row, as the game serializes it.
        private IList<string> Board(string layer)
        {
            var layers = new Dictionary<string, IDictionary<string, IList<string>>>();
            host.game.GetInstance<SerializeBoardSignal>().Dispatch(layers);
            return layers[layer][ConfigLayerId.TYPES];
        }
    }
}
