using System;
using System.IO;
using Hex4.Host;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Hex4.Tests
{
    /// <summary>
    /// Starts the headless app from the start (host/Hex4.Host) with a fresh save folder, and ends it
    /// when the test is done, so that every test begins from the program's own start.
    /// </summary>
    public abstract class HostRun : IDisposable
    {
        protected readonly HeadlessHost host;
        protected readonly string saveFolder;
        protected readonly string hostFolder;

        protected HostRun()
        {
            hostFolder = HeadlessHost.FindHostFolder();
            saveFolder = Path.Combine(Path.GetTempPath(), "hex4-test-" + Guid.NewGuid().ToString("N"));
            host = HeadlessHost.Start(hostFolder, saveFolder);
        }

        protected static JObject Config(string name)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(HeadlessHost.FindHostFolder(), "../../configs", name + ".json")));
        }

        public void Dispose()
        {
            host.Stop();
            if (Directory.Exists(saveFolder))
            {
                Directory.Delete(saveFolder, true);
            }
        }
    }
}
