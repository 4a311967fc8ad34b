/*
 * Gets a character back up. One Getup animation, running until it finishes, is wrapped in Using
 * with the character. No input toggling or Standing flag update happens here.
 */
using System;
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;



namespace Renlavex.Actions {

    [Serializable]
    public class Revive : MultiAction {
        
        public override string Name => "Revive";
        public override int ArgumentCount => 1;



        public Revive(params string[] arguments) : base(arguments) {
            
        }

        protected override List<Action> GetActions() {
            List<Action> actions = new List<Action>();

            actions.Add(new Using(
                new Animate(this.Arguments[0], Character.Animations.Getup, CharacterAnimation.AnimationExitEvent.OnFinished), this.Arguments[0]
            ));

            return actions;
        }

    }
    
}
