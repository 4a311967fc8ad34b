/*
 * Shared helpers and tests for the scene's actions, each run against a fresh Game through the
 * protocol. Find looks objects up by name through Place.Find, where a place's parts are named
 * Place.Part. Ok and Mistake run an action and assert that it succeeded or failed, and Mistake
 * also returns the error line. Smithy builds the two-place scene that most scene tests start from.
 * Entered is attached to an animator to record the states it enters, and SceneRuleTests imports
 * all of these statically.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Renlavex.Actions;
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using Renlavex.Start;
using Renlavex.UI;
using UnityEngine;
using Xunit;

namespace Renlavex.Tests
{
    /// <summary>
    /// The scene's jobs (3–11, 21, 22), through the protocol and the start's scene.
    /// </summary>
    public class SceneTests
    {
        /// <summary>
        /// Names of a place's parts carry the place's own name, as in Blacksmith.Chest or, after
        /// CreatePlace(Smithy, Blacksmith), Smithy.Chest.
        /// </summary>
        internal static GameObject Find(string name) => Place.Find(name);
        /// <summary>
        /// Looked up anew on every access, so it still finds Bob after he moves to another place.
        /// </summary>
        internal static Character Bob => Find("Bob").Character();
        /// <summary>
        /// A held item is parented to this palm transform, which is searched for anywhere under the
        /// character.
        /// </summary>
        static Transform Palm(string name) => Find(name).FindRecursive("palm").transform;

        /// <summary>
        /// The answer must repeat the action exactly as sent, spacing included.
        /// </summary>
        internal static void Ok(Game game, string action) => Assert.Equal("succeeded " + action, game.Run(action));

        // runs an action that fails; returns the error line that follows
        internal static string Mistake(Game game, string action)
        {
            var from = game.Lines.Count;
            Assert.Equal("failed " + action, game.Run(action));
            // The error line follows the failed one, so it is searched for among the lines after
            // from, within 5 steps.
            return game.Until(l => l.StartsWith("error "), 5, from);
        }

        // the smithy with Bob at its spawn, Alice at its door, the sword on its table and the camera on Bob
        internal static Game Smithy()
        {
            // Every setup action is checked with Ok, so a broken setup fails here rather than
            // inside the test body.
            var game = new Game();
            foreach (var action in new[] { "CreatePlace(Blacksmith, Blacksmith)", "CreatePlace(City, City)", "CreateCharacter(Bob, B)",
                "CreateCharacter(Alice, A)", "CreateItem(Sword, Sword)", "SetPosition(Bob, Blacksmith)", "SetPosition(Alice, Blacksmith.Door)",
                "SetPosition(Sword, Blacksmith.Table)", "SetCameraFocus(Bob)" })
                Ok(game, action);
            return game;
        }

        // records the states an animator enters
        internal sealed class Entered : StateMachineBehaviour
        {
            /// <summary>
            /// Short-name hashes in the order the states were entered, repeats included.
            /// </summary>
            public readonly List<int> States = new List<int>();
            /// <summary>
            /// Hashes the name with Animator.StringToHash, so Has("Wave") matches the short-name
            /// hash that OnStateEnter stored.
            /// </summary>
            public bool Has(string state) => States.Contains(Animator.StringToHash(state));
            public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => States.Add(stateInfo.shortNameHash);

            /// <summary>
            /// Adds a new recorder to the named object's Animator and returns it. It sees only the
            /// states entered after this call, so tests attach it before sending their actions.
            /// </summary>
            internal static Entered On(string name)
            {
                var entered = CreateInstance<Entered>();
                Find(name).GetComponent<Animator>().AddBehaviour(entered);
                return entered;
            }
        }

        [Fact]
        public void WorldBuildingMakesPlacesCharactersAndItemsFromTheirPrefabs()
        {
            using var game = new Game();
            // The first argument names the place and the second picks its prefab; the chest is
            // then found under the new name.
            Ok(game, "CreatePlace(Smithy, Blacksmith)");
            Assert.NotNull(Find("Smithy.Chest").Furniture());
            // Body type a gives a character with a Female child, and body type H gives a profile
            // aged 70.
            Ok(game, "CreateCharacter(Ann, a)");
            Ok(game, "CreateCharacter(Bob, H)");
            Assert.NotNull(Find("Ann").transform.Find("Female"));
            Assert.Equal(70, Bob.profile.age);
            Ok(game, "CreateItem(Cup, Potion)");
            // A new item has no position yet and starts in limbo.
            Assert.True(Find("Cup").Item().IsInLimbo);
            // The name Smithy is already taken, so it is refused even with another prefab.
            Assert.Equal("error An entity with the same name already exists", Mistake(game, "CreatePlace(Smithy, City)"));
        }

        [Fact]
        public void AppearanceActionsDressColourAndChangeTheFace()
        {
            using var game = Smithy();
            var bob = Find("Bob");
            Ok(game, "SetClothing(Bob, Peasant)");
            // Putting on an outfit activates its child and hides the Naked one.
            Assert.True(bob.transform.Find("PEASANT").gameObject.activeSelf);
            Assert.False(bob.transform.Find("Naked").gameObject.activeSelf);
            Ok(game, "SetHairStyle(Bob, Ponytail)");
            Ok(game, "SetHairColor(Bob, Red)");
            // Red is the first of SetHairColor's colours and Blue the fifth of EyeColor's, each
            // set on the material of the current hair or of the eyes.
            Assert.Equal(SetHairColor.colors[0], bob.FindRecursive("HairPONYTAIL").GetComponent<Renderer>().material.color);
            Ok(game, "SetEyeColor(Bob, Blue)");
            Assert.Equal(EyeColor.colors[4], bob.FindRecursive("Eyes").GetComponent<Renderer>().material.color);
            Ok(game, "SetSkinColor(Bob, 10)");
            Ok(game, "SetExpression(Bob, Sad)");
            // The face blends towards the new expression over several steps, so 30 steps pass
            // before the weight is read.
            game.Until(l => false, 30);
            var face = bob.FindRecursive("Skin").GetComponent<SkinnedMeshRenderer>();
            Assert.True(face.GetBlendShapeWeight((int)Customization.Expressions.SAD) > 90f);
            // expressions asked for while the face is still changing: only the last one stays
            foreach (var expression in new[] { "Happy", "Angry", "Sad" })
            {
                Ok(game, $"SetExpression(Bob, {expression})");
                // Five steps leave each change unfinished, so every new expression arrives
                // mid-blend.
                game.Until(l => false, 5);
            }
            game.Until(l => false, 30);
            Assert.True(face.GetBlendShapeWeight((int)Customization.Expressions.SAD) > 90f);
            Assert.True(face.GetBlendShapeWeight((int)Customization.Expressions.HAPPY) <= 5f);
            Assert.True(face.GetBlendShapeWeight((int)Customization.Expressions.ANGRY) <= 5f);
            // a hair style chosen under a hood shows once the hood is off
            Ok(game, "SetClothing(Bob, Bandit)");
            Ok(game, "SetHairStyle(Bob, Parted)");
            Ok(game, "SetClothing(Bob, Peasant)");
            // Parted, chosen under the Bandit hood, is active after the change back to Peasant,
            // and the earlier Ponytail is off.
            Assert.True(bob.FindRecursive("HairPARTED").activeSelf);
            Assert.False(bob.FindRecursive("HairPONYTAIL").activeSelf);
            Assert.Equal("error Specified outfit does not exist: Tuxedo", Mistake(game, "SetClothing(Bob, Tuxedo)"));
        }

        [Fact]
        public void CharactersWalkFaceAndGoThroughDoorsToAnotherPlace()
        {
            using var game = Smithy();
            Ok(game, "WalkTo(Bob, Blacksmith.Chest)");
            // A furniture piece's Arrow child marks where a character stands to use it; Bob must
            // end within 0.1 of it.
            Assert.True(Vector3.Distance(Bob.transform.position, Find("Blacksmith.Chest").transform.Find("Arrow").position) < 0.1f);
            Ok(game, "Face(Bob, Alice)");
            // A dot product above 0.99 between Bob's forward and the direction to Alice means he
            // faces her within about 8 degrees, since cos 8.1° ≈ 0.99.
            Assert.True(Vector3.Dot(Bob.transform.forward, (Find("Alice").transform.position - Bob.transform.position).normalized) > 0.99f);
            Ok(game, "Exit(Bob, Blacksmith.Door)");
            // Going out through one place's door and in through another's moves Bob to City, as
            // CurrentPlace shows.
            Ok(game, "Enter(Bob, City.RedHouseDoor)");
            Assert.Equal("City", Bob.CurrentPlace.name);
            Assert.Equal("error Specified Place, position, or entity does not exist: Nowhere", Mistake(game, "WalkTo(Bob, Nowhere)"));
        }

        [Fact]
        public void ItemsGoFromTableToHandToHandAndIntoThePocket()
        {
            using var game = Smithy();
            Ok(game, "Take(Bob, Sword, Blacksmith.Table)");
            // The sword goes to Bob's palm, then to Alice's, then onto the table's surface, and
            // back to Bob.
            Assert.Equal(Palm("Bob"), Find("Sword").transform.parent);
            Ok(game, "Give(Bob, Sword, Alice)");
            Assert.Equal(Palm("Alice"), Find("Sword").transform.parent);
            Ok(game, "Put(Alice, Sword, Blacksmith.Table)");
            Assert.NotNull(Find("Sword").Item().Surface);
            Ok(game, "Pickup(Bob, Sword, Blacksmith.Table)");
            Ok(game, "Pocket(Bob, Sword)");
            // Pocketing sends the item to limbo, and Draw brings it back into Bob's hand.
            Assert.True(Find("Sword").Item().IsInLimbo);
            Ok(game, "Draw(Bob, Sword)");
            Assert.True(Bob.IsHoldingItem(false));
            Assert.True(Bob.IsHolding("Sword"));
        }

        [Fact]
        public void GesturesPlayTheirAnimationsAndFightsReachTheTarget()
        {
            using var game = Smithy();
            var bob = Entered.On("Bob");
            foreach (var gesture in new[] { "Wave", "Clap", "Laugh", "Drink" })
            {
                Ok(game, $"{gesture}(Bob)");
                Assert.True(bob.Has(gesture), gesture);
            }
            Ok(game, "Dance(Bob)");
            // For Bob, Dance plays the state named MDance.
            Assert.True(bob.Has("MDance"));
            Ok(game, "Attack(Bob, Alice)");
            // Attack brings Bob within 1.5 units of Alice.
            Assert.True(Vector3.Distance(Bob.transform.position, Find("Alice").transform.position) < 1.5f);
            var from = game.Lines.Count;
            game.Send("start Cast(Bob, Alice, red)");
            // The predicate ignores the line and checks the scene instead. It matches while a
            // Projectile object exists, because a Unity object converts to false when it is
            // absent.
            Assert.NotNull(game.Until(l => GameObject.Find("Projectile"), 500, from));
            Assert.Equal("succeeded Cast(Bob, Alice, red)", game.Until(l => l.StartsWith("succeeded"), 500, from));
            Assert.False(GameObject.Find("Projectile"));
            Ok(game, "Die(Alice)");
            Ok(game, "Revive(Alice)");
        }

        [Fact]
        public void FurnitureOpensClosesHidesAndShows()
        {
            using var game = Smithy();
            // The chest's own animator is watched for its Open and Close states.
            var chest = Entered.On("Blacksmith.Chest");
            Ok(game, "OpenFurniture(Bob, Blacksmith.Chest)");
            Ok(game, "CloseFurniture(Bob, Blacksmith.Chest)");
            Assert.True(chest.Has("Open") && chest.Has("Close"));
            // Hiding and showing act on the renderer found in the chest or its children, not on
            // the chest's object.
            var mesh = Find("Blacksmith.Chest").GetComponentInChildren<Renderer>();
            Ok(game, "HideFurniture(Blacksmith.Chest)");
            Assert.False(mesh.enabled);
            Ok(game, "ShowFurniture(Blacksmith.Chest)");
            Assert.True(mesh.enabled);
        }

        [Fact]
        public void EffectsAppearOnTheirEntityUntilDisabled()
        {
            using var game = Smithy();
            Ok(game, "CreateEffect(Bob, diamond)");
            // The effect object is named after its argument, and after 110 steps it is gone on its
            // own.
            Assert.True(GameObject.Find("diamond"));
            game.Until(l => false, 110);
            Assert.False(GameObject.Find("diamond"));
            Ok(game, "EnableEffect(Bob, blood)");
            // EnableEffect adds a looping particle system under Bob's EffectPosition;
            // DisableEffect without an effect name empties it within 2 steps.
            Assert.True(Bob.EffectPosition.Find("blood").GetComponent<ParticleSystem>().main.loop);
            Ok(game, "DisableEffect(Bob)");
            game.Until(l => false, 2);
            Assert.Equal(0, Bob.EffectPosition.childCount);
            // With nothing enabled, disabling a named effect fails.
            Assert.Equal("error Specified effect is not enabled on the target", Mistake(game, "DisableEffect(Bob, blood)"));
        }

        [Fact]
        public void SoundsPlayUntilStoppedAndTimeWaitsAndPauses()
        {
            using var game = Smithy();
            Ok(game, "PlaySound(DRAW, true)");
            Ok(game, "PlaySound(HIT1, Bob)");
            Ok(game, "Wait(0.5)");
            Ok(game, "StopSound(DRAW)");
            Ok(game, "StopSound(HIT1, Bob)");
            // DRAW is already stopped, so a second StopSound fails.
            Assert.Equal("error Failed to stop DRAW. The specified sound is not playing.", Mistake(game, "StopSound(DRAW)"));

            // the PlaySound component plays its clip on the Sound above it when it comes alive
            var bell = new GameObject("Bell", typeof(Sound));
            var ring = new GameObject("Ring").AddComponent<Entities.PlaySound>();
            ring.transform.SetParent(bell.transform);
            // Serialize sets the component's clips field to the HIT2 clip from the UI manager's
            // sound effects.
            ring.Serialize("clips", new List<AudioClip> { UIManager.uiManager.sfx.Get("HIT2") });
            Resources.Register("Bell", bell);
            // The instance made from the registered Bell plays HIT2 as it comes alive, so Stop
            // finds the clip playing and returns true.
            Assert.True(Object.Instantiate(bell).GetComponent<Sound>().Stop("HIT2"));

            Ok(game, "TogglePause()");
            var from = game.Lines.Count;
            game.Send("start Wait(0.5)");
            // While paused, Wait(0.5) does not finish within 100 steps; it finishes once the pause
            // is toggled off.
            Assert.Null(game.Until(l => l.StartsWith("succeeded"), 100, from));
            Ok(game, "TogglePause()");
            Assert.NotNull(game.Until(l => l == "succeeded Wait(0.5)", 100, from));
        }

        [Fact]
        public void TheCameraTracksFollowsWithTheMouseAndFocuses()
        {
            using var game = Smithy();
            var brain = Camera.main.GetComponent<Cinemachine.CinemachineBrain>();
            Ok(game, "SetCameraMode(track)");
            // Track mode uses the current place's virtual camera.
            Assert.Equal(Find("Blacksmith").GetComponent<Place>().Camera, brain.ActiveVirtualCamera);
            Ok(game, "SetCameraBlend(0.25)");
            // The argument becomes the brain's default blend time.
            Assert.Equal(0.25f, brain.m_DefaultBlend.m_Time);

            Ok(game, "SetCameraMode(follow)");
            // Follow mode switches to Bob's camera rig. With input on, a Mouse X value held for 3
            // steps turns Bob, and the cursor is locked.
            Assert.Equal(Bob.CameraRig, brain.ActiveVirtualCamera);
            Ok(game, "EnableInput()");
            var yaw = Bob.transform.eulerAngles.y;
            UnityEngine.Input.SetAxis("Mouse X", 1f);
            game.Until(l => false, 3);
            UnityEngine.Input.SetAxis("Mouse X", 0f);
            Assert.NotEqual(yaw, Bob.transform.eulerAngles.y);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

            Ok(game, "SetCameraMode(focus)");
            Ok(game, "SetCameraFocus(Alice)");
            // Focus mode shows the focused character's focus camera and frees the cursor.
            Assert.Equal(Find("Alice").Character().FocusCamera, brain.ActiveVirtualCamera);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
        }

        [Fact]
        public void CharacterSlidersReadTheirCsvAndSetTheBlendShapes()
        {
            using var game = Smithy();
            var csv = Path.GetTempFileName();
            // Each row maps a slider value to a blend shape weight; a shape name may carry a mesh
            // prefix, as with Genesis3Male.SAD.
            File.WriteAllText(csv, "Slider,Value,Shape,Weight\nSmile,0,HAPPY,0\nSmile,1,HAPPY,80\nFrown,0,Genesis3Male.SAD,0\nFrown,0.5,Genesis3Male.SAD,50\n");
            var sliders = Find("Bob").AddComponent<CharacterSliders>();
            sliders.path = csv;
            var culture = CultureInfo.CurrentCulture;
            // Under de-DE the comma is the decimal mark, so reading 0.5 here checks that the file
            // is parsed regardless of the current culture; the old culture comes back even if
            // parsing throws.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { sliders.PopulateValues(); }
            finally { CultureInfo.CurrentCulture = culture; }
            File.Delete(csv);
            // Slider names appear in the order they are first met, each once.
            Assert.Equal(new[] { "Smile", "Frown" }, sliders.sliders);

            // Smile 0.5 lies halfway between its points (0, 0) and (1, 80), giving weight 40.
            // Frown 1 is past its last point (0.5, 50) and is held at 50. Both weights are set
            // within 2 steps.
            sliders.values[0] = 0.5f;
            sliders.values[1] = 1f;
            game.Until(l => false, 2);
            var face = Find("Bob").FindRecursive("Skin").GetComponent<SkinnedMeshRenderer>();
            Assert.Equal(40f, face.GetBlendShapeWeight((int)Customization.Expressions.HAPPY));
            Assert.Equal(50f, face.GetBlendShapeWeight((int)Customization.Expressions.SAD));
        }

        [Fact]
        public void AnAnimationEventCallsBackOnceWhenItsClipPlays()
        {
            using var game = Smithy();
            int calls = 0;
            // The event is placed 0.1 s into the Wave clip with the string parameter wave, and the
            // callback counts how often it runs.
            Find("Bob").AddComponent<AnimEvent>().AddEvent(new AnimationEvent { time = 0.1f, stringParameter = "wave" }, "Wave", () => calls++);
            Ok(game, "Wave(Bob)");
            game.Until(l => false, 30);
            Assert.Equal(1, calls);
            Ok(game, "Wave(Bob)");
            game.Until(l => false, 30);
            // A second Wave leaves the count at 1, so the callback runs only once.
            Assert.Equal(1, calls);
        }
    }
}
