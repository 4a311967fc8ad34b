/*
 * Plays a casting animation for a character, either at a target or on itself. With a second
 * argument, the target's input is disabled, its movement is stopped and the caster faces it. The
 * Cast animation's event then fires a Projectile, coloured by an optional third argument, and
 * frees the target's input. With one argument only CastSelf plays. The whole sequence runs inside
 * Using with the caster and target names.
 */
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Actions.Basic;
using System;
using System.Collections.Generic;

using Animate = Renlavex.Actions.Animate;
using AnimationExitEvent = Renlavex.Controls.CharacterAnimation.AnimationExitEvent;

namespace Renlavex.Actions
{
    public class Cast : MultiAction
    {
        public override string Name
        {
            get
            {
                return "Cast";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 1;
            }
        }

        public Cast(params string[] arguments) : base(arguments)
        {
            // Self-targeting is checked only when a target is given, since ArgumentCount allows
            // the caster alone.
            if (arguments.Length > 1 && arguments[0].Equals(arguments[1]))
                throw new ActionArgumentException(this, ErrorMessages.argumentIsSelf);
        }

        protected override List<Action> GetActions()
        {

            bool castsAtTarget = Arguments.Length > 1;
            // With only the caster, target is null and is still passed to Using below. Locks.Lock
            // and Locks.Unlock skip null names.
            string target = castsAtTarget ? Arguments[1] : null;
            string color = Arguments.Length > 2 ? Arguments[2] : null;

            return new List<Action>
            {
                new Using(new Sequence
                (
                    new DisableTargetInput(Arguments[0]),
                    new Conditional(castsAtTarget,

                        () =>
                        {
                            return new Sequence
                            (
                                new DisableTargetInput(target),
                                new StopMovement(target),
                                new Face(Arguments[0], target),
                                new AnimateWithEvent(Arguments[0], Character.Animations.Cast, new Sequence
                                (
                                    new Projectile(Arguments[0], target, color),
                                    new EnableTargetInput(target)
                                ))
                            );
                        },
           
                        () => new Animate(Arguments[0], Character.Animations.CastSelf, AnimationExitEvent.OnFinished)
                    ),
                    new EnableTargetInput(Arguments[0])
                ), Arguments[0], target)
            };
        }
    }
}
