/*
 * Sets a character's eye color from a fixed list of names. The constructor validates only the
 * color argument. The character is resolved later, each time OnStart runs.
 */
using UnityEngine;
using Renlavex.Entities;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
    public class SetEyeColor : Renlavex.Actions.Action
    {
        public enum EyeColors
        {
            RED,
            WHITE,
            BLACK,
            GREEN,
            BLUE,
            BROWN
        }
        public override string Name { get => "SetEyeColor"; }
        public override int ArgumentCount { get => 1; }

        /// <summary>
        /// Color used when only the character argument is given.
        /// </summary>
        private string eyeColor = EyeColors.BLACK.ToString();
        private Character character;

        [Arguments(typeof(Character), typeof(Optional<string>))]
        public SetEyeColor(params string[] args)
            : base(args)
        {
            if (args.Length > 1)
            {
                // Enum.IsDefined compares strings case-sensitively, so the argument is upper-cased
                // first. For example, "green" passes as "GREEN".
                if (!System.Enum.IsDefined(typeof(EyeColors), args[1].ToUpper()))
                {
                    throw new ActionArgumentException(this, "Specified color does not exist", args[1]);
                }
                eyeColor = args[1].ToUpper();
            }
        }

        protected override void OnStart()
        {
            character = Place.Find(Arguments[0]).Character();
            Customization c = character.GetComponent<Customization>();
            // This parse matches because the constructor has already checked the same upper-cased
            // name.
            EyeColors color = (EyeColors)System.Enum.Parse(typeof(EyeColors), eyeColor);
            c.SetColor(color);
            Succeed();
        }
    }
}
