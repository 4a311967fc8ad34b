/*
 * Boots the game with config.json choosing an in-process experience manager (builtin story, test
 * file or log replay). Through the Unity log, it checks the start and stop lines the manager sends
 * and the narration it ends with. Each test writes its script into a fresh temp folder and lets
 * Game write the config. It then steps frames with short sleeps until a logged line or a UI state
 * appears. Clicks reach UI objects directly through ExecuteEvents; world objects are clicked
 * through a raycast search over screen points.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Renlavex.Controls;
using Renlavex.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Renlavex.Tests
{
    /// <summary>
    /// The in-process experience managers (builtin, test, replay), chosen by config.json. Their lines never reach
    /// stdout: the game logs every line it takes from them ("start …", "stop …") and what it answers.
    /// </summary>
    public class ModeTests : IDisposable
    {
        /// <summary>
        /// Every access locks it, because the game adds lines while the tests read them.
        /// </summary>
        readonly List<string> log = new List<string>();
        /// <summary>
        /// Each test gets its own folder; Dispose deletes it together with the files written into
        /// it.
        /// </summary>
        readonly string folder = Directory.CreateTempSubdirectory("modes").FullName;

        public ModeTests() { Application.logMessageReceived += Logged; }

        public void Dispose()
        {
            Application.logMessageReceived -= Logged;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Keeps only the message text; the stack and log type are dropped.
        /// </summary>
        void Logged(string text, string stack, LogType type) { lock (log) log.Add(text); }

        /// <summary>The lines the experience manager sent (start/stop), in order.</summary>
        List<string> Sent() { lock (log) return log.Where(l => l.StartsWith("start ") || l.StartsWith("stop ")).ToList(); }

        bool Logs(string line) { lock (log) return log.Contains(line); }

        /// <summary>
        /// Stops early once done holds or the game has asked to quit; running out of frames doesn't
        /// fail here, the asserts that follow do.
        /// </summary>
        static void Frames(Func<bool> done, int frames = 3000)
        {
            for (int i = 0; i < frames && !done() && !EngineLoop.QuitRequested; i++)
            {
                EngineLoop.Step();
                Thread.Sleep(1); // the experience manager runs on its own threads
            }
        }

        /// <summary>
        /// The double braces are literal braces in the interpolated string; the argument is the
        /// mode's file path, empty for builtin.
        /// </summary>
        static string Config(string mode, string argument) =>
            $"{{\"experience_manager_mode\": \"{mode}\", \"em_path\": \"\", \"experience_manager_arguments\": \"{argument}\"}}";

        /// <summary>
        /// Returns the full path so it can be passed straight to Config.
        /// </summary>
        string File(string name, params string[] lines)
        {
            var path = Path.Combine(folder, name);
            System.IO.File.WriteAllLines(path, lines);
            return path;
        }

        static void Click(GameObject target) =>
            ExecuteEvents.Execute(target, new PointerEventData(null), ExecuteEvents.pointerClickHandler);

        /// <summary>
        /// Includes inactive objects, so UI that isn't shown yet is still found; First throws if no
        /// object of that name sits under that parent.
        /// </summary>
        static GameObject Find(string parent, string name) =>
            UnityEngine.Object.FindObjectsOfType<Transform>(true).First(t => t.name == name && t.parent && t.parent.name == parent).gameObject;

        static string Narration() => Find("Parchment", "Text").GetComponent<Text>().text;

        static void CloseNarration() => Click(Find("Parchment", "Close"));

        static void Key(string key)
        {
            UnityEngine.Input.inputString = key;
            EngineLoop.Step();
        }

        /// <summary>Points the mouse at a collider of the target, as seen through the main camera, and left-clicks.</summary>
        static void ClickOn(GameObject target)
        {
            // Tries a 96 by 54 grid of screen points 20 pixels apart, from (0, 0) to (1900, 1060),
            // e.g. i = 100 gives (80, 20). The first point whose ray hits the target's collider is
            // used, and First throws if none does.
            var point = Enumerable.Range(0, 96 * 54).Select(i => new Vector3(i % 96 * 20, i / 96 * 20, 0))
                .First(p => Physics.Raycast(CameraControl.MainCamera.ScreenPointToRay(p), out var hit) && hit.transform.gameObject == target);
            UnityEngine.Input.mousePosition = point;
            // Press and release each get their own frame.
            UnityEngine.Input.SetMouseButton(0, true);
            EngineLoop.Step();
            UnityEngine.Input.SetMouseButton(0, false);
            EngineLoop.Step();
        }

        [Fact]
        public void BuiltInStorySetsUpThenAnswersStartTheInventoryKeyAndTheBlacksmithDoor()
        {
            using var game = new Game(Config("builtin", ""));
            Frames(() => Logs("start Game"));
            // By the time "start Game" is logged, the story has already enabled the door's Open
            // icon and placed Player in the smithy.
            Assert.True(Logs("start EnableIcon(Open, open, Blacksmith.Door, Open, true)"));
            Assert.Equal("Blacksmith", GameObject.Find("Player").transform.parent.name);

            // Start on the main menu leads the story to fade in and enable input.
            Click(Find("MainMenu", "Start"));
            Frames(() => Logs("start EnableInput()") && Controls.Input.isEnabled);
            Assert.True(Logs("start FadeIn()"));

            // The inventory key is answered by switching the camera to track, which is also the
            // last line sent.
            Key("i");
            Frames(() => CameraControl.Mode == CameraControl.CameraMode.Track, 200);
            Assert.Equal("start SetCameraMode(track)", Sent().Last());

            // Clicking the door moves Player into the city; the story brackets the move with
            // DisableInput and EnableInput, as the last four lines show.
            ClickOn(GameObject.Find("Blacksmith").transform.Find("Blacksmith.Door").gameObject);
            Frames(() => Sent().Last() == "start EnableInput()" && Controls.Input.isEnabled);
            Assert.Equal(new[] { "start DisableInput()", "start Exit(Player, Blacksmith.Door, true)",
                "start Enter(Player, City.GreenHouseDoor, true)", "start EnableInput()" }, Sent().TakeLast(4));
            Assert.Equal("City", GameObject.Find("Player").transform.parent.name);
        }

        [Fact]
        public void TestFileFollowsItsMarksThenCompletesAndQuitsWhenTheNarrationCloses()
        {
            // "// marks" is a comment line, and the "for key" lines form a handler that is never
            // triggered in this test.
            var test = File("test.txt", "// marks", "Wait(100).", "-Clap(NPC)", "for key Inventory",
                "SetNarration('Inventory pressed')", "Face(Player, NPC)");
            using var game = new Game(Config("test", test));
            Frames(() => Logs("start ShowNarration()") && UIManager.narration.activeSelf);
            Assert.Contains("Test Complete", Narration());
            var sent = Sent();
            Assert.Equal(new[] {
                "start Wait(100)",                                           // '.': not waited for
                "start Clap(NPC)",                                           // '-': NPC not put back
                "start Face(Player, NPC)", "start SetPosition(Player, Test)", "start SetExpression(NPC)", "start SetPosition(NPC, Test.NPC)",
                "start SetNarration('Test Complete')", "start ShowNarration()" },  // the handler's line is not run
                sent.Skip(sent.IndexOf("start Wait(100)")));
            // Wait(100) was not waited for, and it hasn't been logged as succeeded by the time the
            // narration shows.
            Assert.False(Logs("<color=green>SUCCEEDED</color> Wait(100)"));

            // Closing the final narration makes the game ask to quit within 300 frames.
            CloseNarration();
            Frames(() => false, 300);
            Assert.True(EngineLoop.QuitRequested);
        }

        [Fact]
        public void TestFileFailsWhenAnActionItDidNotWaitForFailed()
        {
            // The Take line is not waited for; its failure ends the run as failed before Wave is
            // sent.
            var test = File("test.txt", "Take(Player, Sword).", "Wave(Player)");
            using var game = new Game(Config("test", test));
            Frames(() => Logs("start ShowNarration()") && UIManager.narration.activeSelf);
            Assert.Contains("Test Failed", Narration());
            Assert.DoesNotContain("start Wave(Player)", Sent());

            CloseNarration();
            Frames(() => false, 300);
            Assert.True(EngineLoop.QuitRequested);
        }

        [Fact]
        public void TestFileWithInputEnabledAnswersAKeyWithItsHandler()
        {
            // Test keeps answering inputs for ever: its thread is left spinning once this test ends.
            var test = File("test.txt", "EnableInput()", "for key Inventory", "SetNarration('Inventory pressed')");
            using var game = new Game(Config("test", test));
            Frames(() => Logs("start EnableInput()") && Controls.Input.isEnabled);
            // The handler's line is sent only in answer to the key, not during setup.
            Assert.DoesNotContain("start SetNarration('Inventory pressed')", Sent());

            Thread.Sleep(50); // the test's thread goes on to wait for inputs
            Key("i");
            Frames(() => Narration().Contains("Inventory pressed"), 300);
            Assert.Equal("start SetNarration('Inventory pressed')", Sent().Last());
        }

        [Fact]
        public void ReplayStartsAndStopsTheLoggedActionsInOrderThenCompletesAndQuitsWhenTheNarrationCloses()
        {
            // A header line, then timestamped, tab-separated started, succeeded and failed
            // records.
            var replay = File("game.log", "Renlavex log",
                "2024-05-01 10:00:00.00\tstarted CreatePlace(City, City)",
                "2024-05-01 10:00:00.01\tsucceeded CreatePlace(City, City)",
                "2024-05-01 10:00:00.02\tstarted CreateCharacter(Bob, D)",
                "2024-05-01 10:00:00.03\tsucceeded CreateCharacter(Bob, D)",
                "2024-05-01 10:00:00.04\tstarted EnableIcon(Open, hand, City.GreenHouseDoor, Open, true)",
                "2024-05-01 10:00:00.05\tstarted Wait(5)",
                "2024-05-01 10:00:00.06\tfailed Wait(5)",
                "2024-05-01 10:00:00.07\tstarted Clap(Bob)",
                "2024-05-01 10:00:00.08\tsucceeded Clap(Bob)");
            using var game = new Game(Config("replay", replay));
            Frames(() => Logs("start ShowNarration()") && UIManager.narration.activeSelf);
            Assert.Contains("Log Replay Completed", Narration());
            // Succeeded records add nothing, the EnableIcon record without an outcome is not sent,
            // and the failed Wait is started and then stopped.
            Assert.Equal(new[] { "start CreatePlace(City, City)", "start CreateCharacter(Bob, D)", "start Wait(5)", "stop Wait(5)",
                "start Clap(Bob)", "start SetNarration('Log Replay Completed')", "start ShowNarration()" }, Sent());
            // The replayed Clap is logged as succeeded.
            Assert.True(Logs("<color=green>SUCCEEDED</color> Clap(Bob)"));

            CloseNarration();
            Frames(() => false, 300);
            Assert.True(EngineLoop.QuitRequested);
            // after Quit, Replay spins until "input Reset", then ends its thread
            ConsoleExperienceManager.Console.Send("input Reset");
        }
    }
}
