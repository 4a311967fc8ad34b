/*
 * Tints a character's skin from a numeric tone on a 0 to 10 scale. The constructor parses the
 * optional tone, and OnStart records the tone on the character's profile. Set then clamps the
 * tone, maps it through a three-segment gradient in Lerp, and writes the result to every
 * "Body_Skin" material on the skin and naked meshes.
 */
using System.Collections.Generic;
using UnityEngine;
using Renlavex.Entities;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
    public class SetSkinColor : Renlavex.Actions.Action
    {
        private string name;
        private Character character;
        private int skin;

        public override string Name
        {
            get => "SetSkinColor";
        }

        public override int ArgumentCount
        {
            get => 1;
        }

        /// <summary>
        /// Gradient stops from lightest to darkest. Lerp blends between neighbouring stops.
        /// </summary>
        public static List<Color> colors = new List<Color> {
            new Color(255f/255f, 240f/255f, 236f/255f),
            new Color(255f/255f, 255f/255f, 222f/255f),
            new Color(255f/255f, 180f/255f, 122f/255f),
            new Color(80f/255f, 80f/255f, 80f/255f)
        };

        [Arguments(typeof(Character), typeof(Optional<string>))]
        public SetSkinColor(params string[] arguments)
            : base(arguments)
        {
            name = arguments[0];
            if (arguments.Length > 1)
            {
                // Non-numeric input falls back to 0, the lightest stop. With no second argument,
                // skin keeps the int default of 0.
                if (!int.TryParse(arguments[1], out skin))
                {
                    skin = 0;
                }
            }
        }
        private void Set(Character character)
        {
            // Clamps to the range 0 to 10, so 14 becomes 10 and -3 becomes 0.
            skin = System.Math.Min(System.Math.Max(skin, 0), 10);
            Color color = Lerp();
            // Looks up the child whose name matches the pattern "Skin*". Only materials whose
            // names contain "Body_Skin" are recoloured, and other materials on the same renderer
            // keep their color.
            foreach (Material m in character.gameObject.FindRecursive("Skin*").GetComponent<Renderer>().materials)
            {
                if (m.name.Contains("Body_Skin"))
                {
                    m.color = color;
                }
            }
            foreach (Material m in character.gameObject.FindRecursive("Naked*").GetComponent<Renderer>().materials)
            {
                if (m.name.Contains("Body_Skin"))
                {
                    m.color = color;
                }
            }
        }
        protected override void OnStart()
        {
            character = Place.Find(Arguments[0]).Character();
            // The profile stores the second argument exactly as given rather than the clamped
            // value. When that argument is absent, it stores the parsed number as text.
            character.profile.skinColor = Arguments.Length > 1 ? Arguments[1] : skin.ToString();
            Set(character);
            Succeed();
        }

        /// <summary>
        /// The breakpoints 2.6 and 6.3 split 0 to 10 into three segments. For example, skin 4 falls
        /// in the middle segment with t = (4 − 2.6) / 3.7 ≈ 0.38, and skin 10 gives t = 1, which is
        /// exactly colors[3].
        /// </summary>
        private Color Lerp()
        {
            float black = 2.6f, white = 6.3f;
            if (skin < black)
            {
                return Color.Lerp(colors[0], colors[1], skin / black);
            }
            else if (skin < white)
            {
                return Color.Lerp(colors[1], colors[2], (skin - black) / (white - black));
            }
            else
            {
                return Color.Lerp(colors[2], colors[3], (skin - white) / (10 - white));
            }
        }
    }
}
