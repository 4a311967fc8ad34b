/*
 * Drives the game through its text protocol, with a fresh Game per test, and checks the lines it
 * answers with. Commands are sent as "start X" or "stop X". An action is answered with "started
 * X", then "succeeded X" or "failed X", and an "error ..." line follows a failure. Run sends an
 * action and returns the answer that ends it. Until keeps the game stepping until a line matches
 * or a step limit runs out, and Since returns the lines written after a recorded count.
 */
using System.IO;
using Renlavex.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Renlavex.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Text shown by the narration panel, read from its Parchment/Text child, so a test can
        /// compare what SetNarration displays with the quoted argument it was sent.
        /// </summary>
        static string Narration => UIManager.narration.transform.Find("Parchment").Find("Text").GetComponent<Text>().text;

        [Fact]
        public void StartIsAnsweredStartedThenSucceededOrFailedWithTheMessage()
        {
            using var game = new Game();
            Assert.Equal("succeeded CheckVersion(1.1)", game.Run("CheckVersion(1.1)"));
            // The succeeded line comes last, so the started line sits just before it.
            Assert.Equal("started CheckVersion(1.1)", game.Lines[^2]);

            var from = game.Lines.Count;
            game.Run("CheckVersion(2)");
            // Version 2 is refused, and its error line comes after the failed one, so the test
            // waits for it before comparing all three lines written since from.
            game.Until(l => l.StartsWith("error"), 10, from);
            Assert.Equal(new[] { "started CheckVersion(2)", "failed CheckVersion(2)",
                "error The current version of the Renlavex is not compatible with your code" }, game.Since(from));
        }

        [Fact]
        public void QuotedArgumentsKeepTheirCommasAndATrailingSemicolonIsDropped()
        {
            using var game = new Game();
            // Neither an empty action nor a line without a command word gets an answer; the last
            // assertion checks that neither was echoed.
            game.Send("start ");
            game.Send("hello");
            game.Send("start SetDialog(\"Hi, you\");");
            Assert.Equal("succeeded SetDialog(\"Hi, you\")", game.Until(l => l.StartsWith("succeeded")));
            // The space after the parenthesis stays in the echoed action, but the narration shows
            // only the text between the quotes, comma included.
            Assert.Equal("succeeded SetNarration( \"Hello, world\")", game.Run("SetNarration( \"Hello, world\")"));
            Assert.Equal("Hello, world", Narration);
            // The C# string holds a backslash and an n, which reaches the narration as a real line
            // break.
            Assert.Equal("succeeded SetNarration(\"Hello, world\\nBye\")", game.Run("SetNarration(\"Hello, world\\nBye\")"));
            Assert.Equal("Hello, world\nBye", Narration);
            Assert.DoesNotContain(game.Lines, l => l.EndsWith("hello") || l == "started ");
        }

        [Fact]
        public void ActionsThatCantBeMadeAreAnsweredWithAnError()
        {
            using var game = new Game();
            Assert.Equal("error Unknown action: Nothing(1)", game.Run("Nothing(1)"));
            Assert.Equal("failed ShowList()", game.Run("ShowList()"));
            Assert.Equal("error Not enough action arguments for ShowList", game.Lines[^1]);
            game.Run("CreateCharacter(Bob, Z)");
            Assert.Equal("error The specified body type does not exist", game.Lines[^1]);
            game.Run("ShowList(Nobody)");
            Assert.Equal("error Specified entity does not exist: Nobody", game.Lines[^1]);
            // These actions are refused before anything begins, so no started line is ever
            // written; the bad body type still gets a failed line before its error.
            Assert.DoesNotContain(game.Lines, l => l.StartsWith("started"));
            Assert.Contains("failed CreateCharacter(Bob, Z)", game.Lines);
        }

        [Fact]
        public void AnActionThatThrowsFailsWithItsMessageAndTheGameGoesOn()
        {
            using var game = new Game();
            // \q is not an escape the argument reader takes, so the action throws; the throw
            // becomes a failed line plus an error, and the next action still runs.
            Assert.Equal("failed SetNarration(\"\\q\")", game.Run("SetNarration(\"\\q\")"));
            Assert.StartsWith("error ", game.Lines[^1]);
            Assert.Equal("succeeded CheckVersion(1.1)", game.Run("CheckVersion(1.1)"));
        }

        [Fact]
        public void StopFailsTheRunningActionAndResetStopsEveryOneAndGivesInputBack()
        {
            using var game = new Game();
            var from = game.Lines.Count;
            game.Send("start Wait(30)");
            game.Until(l => l == "started Wait(30)", 100, from);
            game.Send("stop Wait(30)");
            Assert.Equal("failed Wait(30)", game.Until(l => l.StartsWith("failed"), 100, from));

            game.Run("DisableInput()");
            Assert.False(Controls.Input.isEnabled);
            from = game.Lines.Count;
            game.Send("start Wait(30)");
            // Reset is sent while Wait(30) is still running: it fails the wait and undoes the
            // DisableInput above.
            game.Send("start Reset()");
            Assert.Equal("failed Wait(30)", game.Until(l => l.StartsWith("failed"), 100, from));
            Assert.True(Controls.Input.isEnabled);
        }

        [Fact]
        public void QuitStopsTheLoop()
        {
            using var game = new Game();
            game.Send("start Quit()");
            game.Until(l => false, 100);
            Assert.True(EngineLoop.QuitRequested);
            Assert.Equal(0, EngineLoop.ExitCode);
        }

        [Fact]
        public void ABrokenConfigurationStopsTheGame()
        {
            // The configuration JSON is cut off after its first key, and the loop is asked to quit
            // with exit code 1.
            using var game = new Game("{ \"experience_manager_mode\": ");
            Assert.True(EngineLoop.QuitRequested);
            Assert.Equal(1, EngineLoop.ExitCode);
        }

        [Fact]
        public void AnExternalExperienceManagerTalksOverItsOwnStreams()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            var script = Path.Combine(dir, "em.sh");
            var log = Path.Combine(dir, "em.log");
            // The script asks for CheckVersion(1.1) on its standard output and appends every line
            // it reads from standard input to the log file named by its first argument.
            File.WriteAllText(script, "#!/bin/sh\necho 'start CheckVersion(1.1)'\nwhile read line; do echo \"$line\" >> \"$1\"; done\n");
            File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);

            using var game = new Game($"{{\"experience_manager_mode\": \"external\", \"em_path\": \"{script}\", \"experience_manager_arguments\": \"{log}\"}}");
            // Steps the engine up to 500 times, 5 ms apart, until the log holds the succeeded
            // answer.
            for (int i = 0; i < 500 && !(File.Exists(log) && File.ReadAllText(log).Contains("succeeded")); i++)
            {
                EngineLoop.Step();
                System.Threading.Thread.Sleep(5);
            }
            Assert.Equal("started CheckVersion(1.1)\nsucceeded CheckVersion(1.1)\n", File.ReadAllText(log));
        }
    }
}
