using System;
using System.IO;
using Alsanor.Hex4;
using Hex4.Host;
using Xunit;

namespace Hex4.Tests
{
    /// <summary>
    /// The app that players run: the scene's Services object and root view, its services talking to
    /// the server stand-ins.
    /// </summary>
    public class RealStartTests : IDisposable
    {
        private readonly string _save = Path.Combine(Path.GetTempPath(), "hex4-real-" + Guid.NewGuid().ToString("N"));
        private RealHost _host;

        [Fact]
        public void TheRealAppReachesTheWorldMapAndASecondRunFindsTheSaveOfTheFirst()
        {
            string hostFolder = HeadlessHost.FindHostFolder();
            _host = RealHost.Start(hostFolder, _save);

            Assert.True(_host.started);
            Assert.Equal("WorldMap|BottomAppHUD|AppHUD", _host.uiFlow.screenStack);
            Assert.True(_host.app.GetInstance<IPaymentService>().hasProductDetails);

            // The operator's command waits in the backend's bucket until the map is next shown:
            // past the home screen and the opening story, the map takes it in, and the app
            // restarts with it applied.
            _host.GMCommand("SetStars", "3,2,1");
            Assert.Equal(0, _host.app.GetInstance<IUser>().GetStars(0));
            Assert.True(_host.Press("Intro", "OnStart"));
            _host.FramesUntilRestarted(1000);
            Assert.Equal(1, _host.restarts);
            Assert.Equal(3, _host.app.GetInstance<IUser>().GetStars(0));
            _host.Pause(true);
            _host.Stop();

            _host = RealHost.Start(hostFolder, _save);
            Assert.Equal(3, _host.app.GetInstance<IUser>().GetStars(0));
            Assert.Equal(2, _host.app.GetInstance<IUser>().GetStars(1));
        }

        public void Dispose()
        {
            if (_host != null)
            {
                _host.Stop();
            }
            if (Directory.Exists(_save))
            {
                Directory.Delete(_save, true);
            }
        }
    }
}
