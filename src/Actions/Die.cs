/*
 * Plays a character's death. Inside Using for its name, input is disabled and a voice clip plays
 * in Parallel with the Die animation. After the Using block the character's nav-mesh obstacle is
 * enabled.
 */
using System;
using System.Collections.Generic;
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;

using UnityEngine;
using Character = Renlavex.Entities.Character;
using Animate = Renlavex.Actions.Animate;
using AnimationExitEvent = Renlavex.Controls.CharacterAnimation.AnimationExitEvent;

namespace Renlavex.Actions
{
    [Serializable]
    public class Die : MultiAction
    {
        public override string Name
        {
            get
            {
                return "Die";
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
        public Die(params string[] arguments) : base(arguments)
        {
        }
        protected override List<Action> GetActions()
        {
            // True when Find returns a Female child Transform, converted to bool by Unity. It
            // picks DEATH1 over DEATH2.
            bool isFemale = Place.Find(Arguments[0]).transform.Find("Female", true);

            // The sound and the animation sit in one Parallel, so the clip starts with the
            // animation instead of after it.
            return new List<Action>
            {
                new Using(new Sequence
                (
                    new DisableTargetInput(Arguments[0]),
                    new Parallel
                    (
                        new PlaySound(isFemale ? "DEATH1" : "DEATH2", Arguments[0]), 
                        new Animate(Arguments[0], Character.Animations.Die, AnimationExitEvent.OnNoTransitionOrFullyFinished)
                    ))
                , Arguments[0]),
                new EnableObstacle(Arguments[0])
            };

        }
    }
}
