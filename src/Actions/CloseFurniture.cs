/*
 * Sends a character to a piece of furniture and closes it. After input is disabled and the
 * character walks over, a Using block for both names first turns the character's nav-mesh obstacle
 * back on. It aligns only if the furniture has an animation. It then closes the furniture either
 * alongside the furniture's agentCloseAnimation or alone, depending on RequiresAgentToClose.
 */
using Renlavex.Controls;
using Renlavex.Entities;
using System;
using System.Collections.Generic;
using Face = Renlavex.Actions.Face;
using Character = Renlavex.Entities.Character;
using WalkTo = Renlavex.Actions.WalkTo;
using Align = Renlavex.Actions.Align;
using Animate = Renlavex.Actions.Animate;
using Close = Renlavex.Actions.Close;
using AnimationExitEvent = Renlavex.Controls.CharacterAnimation.AnimationExitEvent;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
    [Serializable]
    public class CloseFurniture : MultiAction
    {
        public override string Name
        {
            get
            {
                return "CloseFurniture";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 2;
            }
        }

        [Arguments(typeof(Character), typeof(Furniture))]
        public CloseFurniture(params string[] args) : base(args)
        {
        }

        protected override List<Action> GetActions()
        {
            string character = Arguments[0];
            string furnitureName = this.Arguments[1];
            // HasAnimation and RequiresAgentToClose are evaluated now, as Conditional arguments.
            // agentCloseAnimation is read only when the lambda builds the Parallel.
            Furniture furniture = Place.Find(Arguments[1]).Furniture();

            // When an agent is required, the close animation and Close run in Parallel, so the
            // character's motion and the furniture closing start together.
            return new List<Action>
            {
                new DisableTargetInput(character),
                new WalkTo(character, furnitureName),
                new Using(new Sequence
                (
                    new EnableObstacle(character),
                    new Conditional(furniture.HasAnimation, () => new Align(character, furnitureName)),
                    new Conditional
                    (
                        furniture.RequiresAgentToClose, 

                        () => new Parallel
                        (
                            new Animate(character, furniture.agentCloseAnimation, AnimationExitEvent.OnNoTransitionOrFullyFinished), 
                            new Close(furnitureName)
                        ),
                        
                        () => new Close(furnitureName)
                    )
                ), character, furnitureName),
                new EnableTargetInput(character)
            };
        }
    }
}
