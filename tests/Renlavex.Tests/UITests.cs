/*
 * Checks the UI actions sent through the protocol: narration, menu, credits, fades, day and night,
 * the dialog, the entity list, icons and the input gate. Text reads a Text component at a child
 * path, Listed gives the names under the list's container, and Icons names the buttons enabled on
 * an interactable. WithBobAndSword builds a small scene without checking its setup. Removals from
 * the list show in Listed only after one EngineLoop.Step, so the tests step once before reading
 * it.
 */
using System.Linq;
using Renlavex.Entities;
using Renlavex.Extensions;
using Renlavex.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameInput = Renlavex.Controls.Input;

namespace Renlavex.Tests
{
    public class UITests
    {
        static string Text(Component parent, string path) => parent.transform.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// Children are read in sibling order, which follows the order the entries were added.
        /// </summary>
        static string[] Listed => UIManager.list.container.transform.Cast<Transform>().Select(t => t.name).ToArray();

        /// <summary>
        /// The out argument, the name of the default action, is discarded here.
        /// </summary>
        static string[] Icons(Transform target) => target.Interactable().GetButtons(out _).Select(b => b.name).ToArray();

        static Game WithBobAndSword()
        {
            var game = new Game();
            game.Run("CreatePlace(Blacksmith, Blacksmith)");
            game.Run("CreateCharacter(Bob, B)");
            game.Run("CreateItem(Sword, Sword)");
            return game;
        }

        [Fact]
        public void NarrationMenuCreditsFadesAndDayAndNightSetTheScreen()
        {
            using var game = new Game();
            game.Run("CreatePlace(Blacksmith, Blacksmith)");
            var narration = UIManager.narration;

            Assert.Equal("succeeded SetNarration(\"Once upon\\na time\")", game.Run("SetNarration(\"Once upon\\na time\")"));
            // The escaped \n in the argument becomes a real line break in the panel.
            Assert.Equal("Once upon\na time", Text(narration.transform, "Parchment/Text"));
            game.Run("ShowNarration()");
            Assert.True(narration.activeSelf);
            Assert.Equal("succeeded HideNarration()", game.Run("HideNarration()"));
            Assert.False(narration.activeSelf);

            var menu = UIManager.menu;
            game.Run("SetTitle(\"The Sword\")");
            game.Run("ShowMenu()");
            // Before the game has started, the menu's button reads Start.
            Assert.Equal(("The Sword", "Start", true), (Text(menu, "Title"), Text(menu, "Start/Label"), menu.gameObject.activeSelf));
            Assert.Equal("succeeded HideMenu()", game.Run("HideMenu()"));
            // Once the menu has been hidden, the button reads Resume.
            Assert.Equal(("Resume", false), (Text(menu, "Start/Label"), menu.gameObject.activeSelf));

            var credits = UIManager.credits;
            game.Run("SetCredits(\"Made by\\nus\")");
            game.Run("ShowCredits()");
            Assert.Equal(("Made by\nus", true), (Text(credits, "Content"), credits.gameObject.activeSelf));
            game.Run("HideCredits()");
            Assert.False(credits.gameObject.activeSelf);

            var fade = UIManager.fadeScreen;
            var image = fade.transform.GetChild(0).GetComponent<Image>();
            var start = Time.time;
            Assert.Equal("succeeded FadeOut()", game.Run("FadeOut()"));
            // FadeOut ends with the fade screen shown and its image fully black; FadeIn ends with
            // it hidden and clear.
            Assert.Equal((true, Color.black), (fade.activeSelf, image.color));
            Assert.Equal("succeeded FadeIn()", game.Run("FadeIn()"));
            Assert.Equal((false, Color.clear), (fade.activeSelf, image.color));
            // Both fades together took between 2 and 2.5 s, so about one second each.
            Assert.InRange(Time.time - start, 2f, 2.5f);

            var ui = UIManager.uiManager;
            var place = GameObject.Find("Blacksmith").transform;
            Assert.Equal("succeeded SetNight()", game.Run("SetNight()"));
            // Night swaps the UI manager's lights and skybox as well as the place's DayTime and
            // NightTime children.
            Assert.Equal((false, true, ui.nightSky), (ui.DayLight.activeSelf, ui.NightLight.activeSelf, RenderSettings.skybox));
            Assert.Equal((false, true), (place.Find("DayTime").gameObject.activeSelf, place.Find("NightTime").gameObject.activeSelf));
            game.Run("SetDay()");
            Assert.Equal((true, false, ui.daySky), (ui.DayLight.activeSelf, ui.NightLight.activeSelf, RenderSettings.skybox));
            Assert.Equal((true, false), (place.Find("DayTime").gameObject.activeSelf, place.Find("NightTime").gameObject.activeSelf));
        }

        [Fact]
        public void DialogueAddsLinesAndShowsTheSpeakersPortraits()
        {
            using var game = WithBobAndSword();
            game.Run("CreateCharacter(Alice, A)");
            var dialog = UIManager.dialog;
            var bob = Place.Find("Bob").Entity().Render;

            game.Run("SetDialog(\"Bob: Hello.\")");
            // Each SetDialog adds its line below the earlier ones.
            Assert.Equal("succeeded SetDialog(\"Alice: Hi\\nthere!\")", game.Run("SetDialog(\"Alice: Hi\\nthere!\")"));
            Assert.Equal("succeeded SetLeft(Bob)", game.Run("SetLeft(Bob)"));
            Assert.Equal("succeeded SetRight(Alice)", game.Run("SetRight(Alice)"));
            Assert.Equal("succeeded ShowDialog()", game.Run("ShowDialog()"));
            Assert.Equal("Bob: Hello.\nAlice: Hi\nthere!", dialog.text.text);
            Assert.Equal((true, true, true), (dialog.gameObject.activeSelf, dialog.speaker.gameObject.activeSelf, dialog.hearer.gameObject.activeSelf));
            // SetLeft fills the speaker portrait and SetRight the hearer portrait, each with that
            // character's render texture.
            Assert.Same(dialog.speaker.texture, bob.render);
            Assert.Same(dialog.hearer.texture, Place.Find("Alice").Entity().Render.render);

            game.Run("ClearDialog()");
            Assert.Equal("", dialog.text.text);
            Assert.Equal("succeeded HideDialog()", game.Run("HideDialog()"));
            Assert.False(dialog.gameObject.activeSelf);

            // no one on the left: the speaker's portrait goes and Bob's focus camera stops
            Assert.Equal("succeeded SetLeft(null)", game.Run("SetLeft(null)"));
            Assert.Equal((false, true), (dialog.speaker.gameObject.activeSelf, dialog.hearer.gameObject.activeSelf));
            // Bob's Render no longer holds a texture.
            Assert.Null(bob.render);
        }

        [Fact]
        public void ListShowsAddedEntitiesAndTheirIconsUntilRemovedOrCleared()
        {
            using var game = WithBobAndSword();
            var list = UIManager.list;

            Assert.Equal("succeeded AddToList(Sword, \"A sharp\\nblade\")", game.Run("AddToList(Sword, \"A sharp\\nblade\")"));
            game.Run("AddToList(Bob, \"The smith\")");
            // A name already in the list is refused, even with another description.
            Assert.Equal("failed AddToList(Sword, again)", game.Run("AddToList(Sword, again)"));
            Assert.Equal("error The specified argument already exists in the list", game.Lines[^1]);
            Assert.Equal(new[] { "Sword", "Bob" }, Listed);

            game.Run("EnableIcon(Take, Hand, Sword, \"Take it\")");
            // list.Find gets the list entry for Sword, which shows the icon enabled on the entity.
            Assert.Equal(new[] { "Take" }, Icons(list.Find("Sword")));

            Assert.Equal("succeeded ShowList(Bob)", game.Run("ShowList(Bob)"));
            Assert.Equal((true, "Bob"), (list.gameObject.activeSelf, list.nameText.text));
            // Showing the list names the chosen entity and gates the player's input.
            Assert.False(GameInput.isEnabled);

            game.Run("RemoveFromList(Sword)");
            EngineLoop.Step();
            // The removed entry is gone only after a step.
            Assert.Equal(new[] { "Bob" }, Listed);
            Assert.Equal("succeeded HideList()", game.Run("HideList()"));
            Assert.False(list.gameObject.activeSelf);
            Assert.Equal("succeeded ClearList()", game.Run("ClearList()"));
            EngineLoop.Step();
            Assert.Empty(Listed);
        }

        [Fact]
        public void IconsAreEnabledAndDisabledAndInputIsGatedByTheEM()
        {
            using var game = WithBobAndSword();
            var bob = Place.Find("Bob").transform;

            Assert.Equal("succeeded EnableIcon(Talk, Talk, Bob, \"Talk to him\")", game.Run("EnableIcon(Talk, Talk, Bob, \"Talk to him\")"));
            Assert.Equal(new[] { "Talk" }, Icons(bob));
            Assert.Equal("succeeded DisableIcon(Talk, Bob)", game.Run("DisableIcon(Talk, Bob)"));
            Assert.Empty(Icons(bob));

            game.Run("EnableInput()");
            Assert.True(GameInput.isEnabled);
            Assert.Equal("succeeded DisableInput()", game.Run("DisableInput()"));
            Assert.False(GameInput.isEnabled);
            Assert.Equal("succeeded EnableInput()", game.Run("EnableInput()"));
            Assert.True(GameInput.isEnabled);
        }

        [Fact]
        public void ListRefusesANameAlreadyListedUntilItIsRemovedOrCleared()
        {
            using var game = WithBobAndSword();
            var list = UIManager.list;

            // Add returns null for a name already listed. Remove and Clear make the name free
            // again, and after a step only one Sword entry remains.
            Assert.NotNull(list.Add("Sword", "one"));
            Assert.Null(list.Add("Sword", "two"));
            list.Remove("Sword");
            Assert.NotNull(list.Add("Sword"));
            list.Clear();
            Assert.NotNull(list.Add("Sword"));
            EngineLoop.Step();
            Assert.Equal(new[] { "Sword" }, Listed);
        }

        [Fact]
        public void AnIconIsEnabledOnceDisabledOnlyIfThereAndTheDefaultOneIsSentOnUse()
        {
            using var game = WithBobAndSword();
            var bob = Place.Find("Bob").Interactable();

            game.Run("EnableIcon(Talk, Talk, Bob, Talk, true)");
            // An icon name that is already enabled is refused, even with fewer arguments.
            Assert.Equal("failed EnableIcon(Talk, Talk, Bob)", game.Run("EnableIcon(Talk, Talk, Bob)"));
            Assert.Equal("error An icon with the same name has already been enabled for this object", game.Lines[^1]);
            Assert.Equal("failed DisableIcon(Give, Bob)", game.Run("DisableIcon(Give, Bob)"));
            Assert.Equal("error Failed to disable the specified icon for this object", game.Lines[^1]);

            var from = game.Lines.Count;
            // With a default set, using it writes an input line naming the icon and the entity.
            Assert.True(bob.PerformDefaultAction());
            Assert.Equal(new[] { "input Talk Bob" }, game.Since(from));

            // "false" as the fifth argument leaves the default alone; disabling the default one clears it
            game.Run("EnableIcon(Look, Eye, Bob, Look, false)");
            bob.GetButtons(out var defaultAction);
            Assert.Equal("Talk", defaultAction);
            game.Run("DisableIcon(Talk, Bob)");
            // No default is left, so nothing is sent and the call returns false.
            Assert.False(bob.PerformDefaultAction());

            // icons enabled before the entity is listed are copied to its list entry, and disabled on both
            game.Run("EnableIcon(Take, Hand, Sword, Take, true)");
            game.Run("AddToList(Sword)");
            var entry = UIManager.list.Find("Sword");
            entry.Interactable().GetButtons(out defaultAction);
            // The list entry copies both the icon and the default.
            Assert.Equal(new[] { "Take" }, Icons(entry));
            Assert.Equal("Take", defaultAction);
            Assert.Equal("succeeded DisableIcon(Take, Sword)", game.Run("DisableIcon(Take, Sword)"));
            Assert.Empty(Icons(entry));
            // Disabling through the entity removes the icon from both the entity and its list
            // entry.
            Assert.Empty(Icons(Place.Find("Sword").transform));
        }

        [Fact]
        public void InputStaysGatedUntilEveryDisableIsMatched()
        {
            using var game = new Game();
            Assert.False(GameInput.isEnabled);   // the title menu is up at the start
            game.Run("HideMenu()");
            Assert.True(GameInput.isEnabled);

            game.Run("DisableInput()");
            game.Run("DisableInput()");
            game.Run("EnableInput()");
            Assert.False(GameInput.isEnabled);
            // Two disables need two enables before input comes back.
            game.Run("EnableInput()");
            Assert.True(GameInput.isEnabled);

            // an enable while enabled is not banked; a UI shown over a disable needs both undone
            game.Run("EnableInput()");
            game.Run("DisableInput()");
            Assert.False(GameInput.isEnabled);
            game.Run("ShowNarration()");
            game.Run("EnableInput()");
            // The enable cancels the DisableInput, but the narration panel still holds input until
            // it is hidden.
            Assert.False(GameInput.isEnabled);
            game.Run("HideNarration()");
            Assert.True(GameInput.isEnabled);
        }
    }
}
