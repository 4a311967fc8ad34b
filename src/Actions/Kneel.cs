/*
 * Makes a character kneel. Inside one Using, input is disabled, StandUp runs first so a seated or
 * lying character gets up, the obstacle is enabled, and the kneel animation plays until it
 * finishes. Input is re-enabled as a separate step after the Using block.
 */
using System;
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;



namespace Renlavex.Actions {

    [Serializable]
    public class Kneel : MultiAction {

        public override string Name => "Kneel";
        public override int ArgumentCount => 1;

        

        public Kneel(params string[] arguments) : base(arguments) {
            
        }

        protected override List<Action> GetActions() {
            List<Action> actions = new List<Action>();

            actions.Add(new Using(
                new Sequence(
                    new DisableTargetInput(this.Arguments[0]),

                    new StandUp(this.Arguments[0]),

                    new EnableObstacle(this.Arguments[0]),

                    new Animate(this.Arguments[0], Character.Animations.Kneel, CharacterAnimation.AnimationExitEvent.OnFinished)
                ), this.Arguments[0]
            ));

            // Input comes back outside the Using block, after the whole kneel sequence has
            // completed.
            actions.Add(new EnableTargetInput(this.Arguments[0]));

            return actions;
        }
    
    }
    
}
