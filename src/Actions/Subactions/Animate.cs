/*
 * Plays a named animation on a character and decides when the action is done from the chosen exit
 * event. OnNoTransitionOrFullyFinished starts the animation with no callback and succeeds right
 * away. Every other exit event registers Event as the callback and succeeds only when the
 * character reports that same event. A 30 second deadline, set in OnStart and checked in OnUpdate,
 * fails the waiting cases, and stopping the action stops the character's animation.
 */
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex.Actions
{
    public class Animate : Subaction
    {
        private float timeout = 30F; // float in seconds

        private Character character;
        private string characterName;
        private Character.Animations animation;
        private CharacterAnimation.AnimationExitEvent exitEvent;

        /// <summary>
        /// Absolute Time.time deadline; it stays zero until OnStart sets it.
        /// </summary>
        private float timedOut;

        public override string Name
        {
            get
            {
                return "Animate";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 2;
            }
        }

        [Arguments(typeof(Character))]
        public Animate(string character, Character.Animations animation = Character.Animations.Idle,
            CharacterAnimation.AnimationExitEvent exitEvent =
                CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished)
            : base(character, animation.ToString())
        {
            // The base constructor has already received the character name and the animation's
            // enum name as this action's arguments.
            characterName = character;
            this.animation = animation;
            this.exitEvent = exitEvent;
            timedOut = 0;
        }

        protected override void OnStart()
        {
            // A paused game fails the action before any animation starts.
            if (Time.timeScale == 0F)
            {
                Fail();
                return;
            }

            character = Place.Find(characterName).Character();

            // The listed cases and default share one branch, so every exit event except
            // OnNoTransitionOrFullyFinished waits for the callback.
            switch (exitEvent)
            {
                case CharacterAnimation.AnimationExitEvent.OnAnyTransitionOrFullyFinished:
                case CharacterAnimation.AnimationExitEvent.OnTwoPartAnimationFinished:
                default:

                    character.Animate(animation, e => Event(e));
                    timedOut = Time.time + timeout;
                    break;
                case CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished:
                    character.Animate(animation, null);
                    Succeed();
                    break;
            }
        }

        protected override void OnUpdate()
        {
            if (Status == global::Renlavex.Actions.Status.Running)
            {
                if (Time.timeScale == 0F)
                {
                    Fail();
                    return;
                }

                // Fails once Time.time passes the deadline; for example, an action started at time
                // 10 fails on the first update after time 40. A timeout of zero or less would skip
                // this check.
                if (timeout > 0 && timedOut < Time.time)
                {
                    Fail(
                        "Action timed out! Possible reasons maybe that the character is sitting, sleeping, or kneeling that prevent them from performing other actions");
                    return;
                }
            }
        }

        private void Event(CharacterAnimation.AnimationExitEvent exit)
        {
            // Callbacks for other exit events, or ones that arrive after the action has finished,
            // are ignored.
            if (exit == exitEvent && Status == global::Renlavex.Actions.Status.Running)
            {
                Succeed();
            }
        }

        protected override void OnStop()
        {
            character.animation.StopPlayingAnimation();
        }
    }
}
