using Alsanor.Hex4;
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
            Assert.Equal(levels.Count, host.app.GetInstance<Alsanor.Hex4.ILevelList>().levels.Count);
            Assert.Equal((string)worlds[1]["background"], host.app.GetInstance<IWorlds>().GetWorldFor((int)worlds[1]["start"]).background);
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", host.uiFlow.screenStack);
        }

        [Fact]
        public void ManagedViewEventsMoveTheUIFlowOnAndBack()
        {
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
    }
}
