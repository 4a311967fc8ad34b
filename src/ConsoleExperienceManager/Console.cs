using System;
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
        // an experience manager's thread keeps reading the game it started with
        [ThreadStatic] static BlockingCollection<string> reading;

        public static void WriteLine(string line)
        {
            ActionManager.Receive(line);
        }

        public static string ReadLine()
        {
            // A thread binds to whichever queue is current at its first read and keeps it; Take
            // blocks until a line is sent.
            return (reading ??= lines).Take();
        }

        internal static void Send(string line)
        {
            lines.Add(line);
        }

        internal static void Reset()
        {
            // Threads that have already read stay on the old queue; only threads reading for the
            // first time use this one.
            lines = new BlockingCollection<string>();
        }
    }
}
