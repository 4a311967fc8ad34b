/*
 * Builds the drink script for one character. Input is disabled, the drink animation plays until
 * its OnNoTransitionOrFullyFinished exit event, and input is re-enabled, all inside one Using that
 * lists the character.
 */
using System;
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;



namespace Renlavex.Actions {

    [Serializable]
    public class Drink : MultiAction {

        public override string Name => "Drink";
        public override int ArgumentCount => 1;



        public Drink(params string[] arguments) : base(arguments) {
            
        }

        protected override List<Action> GetActions() {
            string character = this.Arguments[0];

            var actions = new List<Action>();

            // Nothing is moved or played besides the animation; the single argument is both the
            // actor and the only entity handed to Using.
            actions.Add(new Using(
                new Sequence(
                    new DisableTargetInput(character),

                    new Animate(character, Character.Animations.Drink, CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished),

                    new EnableTargetInput(character)
                ), character
            ));

            return actions;
        }
    
    }
    
}
