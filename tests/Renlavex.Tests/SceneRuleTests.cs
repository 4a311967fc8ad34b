/*
 * Checks the rules the scene's actions rest on, using the Smithy scene and the Ok, Mistake, Find
 * and Entered helpers imported from SceneTests. Most tests send actions with Send so that they
 * overlap, then use Until with a step limit to watch the order in which they end. Entered records
 * which animator states a character really enters.
 */
using System.Reflection;
using Renlavex.UI;
using UnityEngine;
using Xunit;
using static Renlavex.Tests.SceneTests;

namespace Renlavex.Tests
{
    /// <summary>
    /// What the scene's jobs rest on: locks, taking turns, positions that refuse, and how composed actions fail.
    /// </summary>
    public class SceneRuleTests
    {
        [Fact]
        public void LocksMakeActionsOnOneCharacterTakeTurnsButLetAnActionsOwnPartsThrough()
        {
            using var game = Smithy();
            // Attached before the actions so it records every state Bob enters from here on.
            var bob = Entered.On("Bob");
            var from = game.Lines.Count;
            game.Send("start Wave(Bob)");
            game.Send("start Clap(Bob)");
            Assert.NotNull(game.Until(l => l == "succeeded Clap(Bob)", 500, from));
            // Clap, sent while Wave runs, waits for it: the recorded states are exactly Wave then
            // Clap, in that order.
            Assert.Equal(new[] { Animator.StringToHash("Wave"), Animator.StringToHash("Clap") }, bob.States);

            // Kneel holds Bob while its own StandUp takes him too
            Ok(game, "Sit(Bob, Blacksmith.Chair)");
            // Bob is seated, so Kneel first stands him up; it must finish within 500 steps, with
            // both Getup and Kneel entered.
            Assert.Equal("succeeded Kneel(Bob)", game.Run("Kneel(Bob)", 500));
            Assert.True(bob.Has("Getup") && bob.Has("Kneel"));
        }

        [Fact]
        public void AStoppedActionStopsItsRunningPartAndFreesWhatItHeld()
        {
            using var game = Smithy();
            var bob = Entered.On("Bob");
            var from = game.Lines.Count;
            game.Send("start Wave(Bob)");
            // Waits until the Wave state has been entered, so the stop lands on a part that is
            // already running.
            game.Until(l => bob.Has("Wave"), 500, from);
            game.Send("stop Wave(Bob)");
            // A stop is answered with this error line; the Clap after it succeeding shows Bob was
            // let go.
            game.Until(l => l == "error Action was stopped", 10, from);
            Ok(game, "Clap(Bob)");

            // stopped while he takes the sword: Bob is free again
            from = game.Lines.Count;
            game.Send("start Take(Bob, Sword, Blacksmith.Table)");
            game.Until(l => bob.Has("Take"), 3000, from);
            game.Send("stop Take(Bob, Sword, Blacksmith.Table)");
            game.Until(l => l == "error Action was stopped", 10, from);
            Ok(game, "Laugh(Bob)");

            // stopped while it waits for Bob: it only stops
            from = game.Lines.Count;
            game.Send("start Clap(Bob)");
            game.Send("start Wave(Bob)");
            // Lets five steps pass so Wave is queued behind the running Clap before it is stopped.
            game.Until(l => false, 5);
            game.Send("stop Wave(Bob)");
            Assert.Equal("error Action was stopped", game.Until(l => l.StartsWith("error"), 10, from));
            // Stopping the queued Wave leaves the Clap it waited for to finish.
            Assert.NotNull(game.Until(l => l == "succeeded Clap(Bob)", 500, from));
        }

        [Fact]
        public void FinishedWalksStopListeningToTheMessages()
        {
            using var game = Smithy();
            // Reads the private static Listen delegate on Messenger by reflection; Listeners
            // counts its subscribers, giving 0 when the field is null.
            var listen = typeof(Renlavex.Api.Messenger).GetField("Listen", BindingFlags.NonPublic | BindingFlags.Static);
            int Listeners() => ((System.Delegate)listen.GetValue(null))?.GetInvocationList().Length ?? 0;
            var before = Listeners();
            Ok(game, "WalkTo(Bob, Blacksmith.Chest)");
            Ok(game, "WalkToSpot(Bob, 301, 0, 1)");
            // Both finished walks must have removed whatever they added to Listen.
            Assert.Equal(before, Listeners());
        }

        [Fact]
        public void FadesTakeTurnsOnTheFadeScreen()
        {
            using var game = new Game();
            var from = game.Lines.Count;
            game.Send("start FadeOut()");
            game.Send("start FadeIn()");
            // FadeIn was sent right after FadeOut but waits for it, so the moment FadeOut ends is
            // the earliest FadeIn can start.
            game.Until(l => l == "succeeded FadeOut()", 200, from);
            var fadedOut = Time.time;
            Assert.NotNull(game.Until(l => l == "succeeded FadeIn()", 200, from));
            // At least 0.95 s passes between the two successes, so FadeIn ran after FadeOut rather
            // than alongside it.
            Assert.True(Time.time - fadedOut >= 0.95f);
            Assert.False(UIManager.fadeScreen.activeSelf);
            from = game.Lines.Count;
            game.Send("start FadeOut()");
            // A new FadeOut succeeds within 60 steps, so the fade screen is free again once FadeIn
            // has finished.
            Assert.NotNull(game.Until(l => l == "succeeded FadeOut()", 60, from));
        }

        [Fact]
        public void PositionsRefuseATakenChairAFullTableAndACharacterAsAPlace()
        {
            using var game = Smithy();
            Ok(game, "Sit(Bob, Blacksmith.Chair)");
            Assert.Equal("error The chair is already occupied by another entity", Mistake(game, "SetPosition(Alice, Blacksmith.Chair)"));
            Ok(game, "CreateItem(Cup, Potion)");
            Ok(game, "CreateItem(Jug, Bottle)");
            Ok(game, "SetPosition(Cup, Blacksmith.Table)");
            // The table already holds the Cup; the refused Jug stays in limbo, where CreateItem
            // put it.
            Assert.Equal("error The surface is already occupied by another entity", Mistake(game, "SetPosition(Jug, Blacksmith.Table)"));
            Assert.True(Find("Jug").Item().IsInLimbo);
            Assert.Equal("error The specified target is not a valid position", Mistake(game, "SetPosition(Alice, Bob)"));
            // For WalkTo, the error also names the refused target.
            Assert.Equal("error The specified target is not a valid position: Ground", Mistake(game, "WalkTo(Bob, Ground)"));
        }

        [Fact]
        public void SittingTakesTheChairUntilTheSitterGetsUp()
        {
            using var game = Smithy();
            Ok(game, "SetCameraFocus(Alice)");
            Ok(game, "EnableInput()");
            Ok(game, "Sit(Bob, Blacksmith.Chair)");
            Assert.False(Bob.Standing);
            // the failing step stops the ones before it: Alice's input comes back
            Assert.Equal("error The chair is already occupied by another entity", Mistake(game, "Sit(Alice, Blacksmith.Chair)"));
            Assert.True(Controls.Input.isEnabled);

            Ok(game, "StandUp(Bob)");
            Assert.True(Bob.Standing);
            Ok(game, "Sit(Alice, Blacksmith.Chair)");
            var alice = Entered.On("Alice");
            Ok(game, "WalkTo(Alice, Blacksmith.Door)");
            // Walking away from the chair plays Getup first, and Bob can then sit, so the chair
            // was freed.
            Assert.True(alice.Has("Getup"));
            Ok(game, "Sit(Bob, Blacksmith.Chair)");
        }

        [Fact]
        public void PausedAnimationsFailTheConditionalsAndParallelsAroundThem()
        {
            using var game = Smithy();
            Ok(game, "Kneel(Bob)");
            Ok(game, "Kneel(Alice)");
            Ok(game, "TogglePause()");
            var from = game.Lines.Count;
            // With the game paused, the kneeling Bob cannot stand: StandUp fails and he stays
            // down.
            Assert.Equal("failed StandUp(Bob)", game.Run("StandUp(Bob)"));
            Assert.False(Bob.Standing);
            // both StandUps of its Parallel fail: it fails once, with nothing thrown
            Assert.Equal("failed DanceTogether(Bob, Alice)", game.Run("DanceTogether(Bob, Alice)"));
            // Neither the failed StandUp nor the failed DanceTogether wrote an error line.
            Assert.DoesNotContain(game.Since(from), l => l.StartsWith("error"));

            Ok(game, "TogglePause()");
            var alice = Entered.On("Alice");
            Ok(game, "StandUp(Alice)");
            Ok(game, "StandUp(Alice)");
            // Only one Getup is entered, because the second StandUp on an Alice who is already
            // standing plays none.
            Assert.Single(alice.States, Animator.StringToHash("Getup"));
        }
    }
}
