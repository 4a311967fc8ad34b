/*
 * Has a character put an item on an optional target position. The target is null when only two
 * arguments are given. Input is disabled, the character walks to the target, and, only when a
 * target exists, aligns with it and looks at it. The give animation then plays until it finishes,
 * the item moves to the target's "left" slot, and the character's gaze is reset.
 */
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;



namespace Renlavex.Actions {

    public class Put : MultiAction {

        public override string Name => "Put";
        public override int ArgumentCount => 2;



        [Arguments(typeof(Character), typeof(Item), typeof(Optional<IPosition>))]
		public Put(params string[] arguments) : base(arguments) {

		}

        protected override List<Action> GetActions() {
            List<Action> actions = new List<Action>();

            string character = this.Arguments[0];
            string item = this.Arguments[1];
            // With ("Hero", "Cup") the target stays null; with ("Hero", "Cup", "Shelf") it is
            // "Shelf".
            string target = null;

            if (this.Arguments.Length > 2) {
                target = this.Arguments[2];
            }

            actions.Add(new DisableTargetInput(character));

            // The walk is added unconditionally and receives the target as is, including null.
            actions.Add(new WalkTo(character, target));

            actions.Add(new Using(
                new Sequence(
                    new Conditional(target != null, () => {
                        return new Sequence(
                            new Align(character, target),
                            new LookAt(character, target)
                        );
                    }),

                    new Animate(character, Character.Animations.Give, CharacterAnimation.AnimationExitEvent.OnFinished),
                    
                    new Positioning(item, target, "left"),

                    new LookAt(character)
                ), character, item, target
            ));		

            actions.Add(new EnableTargetInput(character));

            return actions;
        }

    }
    
}
