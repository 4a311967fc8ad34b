/*
 * Scene UI hub. Start stores this instance and looks up the fade screen, narration and each UI
 * script among its children, inactive ones included, into static properties used across the UI.
 * Click and Expand play the button and menu sounds through CameraControl.Sound. Cancel plays the
 * button sound and sends "input Close <name>" to ActionManager.
 */
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Renlavex.UI
{
	public class UIManager : MonoBehaviour
	{
		[SerializeField] AudioClip buttonSound, menuSound;
		public static UIManager uiManager { get; set; }
		public CinemachineBrain brain;

		public static ListScript list { get; private set; }
		public static DialogueScript dialog { get; private set; }
		public static GameObject fadeScreen { get; private set; }
		public static GameObject narration { get; set; }
		public static RadialMenuScript radialMenu { get; set; }
		public static MainMenu menu { get; set; }
		public static Credits credits { get; set; }

		public Material daySky, nightSky, dayForest, nightForest;
		public GameObject DayLight, NightLight;

		public Entities.SFX sfx;

		void Start()
		{
			uiManager = this;

            var objs = gameObject.Find("FadeScreen", "Narration");
			fadeScreen = objs[0];
			narration = objs[1];
			dialog = GetComponentInChildren<DialogueScript>(true);
			list = GetComponentInChildren<ListScript>(true);
			radialMenu = GetComponentInChildren<RadialMenuScript>(true);
			menu = GetComponentInChildren<MainMenu>(true);
			credits = GetComponentInChildren<Credits>(true);
			sfx = GetComponentInChildren<Entities.SFX>(true);
		}

		internal static void Click()
		{
			// The static helpers read clips from the stored instance, so they need Start to have
			// run.
			CameraControl.Sound.Play(uiManager.buttonSound, false);
		}

		internal static void Expand()
		{
			CameraControl.Sound.Play(uiManager.menuSound, false);
		}

		public void Cancel(string uiName)
		{
			CameraControl.Sound.Play(buttonSound, false);
			Actions.ActionManager.WriteLine($"input Close {uiName}");
		}
	}
}
