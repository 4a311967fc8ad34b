/*
 * Manages a list panel with one button per named object, plus a detail view for a focused object.
 * Add creates a ButtonData under the container unless the name is already listed, and UpdateIcons
 * redraws every button's icon from the named object's item image or entity render. Selecting a
 * button sends the object's default action to ActionManager as an input line, and right-clicking
 * opens it through its Interactable. Show and Hide each replace both render textures with fresh
 * ones of the same size and stop the previous focus's render camera.
 */
using Renlavex.Entities;
using Renlavex.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using static Renlavex.Entities.Interactable;

namespace Renlavex.UI
{
    public class ListScript : MonoBehaviour
    {
        /// <summary>
        /// Records which names are listed; Add checks it for duplicates, and Remove and Clear keep
        /// it in step with the created objects.
        /// </summary>
        private List<ButtonData> data = new List<ButtonData>();

		/// <summary>
		/// Button prefab for creating new buttons for detecting use of item
		/// </summary>
		GameObject buttonPrefab;

        public GameObject container;
        public Text descriptionText, nameText;

        public RenderTexture renderTexture, detailTexture;
        public RawImage detailImage,focusImage;
        GameObject focus;
        int defaultLayer;

        public Text itemTitle, itemDescription;

        /// <summary>
        /// Loads the button prefab if needed.
        /// </summary>
        private bool Initialized
        {
            get
            {
                // Checks if buttonPrefab is set
                if (buttonPrefab == null)
                {
                    buttonPrefab = PrefabManager.Get("ListButton");
                }

                return true;
            }
        }

        /// <summary>
        /// Find the specified target name
        /// </summary>
        /// <param name="name">Name of target</param>
        /// <returns>Match if it exists</returns>
        public Transform Find(string name)
        {
            // Transform.Find without a path searches only the container's direct children.
            return container.transform.Find(name);
        }

        /// <summary>
        /// Add target name to list menu under button clicked on.
        /// </summary>
        /// <param name="name">Name of target</param>
        /// <param name="description">Description of target</param>
        /// <returns>Created button, or null if the name is already listed</returns>
        public GameObject Add(string name, string description = "")

        {
            if (Initialized)
            {
                // A name already listed returns null and leaves the list unchanged.
                if (!data.Any(z => z.name.Equals(name)))
				{
					// Turns escape sequences such as \n in the text into real characters.
					description = Regex.Unescape(description);

					ButtonData button = new ButtonData(buttonPrefab, container.transform, OnSelected, OnRightClick, name, description, itemDescription, itemTitle, detailImage);
                    data.Add(button);
                    // All icons are redrawn, not only the new one.
                    UpdateIcons();
                    return button.gameObject;
				}
            }
            return null;
        }

        /// <summary>
        /// Resolves the clicked entry by name among the container's children; only objects with an
        /// Interactable are opened.
        /// </summary>
        void OnRightClick(ButtonData data)
		{
            var obj = container.transform.Find(data.name);
            var interactable = obj.Interactable();
            if (interactable != null) interactable.OpenIfActive(true);
        }

		void OnSelected(ButtonData data)
		{
			var obj = container.transform.Find(data.name);
			var interactable = obj.Interactable();
            // Sends "input <action> <name>"; for example, action Take on Sword sends "input Take
            // Sword". Entries with no default action do nothing.
            if (interactable != null && interactable.defaultAction != null && interactable.defaultAction.Length > 0)
            {
                Actions.ActionManager.WriteLine($"input {interactable.defaultAction} {data.name}");
            }

		}

        /// <summary>
        /// Remove target name in list menu.
        /// </summary>
        /// <param name="name">Name of target to remove</param>
        public void Remove(string name)
        {
            // Removes every entry with that name from data, but destroys only the first child
            // found with it.
            data.RemoveAll(z => z.name == name);
            Transform target = container.transform.Find(name);
            if (target != null) Destroy(target.gameObject);

        }

        /// <summary>
        /// Clear all list buttons
        /// </summary>
        public void Clear()
        {
            // Destroys each button's object, then empties data.
            foreach (ButtonData entity in data)
            {
                Destroy(entity.gameObject);
            }
            data.Clear();
        }

        public void Show(GameObject focus, string desc)
        {
            // The old textures are destroyed before their replacements read width, height and
            // depth; Destroy is deferred to the end of the frame, so those sizes are still
            // readable.
            Destroy(detailTexture);
            Destroy(renderTexture);
            detailImage.texture = detailTexture = new RenderTexture(detailTexture.width, detailTexture.height, detailTexture.depth);
            focusImage.texture = renderTexture = new RenderTexture(renderTexture.width, renderTexture.height, renderTexture.depth);
            // Runs while this.focus still holds the previous object, so the old focus's render
            // camera is stopped before the field is replaced.
            ResetRender();
            this.focus = focus;
            // Keeps only the text after the last dot; for example, Room.Table shows Table. A name
            // without dots shows in full, since LastIndexOf gives -1 and Substring starts at 0.
            nameText.text = focus.name.Substring(focus.name.LastIndexOf('.')+1);
            descriptionText.text = desc;
            // Items are drawn once from their image; other entities render live into the focus
            // texture.
            if (focus.Item())
                Graphics.Blit(focus.Item().image, renderTexture);
            else
            {
                renderTexture.name = focus.name;
                var renderer = focus.Entity().Render;
                if (renderer) renderer.Render(renderTexture, true);
            }

            UpdateIcons();
            UIManager.Expand();
            gameObject.SetActive(true);
        }

        void UpdateIcons()
		{
            foreach (var z in data)
            {
                var item = Place.Find(z.name);
                // Items use their image and other entities a snapshot; objects with neither keep
                // their current icon.
                if (item.Item())
                    Graphics.Blit(item.Item().image, z.render);
                else if (item.Entity()?.Render)
                    item.Entity().Render.RenderSnapshot(z.render);
            }
		}

        /// <summary>
        /// Does the same texture replacement as Show and also closes the radial menu; focus itself
        /// is kept after its camera is stopped.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
            UIManager.radialMenu.Close();
            Destroy(detailTexture);
            Destroy(renderTexture);
            detailImage.texture = detailTexture = new RenderTexture(detailTexture.width, detailTexture.height, detailTexture.depth);
            focusImage.texture = renderTexture = new RenderTexture(renderTexture.width, renderTexture.height, renderTexture.depth);
            ResetRender();
		}

        void ResetRender()
		{
            // Only non-item entities have a render camera to stop.
            if (focus && !focus.Item())
			{
                var cam = focus.Entity().Render;
                if (cam) cam.Stop(defaultLayer);
            }
		}
    }
}
