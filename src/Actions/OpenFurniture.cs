/*
 * Has a character walk to a named piece of furniture and open it. The furniture is resolved when
 * the script is built, and its HasAnimation and RequiresAgentToOpen flags choose the steps. When
 * HasAnimation is set, the character is aligned to the furniture. When RequiresAgentToOpen is set,
 * the character plays the furniture's own agentOpenAnimation while Open runs; otherwise Open runs
 * alone.
 */
using System;
using System.Collections.Generic;

using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;



namespace Renlavex.Actions {

    [Serializable]
    public class OpenFurniture : MultiAction {

        public override string Name => "OpenFurniture";
        public override int ArgumentCount => 2;



        [Arguments(typeof(Character), typeof(Furniture))]
        public OpenFurniture(params string[] arguments) : base(arguments) {

        }

        protected override List<Action> GetActions() {
            string character = this.Arguments[0];
            string furnitureName = this.Arguments[1];
            
            // The lookup happens in GetActions, so the furniture must be findable when the script
            // is built. Its flags are read once there and passed to Conditional as fixed values.
            Furniture furniture = Place.Find(furnitureName).Furniture();

            var actions = new List<Action>();
            actions.Add(new DisableTargetInput(character));
            // The walk happens outside Using, and only the open steps that follow list the
            // character and the furniture.
            actions.Add(new WalkTo(character, furnitureName));
            actions.Add(new Using(
                new Sequence(
                    new EnableObstacle(character),
                    new Conditional(furniture.HasAnimation, () => {
                        return new Align(character, furnitureName);
                    }),
                    new Conditional(furniture.RequiresAgentToOpen, () => {
                        return new Parallel(
                            new Animate(character, furniture.agentOpenAnimation, CharacterAnimation.AnimationExitEvent.OnNoTransitionOrFullyFinished),

                            new Open(furnitureName)
                        );
                    }, () => {
                        return new Open(furnitureName);
                    })
                ), character, furnitureName
            ));
            actions.Add(new EnableTargetInput(character));
            return actions;
        }

    }

}
