/*
 * Builds a one-step script in which a character draws an item. Input to the character is switched
 * off, the draw animation runs, and the character's input is switched back on. The "DRAW" sound
 * and the move of the item to the character's "right" slot are passed together as the inner action
 * of AnimateWithEvent.
 */
using Renlavex.Entities;



namespace Renlavex.Actions {

    public class Draw : MultiAction {

        public override string Name => "Draw";
        public override int ArgumentCount => 2;



        [Arguments(typeof(Character), typeof(Item))]
        public Draw(params string[] arguments) : base(arguments) {
            
        }

        protected override System.Collections.Generic.List<Action> GetActions() {
            string character = this.Arguments[0];
            string item = this.Arguments[1];

            var actions = new System.Collections.Generic.List<Action>();

            // The whole sequence is wrapped in Using with only the character's name, so the item
            // is not listed there.
            actions.Add(new Using(
                new Sequence(
                    new DisableTargetInput(character),
                    new AnimateWithEvent(character, Character.Animations.Draw,
                        new Parallel(
                            new PlaySound("DRAW", character), 
                            new Positioning(item, character, "right")
                        )
                    ),
                    
                    new EnableTargetInput(character)
                ), character
            ));

            return actions;
        }
    
    }
    
}
