/*
 * Builds the attack: both characters lose input and the attacker walks to the victim. Then, under
 * UsingLocal for both names, the attacker faces the victim, plays a voice clip and starts the
 * Attack animation. The animation's event either makes the victim bleed, play a hit clip and the
 * Hit animation, or, when slapping is off, play Dodge. Input is re-enabled for both at the end.
 */
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using System;
using System.Collections.Generic;
using Renlavex.Actions.Basic;
using UnityEngine;
using Animate = Renlavex.Actions.Animate;
using Character = Renlavex.Entities.Character;
using Face = Renlavex.Actions.Face;
using WalkTo = Renlavex.Actions.WalkTo;
using AnimationExitEvent = Renlavex.Controls.CharacterAnimation.AnimationExitEvent;

namespace Renlavex.Actions
{
    public class Attack : MultiAction
    {
        public override string Name
        {
            get
            {
                return "Attack";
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
        public Attack(params string[] arguments) : base(arguments)
        {
            // Naming the same character twice is rejected at construction, before any action list
            // is built. The comparison is case-sensitive string equality.
            if (arguments[0].Equals(arguments[1]))
                throw new ActionArgumentException(this, ErrorMessages.argumentIsSelf);
        }

        protected override List<Action> GetActions()
        {
            string character = Arguments[0];
            string victim = this.Arguments[1];

            // A third argument beyond ArgumentCount is optional. Only the exact string "false"
            // turns slap off, so "False" or "no" still gives a hit and makes the victim face and
            // align first is skipped.
            bool slap = true;
            if (Arguments.Length > 2 && Arguments[2].Equals("false"))
                slap = false;

            // Unity converts the Transform returned by Find to bool, so the flag is true when a
            // Female child is found. It picks between ATTACK1 and ATTACK2 here and between HIT1
            // and HIT2 for the victim.
            bool characterIsFemale = Place.Find(Arguments[0]).transform.Find("Female", true);
            bool victimIsFemale = Place.Find(Arguments[1]).transform.Find("Female", true);

            return new List<Action>
            {
                new DisableTargetInput(character),
                new DisableTargetInput(victim),

                new WalkTo(character, victim),
                new UsingLocal(new Sequence
                (
                    new Conditional(!slap, () => new Sequence(new Face(victim, character), new Align(character, victim))),
                    new Face(character, victim),
                    new PlaySound(characterIsFemale ? "ATTACK1" : "ATTACK2", character),
                    new AnimateWithEvent(character, Character.Animations.Attack, new Conditional
                    (
                        slap,
                        () => new Parallel
                        (
                            new CreateEffect(victim, "Blood"),
                            new PlaySound(victimIsFemale ? "HIT1" : "HIT2", victim),
                            new Animate(victim, Character.Animations.Hit, AnimationExitEvent.OnFinished)
                    ),
                        () => new Animate(victim, Character.Animations.Dodge, AnimationExitEvent.OnNoTransitionOrFullyFinished)
                    ))
                ), character, victim),

                new EnableTargetInput(character),
                new EnableTargetInput(victim)

            };
        }
    }
}
