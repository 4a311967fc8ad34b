/*
 * Sets a character's hair color by name and passes both an RGB value and the enum to
 * Customization. The constructor validates the name and OnStart resolves the character. The static
 * colors list supplies the RGB value for each enum member by index.
 */
using System.Collections.Generic;
using UnityEngine;
using Renlavex.Entities;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
    public class SetHairColor : Renlavex.Actions.Action
    {
        public enum HairColors
        {
            RED,
            BLONDE,
            BLACK,
            BROWN,
            GRAY
        }

        /// <summary>
        /// Indexed by the HairColors ordinal, so entries must stay in the same order as the enum.
        /// For example, BROWN is 3 and maps to (95, 50, 0)/255.
        /// </summary>
        internal static List<Color> colors = new List<Color> {
            new Color(200f/255f, 60f/255f, 60f/255f), //RED
            new Color(255f/255f, 190f/255f, 60f/255f), //Blonde
            Color.black,
            new Color(95f/255f, 50f/255f, 0f/255f), //Brown
            Color.gray
        };

        public override string Name { get => "SetHairColor"; }
        public override int ArgumentCount { get => 1; }

        /// <summary>
        /// Color used when only the character argument is given.
        /// </summary>
        private string hairColor = HairColors.BLACK.ToString();
        private Character character;

        [Arguments(typeof(Character), typeof(Optional<string>))]
        public SetHairColor(params string[] args)
            : base(args)
        {
            if (args.Length > 1)
            {
                // Upper-cased before the case-sensitive IsDefined check, so "blonde" is accepted
                // as "BLONDE".
                if (!System.Enum.IsDefined(typeof(HairColors), args[1].ToUpper()))
                {
                    throw new ActionArgumentException(this, "Specified color does not exist", args[1]);
                }
                hairColor = args[1].ToUpper();
            }
        }

        protected override void OnStart()
        {
            character = Place.Find(Arguments[0]).Character();
            Customization c = character.GetComponent<Customization>();
            HairColors color = (HairColors)System.Enum.Parse(typeof(HairColors), hairColor);
            c.SetColor(GetColor(color), color);
            Succeed();
        }

        /// <summary>
        /// Casts the enum to its int value and uses it as the list index. An index beyond the list
        /// makes the List indexer throw.
        /// </summary>
        internal static Color GetColor(HairColors hairColor) => colors[(int)hairColor];
    }
}
