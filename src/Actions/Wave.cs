/*
 * Plays a wave for one character. Input is disabled, the wave animation runs to its
 * OnNoTransitionOrFullyFinished exit event, and input is re-enabled, all inside one Using that
 * lists the character.
 */
using System;
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;



namespace Renlavex.Actions {

    [Serializable]
    public class Wave : MultiAction {

        public override string Name => "Wave";
        public override int ArgumentCount => 1;
        


        [Arguments(typeof(Character))]
        public Wave(params string[] arguments) : base(arguments) {
            
        }

        protected override List<Action> GetActions() {
            List<Action> actions = new List<Action>();

            // Nothing besides the animation changes, so the character's position, expression and
            // held items stay as they were.
            actions.Add(new Using(
                new Sequence(
                    new DisableTargetInput(this.Arguments[0]),

                    new Animate(this.Arguments[0], Character.Animations.Wave, CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished),

                    new EnableTargetInput(this.Arguments[0])
                ), this.Arguments[0]
            ));

            return actions;
        }
    
    }
    
}
