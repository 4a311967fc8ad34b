/*
 * Puts an item into a character's pocket. The pocket animation plays until it finishes, then the
 * "POCKET" sound plays, and then the item is positioned with no target. Input is not toggled here,
 * unlike most other character actions.
 */
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;



namespace Renlavex.Actions {

    public class Pocket : MultiAction {

        public override string Name => "Pocket";
        public override int ArgumentCount => 2;



        [Arguments(typeof(Character), typeof(Item))]
        public Pocket(params string[] args) : base(args) {

        }

        protected override List<Action> GetActions() {
            List<Action> actions = new List<Action>();

            actions.Add(new Using(
                new Sequence(
                    new Animate(this.Arguments[0], Character.Animations.Pocket, CharacterAnimation.AnimationExitEvent.OnFinished),
                
                    new PlaySound("POCKET", this.Arguments[0]),
                
                    new Positioning(this.Arguments[1])
                ), this.Arguments[0], this.Arguments[1]
            ));

            return actions;
        }
    
    }
    
}
