using System;

namespace Hex4.Host
{
    /// <summary>
    /// The start: does the engine's part for the headless app.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("Hex4 host: the engine stand-in is not in the build yet.");
            return 0;
        }
    }
}
