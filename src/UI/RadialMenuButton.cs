/*
 * Radial menu button that shows a ButtonData's icon, or its render texture when there's no icon,
 * and forwards pointer events to it. Hover toggles the description. A click hides it, then a left
 * click plays the click sound and runs the left action, while a right click plays the expand sound
 * and runs the right action.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Renlavex.UI
{
	public class RadialMenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
	{
		public GameObject icon;

		ButtonData data;

		internal void Set(ButtonData data)
		{
			this.data = data;
			name = data.name;
			var tex = data.icon;
			if (tex)
				icon.GetComponent<RawImage>().texture = tex;
			else if (data.render)
				icon.GetComponent<RawImage>().texture = data.render;
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			data.ShowDescription(true);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			data.ShowDescription(false);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			data.ShowDescription(false);
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				UIManager.Click();
				data.LeftClick();
			}
			else if (eventData.button == PointerEventData.InputButton.Right)
			{
				UIManager.Expand();
				data.RightClick();
			}
		}
	}
}
