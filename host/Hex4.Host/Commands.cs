using System;
using System.IO;

namespace Hex4.Host
{
    /// <summary>
    /// The typed commands of the start; each prints what the code did.
    /// </summary>
    public class Commands
    {
        private readonly HeadlessHost _host;
        private readonly TextWriter _out;

        public Commands(HeadlessHost host, TextWriter output)
        {
            _host = host;
            _out = output;
        }

        public void Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words[0])
                {
                    case "help":
                        _out.WriteLine("event <!Event|Screen!Event>  frames <n>  ui  quit");
                        break;
                    case "event":
                        _host.Event(words[1]);
                        Print("ui");
                        break;
                    case "frames":
                        _host.Frames(int.Parse(words[1]));
                        break;
                    case "ui":
                        Print("ui");
                        break;
                    default:
                        _out.WriteLine("unknown command: " + words[0] + " (help lists them)");
                        break;
                }
            }
            catch (Exception e)
            {
                _out.WriteLine("error: " + e.Message);
            }
        }

        public void Print(string what)
        {
            switch (what)
            {
                case "ui":
                    _out.WriteLine("UI FLOW STACK: [" + _host.uiFlow.screenStack + "]");
                    break;
            }
        }
    }
}
