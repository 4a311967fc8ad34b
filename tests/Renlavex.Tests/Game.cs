using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Renlavex.Start;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Renlavex.Tests
{
    /// <summary>
    /// Boots the start's scene in-process and talks to it as the experience manager does, over the game's stdin/stdout.
    /// </summary>
    public sealed class Game : IDisposable
    {
        /// <summary>
        /// Lines queued here are handed out one per ReadLine by Input; Dispose completes it so a
        /// blocked reader gets null.
        /// </summary>
        readonly BlockingCollection<string> toGame = new BlockingCollection<string>();
        readonly Input input;
        int sent;
        readonly Output fromGame = new Output();
        readonly TextReader stdin;
        readonly TextWriter stdout;

        public List<string> Lines => fromGame.Lines;

        public Game(string config = null)
        {
            // Kept so Dispose can put the real console back; every test swaps both streams.
            stdin = System.Console.In;
            stdout = System.Console.Out;
            // Deleting when no config is given keeps one test's file from being read by the next.
            if (config != null)
                File.WriteAllText("config.json", config);
            else
                File.Delete("config.json");
            System.Console.SetIn(input = new Input(toGame));
            System.Console.SetOut(fromGame);
            // These statics outlive a test, and tests share one process with parallel runs
            // disabled, so each Game clears them first.
            ConsoleExperienceManager.Console.Reset();
            EngineLoop.Reset();
            Renlavex.Actions.ShowMenu.shown = false;
            Program.BuildScene();
            EngineLoop.Play();
            EngineLoop.Step(2);
        }

        /// <summary>Sends a line and runs frames until the game answers it (succeeded/failed/error), returning the answer.</summary>
        public string Run(string action, int frames = 3000)
        {
            // Taken before sending, so an answer to the same action from an earlier Run is not
            // matched.
            var count = Lines.Count;
            Send("start " + action);
            // Any line starting with "error " ends the wait, even one not about this action.
            return Until(l => l == "succeeded " + action || l == "failed " + action || l.StartsWith("error "), frames, count);
        }

        /// <summary>Sends a line and waits until the game's reader has taken it, so that frame counts don't depend on thread timing.</summary>
        public void Send(string line)
        {
            toGame.Add(line);
            sent++;
            // ReadLine counts a call before it blocks, so Asked > sent means the reader has
            // returned this line and asked again. A 1000 ms timeout is not reported.
            SpinWait.SpinUntil(() => input.Asked > sent, 1000);
        }

        /// <summary>Runs frames until a line from the game (after the first <paramref name="from"/>) matches; returns it, or null.</summary>
        public string Until(Func<string, bool> match, int frames = 3000, int from = 0)
        {
            for (int i = 0; i < frames && !EngineLoop.QuitRequested; i++)
            {
                // Checked before stepping, so a line that is already there costs no frame.
                var line = Lines.Skip(from).ToList().FirstOrDefault(match);
                if (line != null)
                    return line;
                EngineLoop.Step();
                // Sleeping every tenth frame gives the reader thread time to run.
                if (i % 10 == 0)
                    Thread.Sleep(1);
            }
            return Lines.Skip(from).ToList().FirstOrDefault(match);
        }

        /// <summary>The lines after the first <paramref name="from"/>.</summary>
        public List<string> Since(int from) => Lines.Skip(from).ToList();

        public void Dispose()
        {
            File.Delete("config.json");
            System.Console.SetIn(stdin);
            System.Console.SetOut(stdout);
            // TryTake on a completed, empty collection returns false, which ends the game's input
            // with null.
            toGame.CompleteAdding();
        }

        sealed class Input : TextReader
        {
            readonly BlockingCollection<string> lines;
            /// <summary>
            /// Volatile because the reader thread writes it and Send polls it from the test thread.
            /// </summary>
            public volatile int Asked;
            public Input(BlockingCollection<string> lines) { this.lines = lines; }
            public override string ReadLine()
            {
                Asked++;
                return lines.TryTake(out var line, Timeout.Infinite) ? line : null;
            }
        }

        sealed class Output : StringWriter
        {
            readonly StringWriter partial = new StringWriter();
            public readonly List<string> Lines = new List<string>();
            /// <summary>
            /// Every write ends up here, and text is split only at '\n'. A trailing '\r' is
            /// dropped, so CRLF output gives the same lines. A line with no '\n' yet stays in
            /// partial and is not in Lines.
            /// </summary>
            public override void Write(char value)
            {
                lock (Lines)
                {
                    if (value == '\n')
                    {
                        Lines.Add(partial.ToString().TrimEnd('\r'));
                        partial.GetStringBuilder().Clear();
                    }
                    else
                        partial.Write(value);
                }
            }
            public override void Write(string value) { foreach (var c in value ?? "") Write(c); }
            /// <summary>
            /// Always ends with '\n', whatever NewLine is set to, so each WriteLine becomes exactly
            /// one line.
            /// </summary>
            public override void WriteLine(string value) { Write(value); Write('\n'); }
        }
    }
}
