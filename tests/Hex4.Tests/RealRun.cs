using System;
using System.IO;
using Hex4.Host;
using Newtonsoft.Json.Linq;

namespace Hex4.Tests
{
    /// <summary>
    /// The app that players run (RealHost), started by the test with a fresh save folder for the
    /// device and the server stand-ins, and ended when the test is done.
    /// </summary>
    public abstract class RealRun : IDisposable
    {
        protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "hex4-real-" + Guid.NewGuid().ToString("N"));
        protected RealHost host;

        protected RealHost Start()
        {
            host = RealHost.Start(HeadlessHost.FindHostFolder(), saveFolder);
            return host;
        }

        /// <summary>
        /// Frames until the condition holds, at most maxFrames.
        /// </summary>
        protected void FramesUntil(Func<bool> condition, int maxFrames = 300)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                host.Frames(1);
            }
        }

        /// <summary>
        /// A request to the game server from another device, as its client would send it.
        /// </summary>
        protected static JObject OtherPlayer(string uid, string route, JObject request)
        {
            request["uid"] = uid;
            return JObject.Parse(Servers.GameServer.Handle(route, request.ToString()));
        }

        public virtual void Dispose()
        {
            if (host != null)
            {
                host.Stop();
            }
            if (Directory.Exists(saveFolder))
            {
                Directory.Delete(saveFolder, true);
            }
        }
    }
}
