/*
 * Has a character take an item, either from an owner named by a third argument or from wherever
 * the item is. Input is disabled and the character walks to the owner if given, otherwise to the
 * item. It then looks at and faces the owner or the item, aligning with an owner only when the
 * owner is not a character. Next the take animation plays, the item moves to the character's
 * "left" slot, and the gaze resets.
 */
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;



namespace Renlavex.Actions {

    public class Take : MultiAction {

        public override string Name => "Take";
        public override int ArgumentCount => 2;



        [Arguments(typeof(Character), typeof(Item), typeof(Optional<IPosition>))]
        public Take(params string[] arguments) : base(arguments) {
            
        }

        protected override List<Action> GetActions() {
            Character ownerCharacter = null;
            string character = this.Arguments[0];
            string item = this.Arguments[1];
            // The owner is null with two arguments, so ("Hero", "Key") targets the item and
            // ("Hero", "Key", "Table") targets "Table".
            string owner = this.Arguments.Length > 2? this.Arguments[2] : null;
            
            if (owner != null) {
                // ownerCharacter stays null when there is no owner or when the lookup yields no
                // Character.
                ownerCharacter = Place.Find(owner).Character();
            }

            var actions = new List<Action>();

            actions.Add(new DisableTargetInput(character));

            actions.Add(new WalkTo(character, owner != null? this.Arguments[2] : this.Arguments[1]));

            // Do the interaction
            actions.Add(new UsingLocal(new Sequence( 
                new Conditional(owner != null, () => {
                    return new Sequence(
                        new LookAt(character, owner),
                        new Face(character, owner),
                        new Conditional(ownerCharacter == null, () => {
                            return new Align(character, owner);
                        })
                    );
                }, () => {
                    // Without an owner, the character always looks at, faces and aligns with the
                    // item itself.
                    return new Sequence(
                        new LookAt(character, item),
                        new Face(character, item), 
                        new Align(character, item)
                    );
                }),
                            
                new Animate(character, Character.Animations.Take, CharacterAnimation.AnimationExitEvent.OnFinished),
                new Positioning(item, character, "left"),
                
                new LookAt(character) 
            ), character, item, owner));

            actions.Add(new EnableTargetInput(character));

            return actions;
        }

    }
    
}
