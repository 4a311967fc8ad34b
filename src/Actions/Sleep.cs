/*
 * Has a character walk to a seat and lie down on it. The flow matches sitting: input off, walk,
 * CheckSeat, Align, then the Lying animation running until it finishes, and input back on. The
 * seat itself is not listed in Using.
 */
using System;
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;



namespace Renlavex.Actions {

    [Serializable]
    public class Sleep : MultiAction {

        public override string Name => "Sleep";
        public override int ArgumentCount => 2;


        
        public Sleep(params string[] arguments) : base(arguments) {
            
        }

        protected override List<Action> GetActions() {
            string character = this.Arguments[0];
            string seat = this.Arguments[1];

            var actions = new List<Action>();
            
            actions.Add(new DisableTargetInput(character));

            actions.Add(new WalkTo(character, seat));

            actions.Add(new Using(
                new Sequence(
                    new CheckSeat(character, seat),

                    new Align(character, seat),

                    new Animate(character, Character.Animations.Lying, CharacterAnimation.AnimationExitEvent.OnFinished)
                ), character
            ));

            // Input returns only after the lying animation has finished.
            actions.Add(new EnableTargetInput(character));

            return actions;
        }

    }

}
