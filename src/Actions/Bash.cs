/*
 * Makes a character walk to a piece of furniture and strike it. Input is disabled and the
 * character walks over. Then, under UsingLocal for both names, it aligns with and faces the
 * furniture and plays the Attack animation, after which input is restored.
 */
using Renlavex.Controls;
using Renlavex.Entities;
using System;
using System.Collections.Generic;
using Character = Renlavex.Entities.Character;
using WalkTo = Renlavex.Actions.WalkTo;
using Align = Renlavex.Actions.Align;
using Face = Renlavex.Actions.Face;
using Animate = Renlavex.Actions.Animate;
using AnimationExitEvent = Renlavex.Controls.CharacterAnimation.AnimationExitEvent;

namespace Renlavex.Actions
{
    public class Bash : MultiAction
    {
        public override string Name
        {
            get
            {
                return "Bash";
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
        public Bash(params string[] arguments) : base(arguments)
        {
        }

        protected override List<Action> GetActions()
        {
            string character = Arguments[0];
            string furnitureName = this.Arguments[1];

            // Unlike Attack, nothing is attached to the swing: no sound, effect or animation event
            // fires, and no step here changes the furniture itself.
            return new List<Action>
            {
                new DisableTargetInput(character),
                new WalkTo(character, furnitureName),
                new UsingLocal(new Sequence
                (
                    new Align(character, furnitureName),
                    new Face(character, furnitureName),
                    new Animate(character, Character.Animations.Attack, AnimationExitEvent.OnNoTransitionOrFullyFinished)
                ), character, furnitureName),
                new EnableTargetInput(character)
            };
        }
    }
}
