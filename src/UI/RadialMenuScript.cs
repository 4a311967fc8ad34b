/*
 * Pop-up radial menu of action buttons for a named target. Open disables game input, destroys the
 * old buttons and lays new ones out on a circle. It then shows either a plain menu at the mouse or
 * a list mode with the target's title and picture at a fixed spot. Choosing a button sends "input
 * <button> <target>" to ActionManager and closes the menu. Close restores input and raises
 * onClosed, and clicks on the background or list also close the menu.
 */
using Renlavex.Entities;
using Renlavex.Extensions;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = Renlavex.Entities.Interactable.Button;

namespace Renlavex.UI
{
    public class RadialMenuScript : MonoBehaviour
	{
		string target;

		GameObject menuButtonPrefab;
		public GameObject background;
		public Text description, description2;

		public GameObject list, container;
		[SerializeField] private Vector3 subMenuLocation;

		public RawImage renderTexture;
		public Text title;

		/// <summary>
		/// Menu root moved by MenuMode.
		/// </summary>
		private Transform main { get => list.transform.parent; }
		private string RadialButtonPrefabName => typeof(RadialMenuButton).Name;

		public delegate void Closed();
		public event Closed onClosed;

		/// <summary>
		/// Captures the editor-placed position of the menu root, since plain mode moves it to the
		/// mouse and list mode puts it back.
		/// </summary>
		private void OnValidate()
		{
			subMenuLocation = main.GetComponent<RectTransform>().localPosition;
		}

		private void Start()
		{
			SetCloseTrigger(background);
			SetCloseTrigger(list);
		}

		public void Open(string target, List<Button> buttons, bool listMode)
		{
			this.target = target;
			Controls.Input.isEnabled = false;
			// Destroy is deferred to the end of the frame, so old buttons still exist under the
			// container while new ones are added.
			Clear();
			Rearrange(buttons);
			MenuMode(listMode);
			UIManager.Expand();
			gameObject.SetActive(true);
		}

		private void MenuMode(bool listMode)
		{
			title.text = listMode ? target : string.Empty;
			renderTexture.enabled = listMode;
			title.enabled = listMode;
			description2.transform.parent.gameObject.SetActive(listMode);
			description.transform.parent.gameObject.SetActive(!listMode);
			if (listMode) {
				main.GetComponent<RectTransform>().localPosition = subMenuLocation;
				// Items are blitted from their image. Other targets render a snapshot through the
				// FocusCamera on their entity's icon; the raw image's texture must be a
				// RenderTexture for the cast.
				var focus = Place.Find(target);
				if (focus.Item())
					Graphics.Blit(focus.Item().image, (RenderTexture)renderTexture.texture);
				else focus.Entity().Icon.GetComponent<FocusCamera>().RenderSnapshot((RenderTexture)renderTexture.texture);
			}
			else
				main.transform.position = Input.mousePosition;
		}

		private void Rearrange(List<Button> buttons)
		{
			var items = new List<ButtonData>();
			foreach (var b in buttons)
				items.Add(CreateButton(b.name, b.icon, b.description));

			Rearrange(items);
		}

		internal ButtonData CreateButton(string name, string icon, string description)
		{
			if (menuButtonPrefab == null)
			{
				menuButtonPrefab = PrefabManager.Get(RadialButtonPrefabName);
			}
			// A right click on a radial button only closes the menu, while a left click goes to
			// Selected.
			return new ButtonData(menuButtonPrefab, container.transform, Selected, data=>Close(), name, description, description2, this.description, icon );
		}

		private void Rearrange(List<ButtonData> buttons)
		{
			// Buttons sit evenly on an 85-pixel circle, starting at the top and going clockwise,
			// since x comes from sine and y from cosine. A single button still uses a two-slot
			// angle step. Scale is 0.48 for up to five buttons and shrinks by 0.015 for each one
			// beyond; for example, 8 buttons give 0.48 - 0.045 = 0.435. Z scale stays 0.48.
			var original = 0.48f; //48%
			var shrinkage = 0.015f; //each additional item
			var radius = 85f; //pixels
			var totalButtons = Math.Max(buttons.Count, 2);
			var additionalButtons = Mathf.Max(0, buttons.Count - 5);
			// Runs to at least two slots, but only real buttons are placed.
			for (var i = 0; i < totalButtons; i++)
			{
				if (i < buttons.Count)
				{
					var angle = (float)(2 * Math.PI / totalButtons * i);
					float x = Mathf.Sin(angle), y = Mathf.Cos(angle);
					var go = buttons[i].gameObject;
					Transform rectTransform = go.transform;
					rectTransform.SetParent(container.transform, false);
					rectTransform.localScale = new Vector3(Mathf.Min(original,original - shrinkage * additionalButtons), Mathf.Min(original, original - shrinkage * additionalButtons), original);
					rectTransform.localPosition = new Vector3(x, y, 0) * radius;
				}
			}
		}

		private void Clear()
		{
            // Destroys the container's direct children.
            foreach (Transform t in container.transform)
                Destroy(t.gameObject);
        }

		public void Close()
		{
			// The guard makes a repeated Close a no-op, so input is re-enabled and onClosed raised
			// only while the menu is open.
			if (gameObject.activeSelf)
			{
				Controls.Input.isEnabled = true;
				gameObject.SetActive(false);
				if (onClosed != null)
					onClosed();
			}
		}

		void SetCloseTrigger(GameObject target)
		{
			EventTrigger trigger = target.GetComponent<EventTrigger>();
			if (!trigger)
				trigger = target.AddComponent<EventTrigger>();

			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerClick;
			entry.callback.AddListener((eventData) => { Close(); });
			// Adds a new entry on each call rather than replacing existing ones; Start calls it
			// once per object.
			trigger.triggers.Add(entry);
		}

		public void Selected(ButtonData data)
		{
			// For example, button Take on target Sword sends "input Take Sword".
			Actions.ActionManager.WriteLine($"input {data.name} {target}");
            Close();
		}
	}
}
