using System.Collections.Concurrent;
using Renlavex.Actions;

namespace ConsoleExperienceManager
{
    /// <summary>
    /// The in-process experience managers' console: WriteLine sends a line to the game,
    /// ReadLine waits for the game's next line.
    /// </summary>
    static class Console
    {
        static BlockingCollection<string> lines = new BlockingCollection<string>();

        public static void WriteLine(string line)
        {
            ActionManager.Receive(line);
        }

        public static string ReadLine()
        {
            return lines.Take();
        }

        internal static void Send(string line)
        {
            lines.Add(line);
        }

        internal static void Reset()
        {
            lines = new BlockingCollection<string>();
        }
    }
}
