/*
 * Places a character at a named position, or passes null when no second argument is given. Inside
 * one Using, input is disabled and the obstacle enabled, Positioning runs, input is re-enabled,
 * and the obstacle is disabled and then enabled again.
 */
using System;
using System.Collections.Generic;

using Renlavex.Entities;



namespace Renlavex.Actions {

    [Serializable]
    public class SetPosition : MultiAction {

        public override string Name => "SetPosition";
        public override int ArgumentCount => 1;



        public SetPosition(params string[] arguments) : base(arguments) {
            
        }

        protected override List<Action> GetActions() {
            string character = this.Arguments[0];
            // With ("Hero") the position stays null; with ("Hero", "Spawn") it is "Spawn".
            string position = null;

            if (this.Arguments.Length > 1) {
                position = this.Arguments[1];
            }

            var actions = new List<Action>();
            
            actions.Add(new Using(
                new Sequence(
                    new DisableTargetInput(character),
                    
                    new EnableObstacle(character),
                
                    new Positioning(character, position),

                    new EnableTargetInput(character),

                    new DisableObstacle(character),

                    new EnableObstacle(character)
                ), character
            ));

            return actions;
        }

    }

}
