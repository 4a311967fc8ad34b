/*
 * Turns a character toward a position. The character's input is disabled, FacePosition turns it
 * toward the second argument, and input is re-enabled. All three steps sit in one Using that lists
 * the character.
 */
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;



namespace Renlavex.Actions {

    public class Face : MultiAction {

        public override string Name => "Face";
        public override int ArgumentCount => 2;



        [Arguments(typeof(Character), typeof(IPosition))]
        public Face(params string[] arguments) : base(arguments) {
            
        }

        protected override List<Action> GetActions() {
            List<Action> actions = new List<Action>();

            // Only the character is handed to Using; the second argument is used solely as the
            // FacePosition target.
            actions.Add(new Using(
                new Sequence(
                    new DisableTargetInput(this.Arguments[0]),

                    new FacePosition(this.Arguments[0], this.Arguments[1]),

                    new EnableTargetInput(this.Arguments[0])
                ), this.Arguments[0]
            ));

            return actions;
        }
    
    }
    
}
