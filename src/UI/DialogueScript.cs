using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Renlavex.UI
{
    /// <summary>
    /// The dialogue box: the lines said so far, with the speaker's portrait on the left and the hearer's on the right,
    /// each rendered through that character's focus camera.
    /// </summary>
    public class DialogueScript : MonoBehaviour
    {
        public Text text;
        public RawImage speaker, hearer;

        GameObject left, right;

        /// <summary>
        /// Adds a line under the ones already shown.
        /// </summary>
        public void AddLine(string line)
        {
            // Turns escape sequences such as \n in the line into real characters.
            line = Regex.Unescape(line);
            // The first line gets no leading newline.
            text.text = string.IsNullOrEmpty(text.text) ? line : text.text + "\n" + line;
        }

        public void Clear()
        {
            text.text = string.Empty;
        }

        public void Show(bool show)
        {
            gameObject.SetActive(show);
        }

        public void ShowSpeaker(bool show)
        {
            speaker.gameObject.SetActive(show);
            if (!show)
                left = Stop(left, right);
        }

        public void ShowHearer(bool show)
        {
            hearer.gameObject.SetActive(show);
            if (!show)
                right = Stop(right, left);
        }

        /// <summary>
        /// Shows the speaker's portrait.
        /// </summary>
        public void SetLeft(GameObject character)
        {
            // The same character keeps its camera; a different one stops the old camera unless the
            // other side shows it.
            if (left != character)
                Stop(left, right);
            left = character;
            Portrait(character, speaker, true);
        }

        /// <summary>
        /// Shows the hearer's portrait.
        /// </summary>
        public void SetRight(GameObject character)
        {
            if (right != character)
                Stop(right, left);
            right = character;
            Portrait(character, hearer, false);
        }

        void Portrait(GameObject character, RawImage image, bool onLeft)
        {
            var texture = image.texture as RenderTexture;
            // Made once per image, 256x256 with a 24-bit depth buffer, then reused.
            if (!texture)
                image.texture = texture = new RenderTexture(256, 256, 24);
            // With no entity or render camera the image keeps whatever it last showed.
            var camera = character.Entity()?.Render;
            if (camera)
                camera.Render(texture, onLeft);
        }

        /// <summary>
        /// Stops rendering a portrait unless the other side still shows that character.
        /// </summary>
        static GameObject Stop(GameObject character, GameObject other)
        {
            if (character && character != other)
            {
                var camera = character.Entity()?.Render;
                if (camera)
                    camera.Stop(LayerMask.NameToLayer("Default"));
            }
            // Always null, so callers can clear their side in one assignment.
            return null;
        }
    }
}
