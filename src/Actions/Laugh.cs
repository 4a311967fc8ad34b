/*
 * Plays a laugh for one character. Input is disabled, the expression is set to "happy" with a
 * second argument of "false", the laugh animation runs to its OnNoTransitionOrFullyFinished exit
 * event, and the expression is then set again with no value. All steps run in order inside one
 * Using that lists the character.
 */
using System;
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;



namespace Renlavex.Actions {

    [Serializable]
    public class Laugh : MultiAction {

        public override string Name => "Laugh";
        public override int ArgumentCount => 1;
        


        [Arguments(typeof(Character))]
        public Laugh(params string[] arguments) : base(arguments) {
            
        }

        protected override List<Action> GetActions() {
            List<Action> actions = new List<Action>();

            actions.Add(new Using(
                new Sequence(
                    new DisableTargetInput(this.Arguments[0]),

                    new SetExpression(this.Arguments[0], "happy", "false"),

                    new Animate(this.Arguments[0], Character.Animations.Laugh, CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished),

                    new SetExpression(this.Arguments[0]),

                    new EnableTargetInput(this.Arguments[0])
                ), this.Arguments[0]
            ));

            return actions;
        }
    
    }
    
}
