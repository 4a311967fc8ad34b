using System.Linq;
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Device = UnityEngine.Input;
using Gate = Renlavex.Controls.Input;

namespace Renlavex.Tests
{
    public class InputTests
    {
        /// <summary>The smithy with Player (the camera's target, input enabled) at its spawn and Bob at its chest.</summary>
        static Game World()
        {
            var game = new Game();
            // Run waits for each action's answer, so the actions take effect in order and a failed
            // one stops the test here, showing the answer.
            foreach (var action in new[] { "CreatePlace(Blacksmith, Blacksmith)", "CreateCharacter(Player, B)", "CreateCharacter(Bob, D)",
                "SetPosition(Player, Blacksmith)", "SetPosition(Bob, Blacksmith.Chest)", "SetCameraFocus(Player)", "EnableInput()" })
                Assert.Equal("succeeded " + action, game.Run(action));
            return game;
        }

        /// <summary>
        /// Looked up on each use rather than stored, so they always name objects of the scene the
        /// current Game built.
        /// </summary>
        static Character Player => Place.Find("Player").Character();
        static GameObject Bob => Place.Find("Bob");

        /// <summary>
        /// SetKey takes effect at the next frame's start: the first step sees the key go down and
        /// held, the second sees it come up; Down and Up each last one frame because EndFrame
        /// clears them.
        /// </summary>
        static void Key(KeyCode key)
        {
            Device.SetKey(key, true);
            EngineLoop.Step();
            Device.SetKey(key, false);
            EngineLoop.Step();
        }

        static void Type(string text)
        {
            Device.inputString = text;
            EngineLoop.Step();
        }

        /// <summary>
        /// Axes keep their value until set again, so the axis is put back to zero afterwards; the
        /// frame after this call sees no movement.
        /// </summary>
        static void Move(string axis, float value, int frames)
        {
            Device.SetAxis(axis, value);
            EngineLoop.Step(frames);
            Device.SetAxis(axis, 0f);
        }

        /// <summary>Clicks with a mouse button where the main camera sees a world point.</summary>
        static void Click(int button, Vector3 world)
        {
            var camera = CameraControl.MainCamera;
            // Pinhole projection: the point is turned into camera space, then divided by its depth
            // and by the tangent of half the vertical field of view (times the aspect ratio
            // across), giving -1..1 on screen.
            var local = Quaternion.Inverse(camera.transform.rotation) * (world - camera.transform.position);
            var tan = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            // Shifted to 0..1 and scaled to pixels; a point straight ahead (local.x = local.y = 0)
            // lands at (width/2, height/2), and one at local.x = tan·aspect·local.z lands on the
            // right edge. The point must lie in front of the camera (local.z > 0).
            Device.mousePosition = new Vector3((local.x / local.z / (tan * camera.aspect) + 1f) / 2f * Screen.width,
                (local.y / local.z / tan + 1f) / 2f * Screen.height, 0f);
            // Press and release take a frame each, as in Key, so the game sees a button-down frame
            // followed by a button-up frame.
            Device.SetMouseButton(button, true);
            EngineLoop.Step();
            Device.SetMouseButton(button, false);
            EngineLoop.Step();
        }

        static void Pointer(GameObject target, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            // One step before and one after, so the click falls between whole frames and its
            // effects are stepped in; the assert requires Execute to report the click as handled.
            EngineLoop.Step();
            Assert.True(ExecuteEvents.Execute(target, new PointerEventData(null) { button = button }, ExecuteEvents.pointerClickHandler));
            EngineLoop.Step();
        }

        static void Track(Game game)
        {
            Assert.Equal("succeeded SetCameraMode(track)", game.Run("SetCameraMode(track)"));
            // Gives the camera 50 frames in track mode before anything looks at it or clicks
            // through it.
            EngineLoop.Step(50);
        }

        static void AssertCameraAt(Component virtualCamera)
        {
            // Passes when the main camera is within a thousandth of a unit of the given virtual
            // camera.
            Assert.True(Vector3.Distance(virtualCamera.transform.position, CameraControl.MainCamera.transform.position) < 1e-3f);
        }

        /// <summary>The signed turn in degrees from one angle to another.</summary>
        static float Turn(float from, float to) => ((to - from) % 360f + 540f) % 360f - 180f;

        /// <summary>
        /// Only the lines after the first from that begin with "input", in the order written.
        /// </summary>
        static string[] Inputs(Game game, int from) => game.Since(from).Where(l => l.StartsWith("input")).ToArray();

        [Fact]
        public void KeysSendInventoryInteractAndPauseAndEscapeTogglesTheInputGate()
        {
            // No world is built here: input is enabled on the bare start scene and only keys are
            // checked.
            using var game = new Game();
            game.Run("EnableInput()");
            var from = game.Lines.Count;
            Type("i");
            Type("e");
            Type("x");
            // Escape toggles the gate; its state is asserted after each press.
            Key(KeyCode.Escape);
            Assert.False(Gate.isEnabled);
            Key(KeyCode.Escape);
            Assert.True(Gate.isEnabled);
            Assert.Equal(new[] { "input Key Inventory", "input Key Interact", "input Key Pause", "input Key Pause" }, Inputs(game, from));
        }

        [Fact]
        public void AxesWalkTheTargetStandingItUpFirstReportingItAndInterruptingAWalkTo()
        {
            using var game = World();
            // Kept for the started-walking report, which prints the position before any movement.
            var start = Player.transform.position;
            var from = game.Lines.Count;
            // Thirty frames of forward axis move Player more than a unit along z; the stopped
            // report follows once the axis is back at zero, and it must appear within 100 frames.
            Move("Vertical", 1f, 30);
            var stopped = game.Until(l => l.StartsWith("input stopped walking Player"), 100, from);
            Assert.True(Player.transform.position.z > start.z + 1f);
            Assert.Equal($"input stopped walking Player at {Player.transform.position}", stopped);
            Assert.Equal($"input started walking Player at {start}", Inputs(game, from)[0]);
            // The arrived report comes after the stopped one and carries the same final position.
            Assert.NotNull(game.Until(l => l == $"input arrived Player at {Player.transform.position}", 101, from));

            // While seated, the horizontal axis first stands Player up, then walks it more than a
            // unit from the seat.
            Assert.Equal("succeeded Sit(Player, Blacksmith.Chair)", game.Run("Sit(Player, Blacksmith.Chair)"));
            Assert.False(Player.Standing);
            var seat = Player.transform.position;
            Move("Horizontal", 1f, 30);
            Assert.True(Player.Standing);
            Assert.True(Vector3.Distance(seat, Player.transform.position) > 1f);

            from = game.Lines.Count;
            // Send, not Run, so the test doesn't wait for the walk to finish; it waits only for
            // "started" and then lets the walk run ten frames.
            game.Send("start WalkTo(Player, Blacksmith.Door)");
            game.Until(l => l == "started WalkTo(Player, Blacksmith.Door)", 100, from);
            EngineLoop.Step(10);
            // One frame of axis input is enough to interrupt the walk.
            Move("Horizontal", 1f, 1);
            game.Until(l => l.StartsWith("error"), 10, from);
            // The failed answer is followed directly by an error line giving the cause.
            var failed = game.Lines.IndexOf("failed WalkTo(Player, Blacksmith.Door)");
            Assert.Equal("error Action was interrupted by keyboard input", game.Lines[failed + 1]);
        }

        [Fact]
        public void ClicksAndMenusSendTheirSelections()
        {
            using var game = World();
            // Talk is enabled with the extra true argument and Inspect without it; the expected
            // list shows the left click reporting Talk and the menu reporting Inspect.
            game.Run("EnableIcon(Talk, talk, Bob, \"Talk to Bob\", true)");
            game.Run("EnableIcon(Inspect, eye, Bob, \"Look at Bob\")");
            Track(game);
            var from = game.Lines.Count;
            Click(0, Bob.transform.position + Vector3.up);
            Click(1, Bob.transform.position + Vector3.up);
            var menu = UIManager.radialMenu;
            Assert.True(menu.gameObject.activeSelf);
            // Menu entries are children of the container, in the order their icons were enabled.
            Assert.Equal(new[] { "Talk", "Inspect" }, menu.container.transform.Cast<Transform>().Select(t => t.name));
            // Picking an entry sends its action and closes the menu.
            Pointer(menu.container.transform.Find("Inspect").gameObject);
            Assert.False(menu.gameObject.activeSelf);

            var standing = Player.transform.position;
            // A floor point 1.5 units across and 2 back from Player: the left click leaves a
            // tagged click particle there, and 60 frames let Player walk onto it.
            var ground = standing + new Vector3(1.5f, 0f, -2f);
            Click(0, ground);
            Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.CompareTag("ClickParticle") && Vector3.Distance(p.transform.position, ground) < 0.01f);
            EngineLoop.Step(60);
            Assert.True(Vector3.Distance(ground, Player.transform.position) < 0.01f);

            game.Run("CreateItem(Potion, Potion)");
            game.Run("AddToList(Potion)");
            game.Run("EnableIcon(Drink, drink, Potion, \"Drink it\", true)");
            game.Run("ShowList(Player)");
            // Kept for the check after HideList: once the list is hidden, this texture no longer
            // tests true.
            var shown = UIManager.list.renderTexture;
            Pointer(UIManager.list.Find("Potion").gameObject);
            Pointer(UIManager.list.transform.Find("Close").gameObject);
            game.Run("HideList()");
            Assert.False(shown);

            // The main menu's Start, Credits and Quit buttons each report "Selected" with their
            // own name.
            foreach (var button in new[] { "Start", "Credits", "Quit" })
                Pointer(UIManager.menu.transform.Find(button).gameObject);
            // Once ShowMenu has run, the same Start button reports Resume, as the last expected
            // line shows.
            game.Run("ShowMenu()");
            game.Run("HideMenu()");
            game.Run("ShowMenu()");
            Pointer(UIManager.menu.transform.Find("Start").gameObject);

            // Arrived and stopped reports are filtered out because walking adds them between the
            // others; everything else must come in exactly this order.
            Assert.Equal(new[] { "input Talk Bob", "input Inspect Bob", $"input started walking Player at {standing}",
                "input Drink Potion", "input Close List", "input Selected Start", "input Selected Credits", "input Selected Quit", "input Selected Resume" },
                Inputs(game, from).Where(l => !l.Contains(" arrived ") && !l.StartsWith("input stopped")));
        }

        [Fact]
        public void PositionTriggersReportTheTargetArrivingAndLeavingAndEndAWalkToACharacter()
        {
            using var game = World();
            var from = game.Lines.Count;
            // Reaching a named position reports "arrived … position" with its name; walking on to
            // the table reports "exited" for the door.
            Assert.Equal("succeeded WalkTo(Player, Blacksmith.Door)", game.Run("WalkTo(Player, Blacksmith.Door)"));
            Assert.Contains("input arrived Player position Blacksmith.Door", game.Since(from));
            game.Run("WalkTo(Player, Blacksmith.Table)");
            Assert.Contains("input exited Player position Blacksmith.Door", game.Since(from));

            from = game.Lines.Count;
            // A character can be a walk target, and reaching it is reported the same way.
            Assert.Equal("succeeded WalkTo(Player, Bob)", game.Run("WalkTo(Player, Bob)"));
            Assert.Contains("input arrived Player position Bob", game.Since(from));

            from = game.Lines.Count;
            // Only Player, the camera's target, is reported: Bob's walk adds no input line naming
            // him.
            Assert.Equal("succeeded WalkTo(Bob, Player)", game.Run("WalkTo(Bob, Player)"));
            Assert.DoesNotContain(game.Since(from), l => l.StartsWith("input") && l.Contains("Bob"));
        }

        [Fact]
        public void CameraModesPutTheMainCameraAtTheLiveVirtualCameraAndTheMouseTurnsTheRigInFollow()
        {
            using var game = World();
            Track(game);
            // Track puts the main camera at the place's own camera and leaves the cursor free.
            AssertCameraAt(Place.Find("Blacksmith").GetComponent<Place>().Camera);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            game.Run("SetCameraMode(focus)");
            EngineLoop.Step(50);
            AssertCameraAt(Player.FocusCamera);
            game.Run("SetCameraMode(follow)");
            EngineLoop.Step(50);
            // Follow puts it at Player's camera rig and locks the cursor.
            AssertCameraAt(Player.CameraRig);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

            var yaw = Player.transform.eulerAngles.y;
            // Yaw is read from Player itself, pitch from the rig's parent.
            var pitch = Player.CameraRig.transform.parent.localEulerAngles.x;
            // Mouse Y is held through the two frames of Mouse X, then cleared, and one last frame
            // with both axes at zero adds no further turn.
            Device.SetAxis("Mouse Y", 1f);
            Move("Mouse X", 1f, 2);
            Device.SetAxis("Mouse Y", 0f);
            EngineLoop.Step();
            // Turn wraps the difference: from 350 to 6 it gives ((6 − 350) % 360 + 540) % 360 −
            // 180 = 16. Two frames at axis 1 are expected to give 16 degrees of yaw and −16 of
            // pitch.
            Assert.Equal(16f, Turn(yaw, Player.transform.eulerAngles.y), 2);
            Assert.Equal(-16f, Turn(pitch, Player.CameraRig.transform.parent.localEulerAngles.x), 2);
            AssertCameraAt(Player.CameraRig);

            // With input off, the cursor unlocks and Mouse X turns nothing, so yaw stays 16
            // degrees from the start.
            game.Run("DisableInput()");
            EngineLoop.Step();
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Move("Mouse X", 1f, 2);
            Assert.Equal(16f, Turn(yaw, Player.transform.eulerAngles.y), 2);

            // a look on both axes keeps its pitch when it is turned off and on again
            var look = Player.CameraRig.transform.parent.GetComponent<MouseLook>();
            look.axes = MouseLook.RotationAxes.MouseXAndY;
            game.Run("EnableInput()");
            Move("Mouse Y", 1f, 2);
            pitch = look.transform.localEulerAngles.x;
            game.Run("DisableInput()");
            EngineLoop.Step();
            game.Run("EnableInput()");
            EngineLoop.Step(2);
            // The pitch taken after the Y move must survive disabling and re-enabling input.
            Assert.Equal(0f, Turn(pitch, look.transform.localEulerAngles.x), 2);
        }

        [Fact]
        public void EscapesPauseCountsWithTheEMsClosingsAndAClosedGateLetsOnlyKeysThrough()
        {
            using var game = World();
            // An Escape pressed while input is off still counts: re-enabling input leaves the gate
            // closed until a second Escape.
            game.Run("DisableInput()");
            Key(KeyCode.Escape);
            game.Run("EnableInput()");
            Assert.False(Gate.isEnabled);

            var from = game.Lines.Count;
            Type("i");
            Move("Vertical", 1f, 10);
            Click(0, Player.transform.position + new Vector3(1f, 0f, 2f));
            EngineLoop.Step(20);
            // While the gate is closed, the key still reports, but the axis walk and the click
            // send nothing over these frames.
            Assert.Equal(new[] { "input Key Inventory" }, Inputs(game, from));

            Key(KeyCode.Escape);
            Assert.True(Gate.isEnabled);
            Move("Vertical", 1f, 10);
            Assert.Contains(Inputs(game, from), l => l.StartsWith("input started walking Player"));
        }

        [Fact]
        public void ALeftClickSendsTheDefaultActionWhileThereIsOneElseWalksToTheClickOnTheFloor()
        {
            using var game = World();
            Track(game);
            // Inspect is enabled without the default flag, so the left click walks Player towards
            // the clicked point instead; Player ends within a unit of Bob and on the floor (y =
            // 0).
            game.Run("EnableIcon(Inspect, eye, Bob)");
            var from = game.Lines.Count;
            Click(0, Bob.transform.position + Vector3.up);
            EngineLoop.Step(60);
            Assert.DoesNotContain(game.Since(from), l => l.StartsWith("input Inspect"));
            Assert.True(Vector3.Distance(Bob.transform.position, Player.transform.position) < 1f);
            Assert.Equal(0f, Player.transform.position.y, 4);

            // With Talk as the default, the same click reports Talk Bob.
            game.Run("EnableIcon(Talk, talk, Bob, Talk, true)");
            from = game.Lines.Count;
            Click(0, Bob.transform.position + Vector3.up);
            Assert.Equal(new[] { "input Talk Bob" }, Inputs(game, from).Where(l => !l.Contains(" arrived ") && !l.StartsWith("input stopped")));

            // Once disabled, Talk no longer answers the click.
            game.Run("DisableIcon(Talk, Bob)");
            from = game.Lines.Count;
            Click(0, Bob.transform.position + Vector3.up);
            Assert.DoesNotContain("input Talk Bob", game.Since(from));
        }

        [Fact]
        public void WithoutIconsAClickGoesThroughToTheGroundAndOpensNoMenu()
        {
            using var game = World();
            Track(game);
            // With no icons on Bob, a right click opens no menu and the click particle lands at
            // floor height.
            Click(1, Bob.transform.position + Vector3.up);
            Assert.False(UIManager.radialMenu.gameObject.activeSelf);
            Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.CompareTag("ClickParticle") && Mathf.Abs(p.transform.position.y) < 1e-4f);

            game.Run("EnableIcon(Talk, talk, Bob)");
            Assert.True(Gate.isEnabled);
            // With an icon, the menu opens and closes the gate; clicking its background dismisses
            // the menu and reopens the gate.
            Click(1, Bob.transform.position + Vector3.up);
            Assert.True(UIManager.radialMenu.gameObject.activeSelf);
            Assert.False(Gate.isEnabled);
            Pointer(UIManager.radialMenu.background);
            Assert.True(Gate.isEnabled);
        }
    }
}
