/*
 * Plays a character animation and starts a nested action part-way through it, succeeding only when
 * both have finished. The animation callback HandleEvents starts the nested action on the
 * OnNoTransitionOrFullyFinished event and records completion on OnTwoPartAnimationFinished.
 * OnUpdate drives the nested action and combines both results. A 30 second deadline from OnStart
 * fails the whole action, and stopping it stops the nested action if it is still running.
 */
using Renlavex.Controls;
using Renlavex.Extensions;
using Renlavex.Entities;
using UnityEngine;

namespace Renlavex.Actions
{
    public class AnimateWithEvent : Subaction
    {
        private float timeout = 30F;
        private Action action;
        private Character.Animations animation;
        private string characterName;
        private Character character;

        private float timedOut;
        /// <summary>
        /// Set only by the OnTwoPartAnimationFinished event; success waits for it even after the
        /// nested action has succeeded.
        /// </summary>
        private bool animationCompleted;

        public override string Name
        {
            get
            {
                return "AnimateWithEvent";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 3;
            }
        }

        [Arguments(typeof(Character))]
        public AnimateWithEvent(string characterName, Character.Animations animation, Action action) : base(characterName, animation.ToString(), action.ToString())
        {
            this.characterName = characterName;
            this.action = action;
            this.animation = animation;
            timedOut = 0;
        }

        protected override void OnStart()
        {
            character = Place.Find(characterName).Character();
            character.Animate(animation, HandleEvents);
            timedOut = Time.time + timeout;
        }

        private void HandleEvents(CharacterAnimation.AnimationExitEvent animationEvent)
        {
            if (animationEvent == CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished)
            {
                action.Start();
            } else if (animationEvent == CharacterAnimation.AnimationExitEvent.OnTwoPartAnimationFinished)
            {
                animationCompleted = true;
            }
        }

        protected override void OnUpdate()
        {

            if (Status == global::Renlavex.Actions.Status.Running)
            {
                if (timeout > 0 && timedOut < Time.time)
                {
                    Fail("Action timed out! Possible reasons maybe that the character is sitting, sleeping, or kneeling that prevent them from performing other actions");
                    return;
                }
                // A nested action still in its ready state, because the animation event has not
                // started it yet, is left alone until that event arrives.
                switch (action.Status)
                {
                    case global::Renlavex.Actions.Status.Running:
                        action.Update();
                        break;
                    case global::Renlavex.Actions.Status.Succeeded:
                        if (animationCompleted)
                        {
                            Succeed();
                        }
                        break;
                    case global::Renlavex.Actions.Status.Failed:
                        // A nested failure is passed up together with its message.
                        Fail(action.StatusMessage);
                        break;
                }
            }
        }

        protected override void OnStop()
        {
            if (action != null && action.Status == global::Renlavex.Actions.Status.Running)
            {
                action.Stop();
            }
        }
    }
}
