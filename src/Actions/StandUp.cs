/*
 * Gets a character to its feet when it is not already standing. GetActions resolves the character,
 * keeps it in a field, and builds the steps. Input is disabled, the Getup animation runs inside
 * Using only when Standing is false, and input is re-enabled. OnSucceed then sets Standing to true
 * on the stored character.
 */
using System;
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;



namespace Renlavex.Actions {

    [Serializable]
    public class StandUp : MultiAction {

        /// <summary>
        /// Set in GetActions and read in OnSucceed, so OnSucceed relies on GetActions having run
        /// first.
        /// </summary>
        private Character character;

        public override string Name => "StandUp";
        public override int ArgumentCount => 1;

        

        [Arguments(typeof(Character))]
        public StandUp(params string[] arguments) : base(arguments) {

        }

        protected override List<Action> GetActions() {
            character = Place.Find(this.Arguments[0]).Character();

            var actions = new List<Action>();
            
            actions.Add(new DisableTargetInput(character.name));

            // Standing is read once while the script is built, so an already standing character
            // gets only the input toggles.
            actions.Add(new Conditional(!character.Standing, () => {
                return new Using(
                    new Sequence(
                        new Animate(character.name, Character.Animations.Getup, CharacterAnimation.AnimationExitEvent.OnFinished)
                    ), character.name
                );
            }));

            actions.Add(new EnableTargetInput(character.name));

            return actions;
        }

        protected override void OnSucceed() {
            this.character.Standing = true;
        }

    }

}
