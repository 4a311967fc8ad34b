/*
 * Makes one character dance in place. Inside Using for its name, input is disabled, it stands up
 * and its nav-mesh obstacle is turned off. A female or male dance animation then plays to its
 * finish and input is restored. The obstacle is turned back on by a separate step after the Using
 * block.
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
using Animate = Renlavex.Actions.Animate;
using AnimationExitEvent = Renlavex.Controls.CharacterAnimation.AnimationExitEvent;

namespace Renlavex.Actions
{
    [Serializable]
    public class Dance : MultiAction
    {
        public override string Name
        {
            get
            {
                return "Dance";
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
        public Dance(params string[] arguments) : base(arguments)
        {
        }

        protected override List<Action> GetActions()
        {
            // True when the Find extension returns a Female child Transform, which Unity converts
            // to bool. The flag is read once here and decides between FDance and MDance for the
            // whole dance.
            bool isFemale = Place.Find(Arguments[0]).transform.Find("Female", true);

            return new List<Action>
            {
                new Using(new Sequence
                (
                    new DisableTargetInput(Arguments[0]),
                    new StandUp(Arguments[0]),
                    new DisableObstacle(Arguments[0]),
                    new Conditional(isFemale,
                        () => new Animate(Arguments[0], Character.Animations.FDance, AnimationExitEvent.OnFinished),
                        () => new Animate(Arguments[0], Character.Animations.MDance, AnimationExitEvent.OnFinished)
                        ),
                    
                    new EnableTargetInput(Arguments[0])
                ), Arguments[0]),
                new EnableObstacle(Arguments[0])
            };
        }
    }
}
