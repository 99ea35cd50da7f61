/*
 * Checks the headless app's start: that its models match the config files, how managed-view events
 * move the UI flow's screen stack, how the typed level command accepts and refuses numbers, and
 * how a config refresh treats an unknown boss. Screen stacks are compared as names joined by "|",
 * bottom screen first.
 */
using System.Collections.Generic;
using System.IO;
using Alsanor.Foundation.Json;
using Alsanor.Hex4;
using Hex4.Host;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Hex4.Tests
{
    public class HeadlessAppTests : HostRun
    {
        [Fact]
        public void StartLoadsTheModelsFromConfigsAndInitOpensTheWorldMap()
        {
            var settings = Config("settings");
            var levels = (JObject)Config("levels")["content"];
            var worlds = (JArray)Config("worlds")["content"];

            Assert.Equal((int)settings["maxLives"], host.app.GetInstance<ISettings>().maxLives);
            // The count of level entries in the config must equal the count of loaded levels.
            Assert.Equal(levels.Count, host.app.GetInstance<Alsanor.Hex4.ILevelList>().levels.Count);
            Assert.Equal((string)worlds[1]["background"], host.app.GetInstance<IWorlds>().GetWorldFor((int)worlds[1]["start"]).background);
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
        }

        [Fact]
        public void ManagedViewEventsMoveTheUIFlowOnAndBack()
        {
            // PreStart is pushed on the map's stack, then replaced by Start; Cancel pops back to
            // the map.
            host.Event("!StartLevel");
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|PreStart", host.uiFlow.screenStack);

            host.Event("PreStart!Start");
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD|Start", host.uiFlow.screenStack);

            host.Event("!Cancel");
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
        }

        [Fact]
        public void AnEventWithNoTransitionLeavesTheStack()
        {
            host.Event("!NoSuchEvent");
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
        }

        [Fact]
        public void TheStartRefusesALevelPastTheLevelsAndStartsALaterOne()
        {
            var output = new StringWriter();
            var commands = new Commands(host, output);

            // Each refused line writes "no level ", so three refusals give four split parts.
            commands.Run("level 7");
            commands.Run("level 0");
            commands.Run("level x");
            Assert.Equal(3, output.ToString().Split("no level ").Length - 1);

            commands.Run("level 2");
            // "level 2" starts level_2, so the command's numbers count from 1 and 0 is refused.
            Assert.Equal("level_2", host.game.GetInstance<ILevel>().name);
        }

        [Fact]
        public void ReadingTheConfigsGivesALevelWithAnUnknownBossTheFirstBossAndLogsIt()
        {
            var configService = host.app.GetInstance<IConfigService>();
            JObject levels = Config("levels");
            levels["content"]["0000"]["bossName"] = "NoSuchBoss";
            configService.configs["levels"] = JSON.Deserialize(levels.ToString());
            // The changed JSON only reaches the models when the refresh signal sees updatePending
            // set.
            configService.updatePending = true;
            var lines = new List<string>();
            LogHandler onLog = lines.Add;
            Log.OnLog += onLog;
            try
            {
                host.app.GetInstance<RefreshFromConfigSignal>().Dispatch();
            }
            finally
            {
                // Removed in finally so a throw does not leave the static log event holding this
                // test's list.
                Log.OnLog -= onLog;
            }

            Assert.Equal(host.app.GetInstance<IGameConfig>().bosses[0].name, host.app.GetInstance<Alsanor.Hex4.ILevelList>().levels[0].bossName);
            Assert.Contains(lines, line => line.Contains("The boss NoSuchBoss isn't present"));
        }
    }
}
