/*
 * Has one character hand an item to a target character. Both characters lose input, the giver
 * walks to the target, and a local sequence turns them toward each other, aligns them, and plays
 * the give and take animations at the same time. Afterwards the item is moved to the target's
 * "left" slot, both gazes are reset, and input comes back target first, then giver.
 */
using System;
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;



namespace Renlavex.Actions {

    [Serializable]
    public class Give : MultiAction {

        public override string Name => "Give";
        public override int ArgumentCount => 3;

        
        
        public Give(params string[] arguments) : base(arguments) {
            // The constructor rejects the action when the first two argument strings are
            // identical, before any steps are built.
            if (arguments[0].Equals(arguments[1])) {
                throw new ActionArgumentException(this, "Target must not be the same entity");
            }
        }

        protected override List<Action> GetActions() {
            string character = this.Arguments[0];
            string item = this.Arguments[1];
            string target = this.Arguments[2];

            var actions = new List<Action>();
            
            // Both sides are frozen because both take part in the animations that follow.
            actions.Add(new DisableTargetInput(character));
            actions.Add(new DisableTargetInput(target));

            actions.Add(new WalkTo(character, target));

            // Do the interaction        
            actions.Add(new UsingLocal(new Sequence(
                new Parallel(
                    new LookAt(target, character),
                    
                    new LookAt(character, target),
                    
                    new Face(target, character)
                ),
                new Face(character, target), 
                
                new Align(character, target),
                new Positioning(item, character, "left"),
                new Parallel(
                    new Animate(character, Character.Animations.Give, CharacterAnimation.AnimationExitEvent.OnFinished),
                    new Animate(target, Character.Animations.Take, CharacterAnimation.AnimationExitEvent.OnFinished)
                ),
                new Parallel(
                    new Positioning(item, target, "left"),
                    new LookAt(target),
                    new LookAt(character)
                )
            ), target, character));

            actions.Add(new EnableTargetInput(target));
            actions.Add(new EnableTargetInput(character));

            return actions;
        }
    
    }
    
}
