/*
 * Has a character walk to a seat and sit on it. Input is disabled and the character walks to the
 * seat. Inside Using, CheckSeat runs, then the character is aligned to the seat and the sit
 * animation plays to its OnNoTransitionOrFullyFinished exit event. Input is restored as a separate
 * final step.
 */
using System;
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;



namespace Renlavex.Actions {

    [Serializable]
    public class Sit : MultiAction {

        public override string Name => "Sit";
        public override int ArgumentCount => 2;


        
        public Sit(params string[] arguments) : base(arguments) {
            
        }

        protected override List<Action> GetActions() {
            string character = this.Arguments[0];
            string seat = this.Arguments[1];

            var actions = new List<Action>();
            
            actions.Add(new DisableTargetInput(character));

            actions.Add(new WalkTo(character, seat));

            // Sit
            actions.Add(new Using(
                new Sequence(
                    new CheckSeat(character, seat),

                    new Align(character, seat),

                    new Animate(character, Character.Animations.Sit, CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished)
                ), character
            ));

            actions.Add(new EnableTargetInput(character));

            return actions;
        }

    }

}
