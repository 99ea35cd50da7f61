using System;
using System.IO;

namespace Hex4.Host
{
    /// <summary>
    /// The start: runs the headless app, then takes typed commands on standard input and hands them
    /// to the code as the engine and the player would. "help" lists them.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string hostFolder = HeadlessHost.FindHostFolder();
            // The level editor's start: the app that players run, told before its context starts
            // that the editor started it (EditorLoader), so that it opens the level list.
            bool edit = Array.IndexOf(args, "--edit") >= 0;
            Alsanor.Hex4.EditorLoader.isActive = edit;
            var real = Array.IndexOf(args, "--real") >= 0 || edit ? RealHost.Start(hostFolder, Path.Combine(hostFolder, "save")) : null;
            var host = real ?? HeadlessHost.Start(hostFolder, Path.Combine(hostFolder, "save"));
            host.Frames(10);
            var commands = new Commands(host, Console.Out);
            var editor = edit ? new EditorCommands(host, commands, Console.Out) : null;
            commands.Print("ui");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line == "quit" || line == "exit")
                {
                    break;
                }
                Console.WriteLine("> " + line);
                if (real != null && real.Run(line, Console.Out))
                {
                    commands.Print("user");
                }
                else if (editor == null || !editor.Run(line))
                {
                    commands.Run(line);
                }
                if (UnityEngine.EngineLoop.QuitRequested)
                {
                    break;
                }
            }
            if (real != null)
            {
                real.Pause(true);
            }
            host.Stop();
            return 0;
        }
    }
}
