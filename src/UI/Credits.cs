using UnityEngine;
using UnityEngine.UI;

namespace Renlavex.UI
{
    /// <summary>
    /// The credits screen: a text that SetCredits fills, shown and hidden by ShowCredits/HideCredits.
    /// </summary>
    public class Credits : MonoBehaviour
    {
        [SerializeField] private Text content;

        /// <summary>
        /// content comes from the Inspector; SetContent writes to it without a check.
        /// </summary>
        public void SetContent(string text)
        {
            content.text = text;
        }
    }
}
