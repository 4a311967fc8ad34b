/*
 * Moves a character in through a portal. The portal is looked up by name at build time, and its In
 * and Out transforms supply the names of the start and end points. The character is placed at the
 * Out point, the door opens, the character walks to In, and then the door closes while input is
 * restored. An optional third argument of "true" adds a fade-in during the walk.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Renlavex.Entities;



namespace Renlavex.Actions {

    public class Enter : MultiAction {

        public override string Name => "Enter";
        public override int ArgumentCount => 2;



        [Arguments(typeof(Character), typeof(Portal), typeof(Optional<string>))]
        public Enter(params string[] arguments) : base(arguments) {

        }

        protected override List<Action> GetActions() {
            string character = this.Arguments[0];
            string doorName = this.Arguments[1];
            // The portal is resolved when the script is built, not when it runs, so the named
            // object must already exist in the place and carry a Portal component.
            Portal door = Place.Find(this.Arguments[1]).GetComponent<Portal>();
            Transform doorIn = door.In;
            Transform doorOut = door.Out;

            var actions = new List<Action>();

            actions.Add(new Using(
                new Sequence(					        
                    new DisableTargetInput(character),                    
                    new EnableObstacle(character),
                    
                    new Positioning(character, doorOut.name),

                    new Open(doorName),

                    new Conditional(this.Arguments.Length > 2 && this.Arguments[2] == "true", () => {
                        return new Parallel(
                            new FadeIn(),

                            new WalkThrough(character, doorIn.name)
                        );
                    }, () => {
                        return new WalkThrough(character, doorIn.name);
                    }),
                    
                    new Parallel(
                        new Close(doorName),
                        new DisableObstacle(character),
                        new EnableTargetInput(character)
                    ),
                    
                    new EnableObstacle(character)
                ), character, doorName
            ));

            return actions;
        }

    }
    
}
