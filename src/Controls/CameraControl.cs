/*
 * Keeps one scene-wide camera controller that static members reach through instance, and picks
 * which Cinemachine virtual camera is live for the current target entity. Setting Target or Mode
 * both end in SetMode, which enables the chosen virtual camera, disables the previous one and
 * stores it as ActiveCamera, so the CinemachineBrain blends or cuts between them. SetTarget first
 * picks the blend length. Update re-runs SetMode in Track mode whenever the target enters another
 * place. Awake must run before most static members are used, since they read instance.
 */
using System;
using Renlavex.Entities;
using Cinemachine;
using UnityEngine;
using UnityEngine.AI;

namespace Renlavex.Controls
{
    public class CameraControl : MonoBehaviour
    {
        [SerializeField]
        AnimationCurve curve;

        /// <summary>
        /// Blend length that SetTarget restores when the target stays in the same place; SetBlend
        /// updates it together with the brain's default.
        /// </summary>
        static float m_Time = 0.75f;
        [SerializeField]
        CinemachineBrain brain;

        [SerializeField]
        static CameraControl instance;
        public static AnimationCurve Curve => instance.curve;
        public static Camera MainCamera => instance?.mainCamera;
        internal static Sound Sound => instance?.sound;

        [SerializeField]
        CameraMode mode;
        public static CameraMode Mode { get => instance.mode; set => SetMode(value); }
        [SerializeField]
        Entity target;


        public enum CameraMode
        {
            Follow,
            Track,
            Focus,
        }

        [SerializeField]
        CinemachineVirtualCameraBase active_camera;

        [SerializeField]
        Sound sound;
        [SerializeField]
        Camera mainCamera;

        public static Entity Target { get => instance?.target; set => SetTarget(value); }
        public static CinemachineVirtualCameraBase ActiveCamera
        {
            get
            {
                return instance.active_camera;
            }
            private set
            {
                instance.active_camera = value;
            }
        }

        public void OnValidate()
        {
            sound = GetComponent<Sound>();
            mainCamera = GetComponent<Camera>();
        }

        void Awake()
        {
            instance = this;
            // With a null target the place comparison is null against null, so the stored blend
            // length is kept, and SetMode only sets the culling mask before returning.
            SetTarget(null);
        }
        Place currentTargetPlace;
        void Update()
        {
            // Re-enables the recorded virtual camera if something else switched it off while a
            // target exists.
            if (Target)
            {
                if (ActiveCamera && !ActiveCamera.enabled)
                {
                    ActiveCamera.enabled = true;
                }

                // On the first frame the target's place is known, it is recorded and the Track
                // camera for that place is applied.
                if (currentTargetPlace == null)
                {
                    currentTargetPlace = Target.CurrentPlace;
                    if (mode == CameraMode.Track)
                    {
                        SetMode(mode);
                    }
                }
                else if (mode == CameraMode.Track && target.CurrentPlace != currentTargetPlace)
                {
                    currentTargetPlace = target.CurrentPlace;
                    SetMode(mode);
                }
            }
        }

        void OnDestroy()
        {
            instance = null;
        }
        private static void SetMode(CameraMode mode)
        {
            instance.mode = mode;
            // Without a target only layer 0 is rendered; with one, every layer is rendered, and
            // Track mode narrows this further.
            MainCamera.cullingMask = Target == null ? 1 : -1;

            if (!Target)
            {
                return;
            }

            // Track uses the camera owned by the target's current place and aims it at the target;
            // with no place the previous camera stays live.
            if (instance.mode == CameraMode.Track)
            {
                if (Target.CurrentPlace)
                {
                    MainCamera.cullingMask = ~(1 << LayerMask.NameToLayer("Invisible"));
                    Target.CurrentPlace.Camera.enabled = true;

                    if (ActiveCamera)
                    {
                        ActiveCamera.enabled = false;
                    }

                    ActiveCamera = Target.CurrentPlace.Camera;
                    ActiveCamera.LookAt = Target.transform;
                    ActiveCamera.Follow = Target.transform;
                }
            }
            else if (instance.mode == CameraMode.Focus || !Target.GetComponent<Character>())
            {

                // This branch also runs in Follow mode whenever the target has no Character
                // component, so such targets use their own focus camera. An existing LookAt is
                // kept.
                if (Target.FocusCamera)
                {
                    Target.FocusCamera.enabled = true;
                    if (ActiveCamera)
                    {
                        ActiveCamera.enabled = false;
                    }
                    ActiveCamera = Target.FocusCamera;
                    if (ActiveCamera.LookAt == null)
                        ActiveCamera.LookAt = Target.transform;
                }
                else
                {
                    Debug.LogError("Target has no focus camera attached to it");
                }
            }
            else if (instance.mode == CameraMode.Follow)
            {
                var character = Target as Character;
                if (character && character.CameraRig)
                {
                    character.CameraRig.enabled = true;
                    if (ActiveCamera)
                    {
                        ActiveCamera.enabled = false;
                    }
                    ActiveCamera = character.CameraRig;
                }
                else
                {
                    Debug.LogError("Target has no follow camera attached to it");
                }
            }
        }

        public static CinemachineBlend ActiveBlend => instance.brain.ActiveBlend;

        public static void SetBlend(float time)
        {
            StopTransition();
            m_Time = instance.brain.m_DefaultBlend.m_Time = time;
        }

        internal static void StopTransition()
        {
            // Disabling and re-enabling the brain drops the blend in progress, so the live camera
            // shows at once; Subscribe listeners are then invoked.
            instance.brain.enabled = false;
            instance.brain.enabled = true;
            Subscribe?.Invoke();
        }

        public static Action Subscribe;
        internal static float GetBlendDuration()
        {
            return instance.brain.m_DefaultBlend.m_Time;
        }

        private static void SetTarget(Entity target)
        {
            // Example: the old target stands in one place and the new one in another, so the blend
            // length is 0 and the switch is a cut; within the same place m_Time (0.75 unless
            // SetBlend changed it) is used.
            if (instance.currentTargetPlace != target?.CurrentPlace)
            {
                instance.brain.m_DefaultBlend.m_Time = 0f;
            }
            else
            {
                instance.brain.m_DefaultBlend.m_Time = m_Time;
            }
            instance.target = target;
            // Recorded so Update can spot later place changes in Track mode.
            instance.currentTargetPlace = target?.CurrentPlace;
            SetMode(Mode);
        }
    }
}
