/*
 * Polls keyboard and mouse every frame and routes them to the Character the camera currently
 * targets. Movement axes become TryMove calls, mouse axes turn the two MouseLook components, and
 * mouse-button releases raycast into the scene to trigger an interactable or walk to the hit
 * point. Input is gated by a counter rather than a flag, so nested disables need as many enables;
 * Escape toggles a pause through the same counter. Selected key presses and Pause are written to
 * ActionManager.
 */
using System.Collections.Generic;
using Renlavex.Actions;
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;
using static UnityEngine.GameObject;
using static UnityEngine.Physics;
namespace Renlavex.Controls
{
    public class Input : MonoBehaviour
    {
        /// <summary>
        /// Disable count; input is live only at zero. Starting at 1 keeps input off until something
        /// enables it.
        /// </summary>
        [SerializeField]
        int disabled = 1;

        static Input instance;
        public static bool isVisible = true;
        CameraControl.CameraMode cameraMode; //resets mouse lookx and y to remove quick revering
        Dictionary<string, string> keys;
        float positionLog;
        float positionLogCooldown = 2f;
        Character character => CameraControl.Target as Character;
        CharacterControls controls
        {
            get
            {
                if (!character)
                {
                    return null;
                }

                return character.controls;
            }
        }

        internal static void Reset()
        {
            instance.disabled = 0;
        }

        public static bool isEnabled
        {
            get
            {
                return instance.disabled == 0;
            }

            set
            {
                // Example: with disabled at 1, two false writes raise it to 3 and three true
                // writes are needed to reach 0; extra true writes stay clamped at 0.
                instance.disabled = Mathf.Max(instance.disabled + (value ? -1 : 1), 0);
                // Reaching zero raises a one-shot flag that Update consumes to switch mouse look
                // back on.
                onEnabled = instance.disabled == 0;
            }
        }

        static bool onEnabled = false;
        bool paused;
        public void Start()
        {
            keys = new Dictionary<string, string>
            {
                { "i", "Inventory" },
                { "e", "Interact" },
            };
        }
        void Update()
        {
            Cursor.visible = true;

            var controls = this.controls;

            ManageInputKeys();

            if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
            {
                ToggleMenu();
            }
            // The frame that consumes the flag only restores mouse look; movement and clicks
            // resume the next frame.
            if (onEnabled)
            {
                onEnabled = false;
                SetMouseLook(true);
            }
            else if (isEnabled)
            {
                // A camera mode change re-applies mouse look, since the setter allows it only in
                // Follow mode.
                if (cameraMode != CameraControl.Mode)
                {
                    cameraMode = CameraControl.Mode;
                    SetMouseLook(true);
                }
                if (controls != null)
                {
                    // Both components get both axes; each MouseLook uses only the axes it is set
                    // for.
                    controls.mouseLookX.Set(UnityEngine.Input.GetAxis("Mouse X"), UnityEngine.Input.GetAxis("Mouse Y"));
                    controls.mouseLookY.Set(UnityEngine.Input.GetAxis("Mouse X"), UnityEngine.Input.GetAxis("Mouse Y"));
                    float hori = UnityEngine.Input.GetAxis("Horizontal");
                    float verti = UnityEngine.Input.GetAxis("Vertical");

                    if (hori != 0 || verti != 0)
                    {
                        // Interrupt listeners run before the move request.
                        if (controls.onKeyboardInterrupted != null)
                            controls.onKeyboardInterrupted.Invoke();

                        character.TryMove(
                            hori,
                            verti,
                            () => SetMouseLook(true));
                    }
                    // Position is recorded at most once every positionLogCooldown seconds, 2 by
                    // default.
                    if (positionLog < Time.time)
                    {
                        positionLog = Time.time + positionLogCooldown;
                        controls.RecordPosition();
                    }
                }

                // A left release runs the default action of an interactable; a right release only
                // opens an active one. If neither applies, the character walks to the hit point.
                if (UnityEngine.Input.GetMouseButtonUp(0))
                {
                    ManageClick(true);
                }
                else if (UnityEngine.Input.GetMouseButtonUp(1))
                {
                    ManageClick(true, false);
                }

                // Releasing the right button also restores mouse look, whatever the click did.
                if (UnityEngine.Input.GetMouseButtonUp(1))
                {
                    SetMouseLook(true);
                }
            }
            else
            {
                // While input is disabled, mouse look is switched off every frame.
                SetMouseLook(false);
            }
        }

        private void ToggleMenu()
        {
            paused = !paused;
            // Goes through the counter, so pausing while another system has disabled input still
            // needs that system to re-enable it; with disabled at 0, pause gives 1 and unpause
            // gives 0.
            isEnabled = !paused;
        }

        public void SetMouseLook(bool value)
        {
            if (controls)
                controls.mouseLook = value;
        }

        void Awake()
        {
            if (instance != null)
            {
                Debug.LogWarning("There are multiple PlayerInput scripts in the scene");
            }
            instance = this;
        }

        private void ManageInputKeys()
        {
            // inputString holds the characters typed this frame, so only a frame that typed
            // exactly one mapped key is logged.
            if (keys != null && keys.ContainsKey(UnityEngine.Input.inputString))
            {
                ActionManager.WriteLine($"input Key {keys[UnityEngine.Input.inputString]}", false);
            }
            else if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
            {
                ActionManager.WriteLine($"input Key Pause", false);
            }
        }

        private void ManageClick(bool mouselook, bool leftClick = true)
        {
            if (Raycast(CameraControl.MainCamera.ScreenPointToRay(UnityEngine.Input.mousePosition), out var hit))
            {
                // Clicking an interactable consumes the click; otherwise the target walks to the
                // hit point with a callback that restores mouse look.
                if (!IsInteractable(leftClick, hit.transform.gameObject) && controls != null)
                {
                    if (controls.onKeyboardInterrupted != null)
                        controls.onKeyboardInterrupted.Invoke();

                    character.TryMoveTo(hit.point, () => SetMouseLook(mouselook));
                }

                // A click particle marks hits on non-entity objects, whether or not the character
                // walks.
                if (!hit.transform.gameObject.Entity())
                {
                    var clickParticle = Instantiate(PrefabManager.Get("ClickParticle"));
                    clickParticle.tag = "ClickParticle";
                    clickParticle.transform.position = hit.point;
                }
            }
        }

        internal void EnableInstantly()
        {
            disabled = 0;
        }

        private bool IsInteractable(bool leftClick, GameObject target)
        {
            Interactable interactable = target.Interactable();

            if (interactable == null)
            {
                return false;
            }

            // The check itself acts: a left click runs the default action and, when the clicked
            // object is a Character, invokes that character's interrupt listeners; a right click
            // opens the interactable if it is active.
            if (leftClick && interactable.PerformDefaultAction())
            {
                if (target.Character() && target.Character().controls.onKeyboardInterrupted != null)
                    target.Character().controls.onKeyboardInterrupted.Invoke();

                return true;
            }
            else if (!leftClick && interactable.OpenIfActive(false))
            {
                return true;
            }
            return false;
        }
    }
}
