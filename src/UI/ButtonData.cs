using UnityEngine;
using UnityEngine.UI;

namespace Renlavex.UI
{
    /// <summary>
    /// A button of the list or of the radial menu: made from its prefab under the parent and named after its entity
    /// (list) or action (radial menu). Hovering shows its description, clicks call back whoever made it.
    /// </summary>
    public class ButtonData
    {
        public string name { get; private set; }
        public GameObject gameObject { get; private set; }
        public Texture icon { get; private set; }
        public RenderTexture render { get; private set; }

        readonly System.Action<ButtonData> onLeftClick, onRightClick;
        readonly string description, title;
        readonly Text descriptionText, titleText;
        readonly RawImage detailImage;

        /// <summary>
        /// A list entry: its icon is a snapshot of the entity, its title the entity's short name.
        /// </summary>
        public ButtonData(GameObject prefab, Transform parent, System.Action<ButtonData> onLeftClick, System.Action<ButtonData> onRightClick,
            string name, string description, Text descriptionText, Text titleText, RawImage detailImage)
            : this(onLeftClick, onRightClick, name, description, descriptionText, titleText, name.Substring(name.LastIndexOf('.') + 1))
        {
            // The title passed on above keeps only what follows the last '.': "Hall.Lamp" gives
            // "Lamp", and a name without '.' stays whole.
            this.detailImage = detailImage;
            // 256x256 with a 24-bit depth buffer; ShowDescription copies it into the detail image
            // on hover.
            render = new RenderTexture(256, 256, 24) { name = name };
            // Make runs after every field is set, because it hands this object to
            // RadialMenuButton.Set.
            Make(prefab, parent);
        }

        /// <summary>
        /// A radial-menu button: its icon is the texture resource named by the icon, its title the description (or its name).
        /// </summary>
        public ButtonData(GameObject prefab, Transform parent, System.Action<ButtonData> onLeftClick, System.Action<ButtonData> onRightClick,
            string name, string description, Text descriptionText, Text titleText, string icon)
            : this(onLeftClick, onRightClick, name, description, descriptionText, titleText, string.IsNullOrEmpty(description) ? name : description)
        {
            // With no icon name the icon stays null; Resources.Load also gives null when no
            // texture has that name.
            if (!string.IsNullOrEmpty(icon))
                this.icon = Resources.Load<Texture>(icon);
            Make(prefab, parent);
        }

        ButtonData(System.Action<ButtonData> onLeftClick, System.Action<ButtonData> onRightClick,
            string name, string description, Text descriptionText, Text titleText, string title)
        {
            this.onLeftClick = onLeftClick;
            this.onRightClick = onRightClick;
            this.name = name;
            // A null description becomes empty, so ShowDescription never writes null into the
            // text.
            this.description = description ?? string.Empty;
            this.descriptionText = descriptionText;
            this.titleText = titleText;
            this.title = title;
        }

        void Make(GameObject prefab, Transform parent)
        {
            // false keeps the prefab's local position, rotation and scale relative to the parent.
            gameObject = Object.Instantiate(prefab, parent, false);
            gameObject.name = name;
            // Only prefabs with a RadialMenuButton are linked back to this data.
            var button = gameObject.GetComponent<RadialMenuButton>();
            if (button)
                button.Set(this);
        }

        /// <summary>
        /// Shows (or clears) the description and title texts, and for a list entry its picture in the detail image.
        /// </summary>
        public void ShowDescription(bool show)
        {
            // Each target is optional and skipped when missing, so radial buttons, which have no
            // detail image, only touch the texts.
            if (descriptionText)
                descriptionText.text = show ? description : string.Empty;
            if (titleText)
                titleText.text = show ? title : string.Empty;
            if (detailImage)
            {
                detailImage.enabled = show;
                // Copies only into a RenderTexture already on the image; any other texture is left
                // as is.
                if (show && detailImage.texture is RenderTexture detail)
                    Graphics.Blit(render, detail);
            }
        }

        public void LeftClick()
        {
            // A null callback makes the click do nothing.
            onLeftClick?.Invoke(this);
        }

        public void RightClick()
        {
            onRightClick?.Invoke(this);
        }
    }
}
