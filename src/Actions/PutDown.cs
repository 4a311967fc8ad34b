/*
 * Has a character put an item down, optionally at a place named by a third argument. Input is
 * disabled and the character walks to the place if one is given. Inside Using, the character
 * stands up, aligns with the place if given, and plays the put-down animation, with the item
 * positioned with no target as the inner action.
 */
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;



namespace Renlavex.Actions {

    public class PutDown : MultiAction {
        
        public override string Name => "PutDown";
        public override int ArgumentCount => 2;



        [Arguments(typeof(Character), typeof(Item), typeof(Optional<Entity>))]
        public PutDown(params string[] arguments) : base(arguments) {
            
        }

        protected override List<Action> GetActions() {
            List<Action> actions = new List<Action>();

            actions.Add(new DisableTargetInput(this.Arguments[0]));

            // With ("Hero", "Cup", "Table") the walk and align use "Table"; with two arguments
            // neither step is added.
            actions.Add(new Conditional((this.Arguments.Length > 2), () => {
                return new WalkTo(this.Arguments[0], this.Arguments[2]);
            }));

            actions.Add(new Using(
                new Sequence(
                    new StandUp(this.Arguments[0]),

                    new Conditional((this.Arguments.Length > 2), () => {
                        return new Align(this.Arguments[0], this.Arguments[2]);
                    }),

                    new AnimateWithEvent(this.Arguments[0], Character.Animations.PutDown,
                        new Positioning(this.Arguments[1])
                    )
                ), this.Arguments[0], this.Arguments[1]
            ));

            // Input returns after the Using block has finished.
            actions.Add(new EnableTargetInput(this.Arguments[0]));

            return actions;
        }
    
    }
    
}
