/*
 * Makes one character clap. Inside Using for that character's name, its input is disabled, the
 * Clap animation plays until its exit event, and input is enabled again.
 */
using System;
using System.Collections.Generic;
using Renlavex.Controls;
using Renlavex.Entities;
using UnityEngine;
using Character = Renlavex.Entities.Character;
using Align = Renlavex.Actions.Align;
using Animate = Renlavex.Actions.Animate;
using CharacterAnimation = Renlavex.Controls.CharacterAnimation;
using AnimationExitEvent = Renlavex.Controls.CharacterAnimation.AnimationExitEvent;

namespace Renlavex.Actions
{
    [Serializable]
    public class Clap : MultiAction
    {
        public override string Name
        {
            get
            {
                return "Clap";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 1;
            }
        }

        [Arguments(typeof(Character))]
        public Clap(params string[] arguments) : base(arguments)
        {
        }

        protected override List<Action> GetActions()
        {
            // EnableTargetInput sits last in the Sequence, after the animation step, matching the
            // DisableTargetInput at its start, so input comes back only after the Clap step.
            return new List<Action>
            {
                new Using(new Sequence
                (
                    new DisableTargetInput(Arguments[0]),
                    new Animate(Arguments[0], Character.Animations.Clap, AnimationExitEvent.OnNoTransitionOrFullyFinished),
                    new EnableTargetInput(Arguments[0])
                ), Arguments[0])
            };
        }
    }
}
