/*
 * Tints the listed eye renderers with one of six fixed colours, chosen by the enum value's
 * position in the static colours list.
 */
using System.Collections.Generic;
using Renlavex.Actions;
using UnityEngine;

namespace Renlavex.Entities
{
    /// <summary>
    /// Colours a character's eyes.
    /// </summary>
    public class EyeColor : MonoBehaviour
    {
        [SerializeField]
        private List<Renderer> eyes = new List<Renderer>();

        // in the order of SetEyeColor.EyeColors
        internal static List<Color> colors = new List<Color> {
            new Color(180f/255f, 30f/255f, 30f/255f), //RED
            new Color(235f/255f, 235f/255f, 235f/255f), //WHITE
            new Color(20f/255f, 20f/255f, 20f/255f), //BLACK
            new Color(60f/255f, 140f/255f, 60f/255f), //GREEN
            new Color(60f/255f, 110f/255f, 200f/255f), //BLUE
            new Color(110f/255f, 70f/255f, 30f/255f) //BROWN
        };

        public void Set(SetEyeColor.EyeColors color)
        {
            foreach (var eye in eyes)
            {
                // Each eye gets a new material copied from its first one, so the tint is set on
                // that copy.
                var material = new Material(eye.materials[0]);

                // The enum's integer value is the list index: a value of 1 picks the second
                // colour, and any value of 6 or more throws.
                material.color = colors[(int)color];

                eye.material = material;
            }
        }
    }
}
