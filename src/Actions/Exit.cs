/*
 * Sends a character out through a portal. A normal door is walked to and opened with OpenFurniture
 * first, while a portal marked isPath skips both steps. The character then walks to the portal's
 * Out transform, with a fade-out when the third argument is "true", and the door is closed. Input
 * is disabled before everything and enabled at the end, outside the Using block.
 */
using System.Collections.Generic;

using UnityEngine;

using Renlavex.Entities;



namespace Renlavex.Actions {

    public class Exit : MultiAction {

        public override string Name => "Exit";
        public override int ArgumentCount => 2;



        [Arguments(typeof(Character), typeof(Portal), typeof(Optional<string>))]
        public Exit(params string[] arguments) : base(arguments) {

        }

        protected override List<Action> GetActions() {
            Portal door = Place.Find(this.Arguments[1]).GetComponent<Portal>();
            string character = this.Arguments[0];
            // The door name is read from the Portal component's object rather than taken from the
            // argument string.
            string doorName = door.name;
            Transform doorOut = door.Out;
            bool isPath = door.isPath;

            var actions = new List<Action>();

            actions.Add(new DisableTargetInput(character));

            // With isPath false the walk is added; for a path the Conditional gets no alternative
            // and walking to the door is left out.
            actions.Add(new Conditional(!isPath, () => {
                return new WalkTo(character, doorName);
            }));

            actions.Add(new Using(
                new Sequence(
                    new Conditional(!isPath, () => {
                        return new OpenFurniture(character, doorName);
                    }),
                    
                    new Conditional(this.Arguments.Length < 2 || (this.Arguments.Length > 2 && this.Arguments[2] == "true"), () => {
                        return new SucceedOn(
                            new FadeOut(), 
                            new WalkThrough(character, doorOut.name)
                        );
                    }, () => {
                        return new WalkThrough(character, doorOut.name);
                    }),
                    
                    new Close(doorName)
                ), character, doorName
            ));
            
            actions.Add(new EnableTargetInput(character));

            return actions;
        }
    
    }
    
}
