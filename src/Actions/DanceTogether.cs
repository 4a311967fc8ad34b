/*
 * Makes two characters dance facing each other. Each preparatory step runs for both at once in a
 * Parallel: disable input, stand up, turn off nav-mesh obstacles, and walk toward each other.
 * Then, under UsingLocal for both names, they look at each other and each plays its own female or
 * male dance to the end. Their looks are then released with single-argument LookAt, and input and
 * obstacles are restored.
 */
using System;
using System.Collections.Generic;
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;
using Character = Renlavex.Entities.Character;
using LookAt = Renlavex.Actions.LookAt;
using WalkTo = Renlavex.Actions.WalkTo;
using Align = Renlavex.Actions.Align;
using Face = Renlavex.Actions.Face;
using Animate = Renlavex.Actions.Animate;
using AnimationExitEvent = Renlavex.Controls.CharacterAnimation.AnimationExitEvent;

namespace Renlavex.Actions
{
    [Serializable]
    public class DanceTogether : MultiAction
    {
        public override string Name
        {
            get
            {
                return "DanceTogether";
            }
        }

        public override int ArgumentCount
        {
            get
            {
                return 2;
            }
        }

        [Arguments(typeof(Character), typeof(Character))]
        public DanceTogether(params string[] arguments) : base(arguments)
        {
            // Dancing with oneself is rejected at construction by case-sensitive name equality.
            if (arguments[0].Equals(arguments[1]))
                throw new ActionArgumentException(this, ErrorMessages.argumentIsSelf);
        }

        protected override List<Action> GetActions()
        {
            // Each flag is computed separately, so a mixed pair gets FDance for one character and
            // MDance for the other in the same Parallel.
            bool firstIsFemale = Place.Find(Arguments[0]).transform.Find("Female", true);
            bool secondIsFemale = Place.Find(Arguments[1]).transform.Find("Female", true);

            // Obstacles are turned off before the two WalkTo steps and stay off until the last two
            // entries of the UsingLocal sequence, so they remain off while the pair approach and
            // dance. The two WalkTo steps each target the other's name and run in Parallel, so
            // both characters move at the same time rather than one waiting for the other.
            return new List<Action>
            {
                new Parallel
                (
                    new DisableTargetInput(Arguments[0]),
                    new DisableTargetInput(Arguments[1])
                ),

                new Parallel
                (
                    new StandUp(Arguments[0]),
                    new StandUp(Arguments[1])
                ),

                new Parallel
                (
                    new DisableObstacle(Arguments[0]),
                    new DisableObstacle(Arguments[1])
                ),

                    new Parallel
                    (
                        new WalkTo(Arguments[0], Arguments[1]),
                        new WalkTo(Arguments[1], Arguments[0])
                    ),
                    new UsingLocal(new Sequence
                    (
                        new Parallel
                        (
                            new LookAt(Arguments[0], Arguments[1]),
                            new LookAt(Arguments[1], Arguments[0])
                        ),

                        new Parallel
                        (
                           new Conditional(firstIsFemale,
                                () => new Animate(Arguments[0], Character.Animations.FDance, AnimationExitEvent.OnFinished),
                                () => new Animate(Arguments[0], Character.Animations.MDance, AnimationExitEvent.OnFinished)
                            ),
                           new Conditional(secondIsFemale,
                                () => new Animate(Arguments[1], Character.Animations.FDance, AnimationExitEvent.OnFinished),
                                () => new Animate(Arguments[1], Character.Animations.MDance, AnimationExitEvent.OnFinished)
                            )
                        ),
                        new LookAt(Arguments[0]),
                        new LookAt(Arguments[1]),

                        new EnableTargetInput(Arguments[0]),
                        new EnableTargetInput(Arguments[1]),

                        new EnableObstacle(Arguments[0]),
                        new EnableObstacle(Arguments[1])
                    ), Arguments[0], Arguments[1])
            };
        }
    }
}
