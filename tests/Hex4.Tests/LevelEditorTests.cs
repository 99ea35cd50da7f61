using System.IO;
using System.Linq;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;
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
}
