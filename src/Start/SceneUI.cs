/*
 * Builds the scene's UI tree in code and returns its root, which holds the UIManager. Build
 * creates each panel through the Ui helpers, which give every object a RectTransform and parent it
 * to the root without keeping world coordinates. Serialize fills the scripts' private fields, and
 * public fields are assigned directly. Each Close button calls UIManager.Cancel with its panel's
 * name. Build also sets up the day and night skies, materials and lights, and registers the button
 * prefabs that the list and the radial menu make their buttons from.
 */
using System.Collections.Generic;
using Renlavex.Entities;
using Renlavex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Renlavex.Start
{
    /// <summary>
    /// The UI part of the scene as the editor saved it: the UIManager and everything under it that the scripts look up
    /// or reach, the day and night lights and materials, and the button prefabs of the list and the radial menu.
    /// </summary>
    internal static class SceneUI
    {
        /// <summary>
        /// Names of the sound effects the code plays (PlaySound inside Attack, Die, Draw, Pocket, Unpocket).
        /// </summary>
        internal static readonly string[] SoundEffects = { "ATTACK1", "ATTACK2", "HIT1", "HIT2", "DEATH1", "DEATH2", "DRAW", "POCKET", "UNPOCKET" };

        /// <summary>
        /// Of the panels directly under the root, only FadeScreen, MainMenu and SFX start active;
        /// the others are made with active set to false.
        /// </summary>
        internal static GameObject Build()
        {
            var root = new GameObject("UIManager", typeof(RectTransform));
            var ui = root.AddComponent<UIManager>();
            var canvas = root.transform;
            ui.Serialize("buttonSound", Clip("Button")).Serialize("menuSound", Clip("Menu"));

            // The screen starts black: the story reveals it with FadeIn.
            var fade = Ui("FadeScreen", canvas);
            // The image is the only thing under FadeScreen, so the whole fade screen is this black
            // image.
            Ui<Image>("Image", fade.transform).color = Color.black;

            var narration = Ui("Narration", canvas, false);
            var parchment = Ui<Image>("Parchment", narration.transform).transform;
            Ui<Text>("Text", parchment);
            CloseButton(parchment, ui, "Narration");

            BuildDialogue(canvas, ui);
            BuildList(canvas, ui);
            BuildRadialMenu(canvas);
            BuildMainMenu(canvas);

            var credits = Ui("Credits", canvas, false).AddComponent<Credits>();
            credits.Serialize("content", Ui<Text>("Content", credits.transform));
            CloseButton(credits.transform, ui, "Credits");

            var clips = new List<AudioClip>();
            foreach (var name in SoundEffects)
                clips.Add(Clip(name));
            Ui("SFX", canvas).AddComponent<SFX>().Serialize("clips", clips);

            BuildDayAndNight(ui);
            RegisterButtonPrefabs();
            return root;
        }

        static void BuildDialogue(Transform canvas, UIManager ui)
        {
            var dialog = Ui("Dialogue", canvas, false).AddComponent<DialogueScript>();
            dialog.text = Ui<Text>("Text", dialog.transform);
            dialog.speaker = Ui<RawImage>("Speaker", dialog.transform);
            // Each portrait renders into its own 256×256 texture with a 24-bit depth buffer, and
            // both portraits start hidden.
            dialog.speaker.texture = new RenderTexture(256, 256, 24);
            dialog.hearer = Ui<RawImage>("Hearer", dialog.transform);
            dialog.hearer.texture = new RenderTexture(256, 256, 24);
            dialog.speaker.gameObject.SetActive(false);
            dialog.hearer.gameObject.SetActive(false);
            // Cancel receives "Dialog", which is not the object's name "Dialogue", so renaming one
            // does not change the other.
            CloseButton(dialog.transform, ui, "Dialog");
        }

        static void BuildList(Transform canvas, UIManager ui)
        {
            var list = Ui("List", canvas, false).AddComponent<ListScript>();
            var panel = list.transform;
            list.container = Ui("Container", panel);
            list.nameText = Ui<Text>("Name", panel);
            list.descriptionText = Ui<Text>("Description", panel);
            list.focusImage = Ui<RawImage>("Focus", panel);
            list.detailImage = Ui<RawImage>("Detail", panel);
            list.itemTitle = Ui<Text>("ItemTitle", panel);
            list.itemDescription = Ui<Text>("ItemDescription", panel);
            // The chained assignment puts the same RenderTexture in the script's field and in the
            // RawImage, so the texture the script holds is the one the panel shows.
            list.focusImage.texture = list.renderTexture = new RenderTexture(512, 512, 24);
            list.detailImage.texture = list.detailTexture = new RenderTexture(256, 256, 24);
            CloseButton(panel, ui, "List");
        }

        static void BuildRadialMenu(Transform canvas)
        {
            var menu = Ui("RadialMenu", canvas, false).AddComponent<RadialMenuScript>();
            menu.background = Ui<Image>("Background", menu.transform).gameObject;
            var main = Ui("Main", menu.transform).transform;
            menu.list = Ui<Image>("List", main).gameObject;
            menu.container = Ui("Container", main);
            menu.title = Ui<Text>("Title", main);
            menu.renderTexture = Ui<RawImage>("Render", main);
            menu.renderTexture.texture = new RenderTexture(256, 256, 24);
            // Both description texts are named "Description" and differ only in their parents,
            // MenuPanel and ListPanel.
            menu.description = Ui<Text>("Description", Ui("MenuPanel", main).transform);
            menu.description2 = Ui<Text>("Description", Ui("ListPanel", main).transform);
        }

        static void BuildMainMenu(Transform canvas)
        {
            // The title screen is up at the start: its Start button begins the story.
            var menu = Ui("MainMenu", canvas).AddComponent<MainMenu>();
            var title = Ui<Text>("Title", menu.transform);
            title.text = "Renlavex";
            menu.Serialize("title", title);
            // MenuButton returns the label Text, not the Button, so "resume" holds the Start
            // button's label.
            menu.Serialize("resume", MenuButton(menu.transform, "Start", menu.OnStart));
            MenuButton(menu.transform, "Credits", menu.OnCredits);
            MenuButton(menu.transform, "Quit", menu.OnQuit);
        }

        static void BuildDayAndNight(UIManager ui)
        {
            ui.daySky = Material("DaySky", "Skybox/Procedural");
            ui.nightSky = Material("NightSky", "Skybox/Procedural");
            ui.dayForest = Material("DayForest", "Standard");
            ui.nightForest = Material("NightForest", "Standard");
            // The skybox starts as the day sky and the night light starts inactive, so the scene
            // opens in its day state.
            RenderSettings.skybox = ui.daySky;
            // These lights are new root objects, not children of the UI root.
            ui.DayLight = new GameObject("DayLight");
            ui.DayLight.AddComponent<Light>();
            ui.NightLight = new GameObject("NightLight");
            ui.NightLight.AddComponent<Light>();
            ui.NightLight.SetActive(false);
        }

        /// <summary>
        /// The prefabs ListScript and RadialMenuScript make their buttons from (see ButtonData).
        /// </summary>
        static void RegisterButtonPrefabs()
        {
            var listButton = ButtonPrefab("ListButton");
            // Only the list button gets an Interactable. Both prefabs carry a RadialMenuButton
            // with an Icon child.
            listButton.AddComponent<Interactable>();
            Resources.Register("ListButton", listButton);
            // This prefab is registered under the class name, "RadialMenuButton".
            Resources.Register(nameof(RadialMenuButton), ButtonPrefab(nameof(RadialMenuButton)));
        }

        static GameObject ButtonPrefab(string name)
        {
            var prefab = new GameObject(name, typeof(RectTransform));
            prefab.AddComponent<Image>();
            prefab.AddComponent<RadialMenuButton>().icon = Ui<RawImage>("Icon", prefab.transform).gameObject;
            return prefab;
        }

        static Text MenuButton(Transform parent, string name, System.Action onClick)
        {
            var button = Ui<Button>(name, parent);
            // The Action is wrapped in a lambda because Button.onClick takes UnityAction
            // listeners.
            button.onClick.AddListener(() => onClick());
            var label = Ui<Text>("Label", button.transform);
            label.text = name;
            return label;
        }

        static void CloseButton(Transform parent, UIManager ui, string uiName)
        {
            // Each lambda captures its own uiName, so every Close button cancels only its own
            // panel.
            Ui<Button>("Close", parent).onClick.AddListener(() => ui.Cancel(uiName));
        }

        static Material Material(string name, string shader)
        {
            return new Material(Shader.Find(shader)) { name = name };
        }

        /// <summary>
        /// A blank clip as long as a short sound effect (2 s), so that a sound can still be stopped while it plays.
        /// </summary>
        static AudioClip Clip(string name)
        {
            // 88200 samples at 44100 Hz on one channel give 2 seconds, and false means the clip is
            // not streamed.
            return AudioClip.Create(name, 88200, 1, 44100, false);
        }

        static GameObject Ui(string name, Transform parent, bool active = true)
        {
            var gameObject = new GameObject(name, typeof(RectTransform));
            // Passing false keeps the default local position, rotation and scale instead of
            // converting them from world space.
            gameObject.transform.SetParent(parent, false);
            // On an inactive object, components added later, such as DialogueScript or ListScript,
            // get no Awake until the panel is activated.
            gameObject.SetActive(active);
            return gameObject;
        }

        static T Ui<T>(string name, Transform parent) where T : Component
        {
            // Ui<T> always uses the default active flag, so every object made here starts active.
            return Ui(name, parent).AddComponent<T>();
        }
    }
}
