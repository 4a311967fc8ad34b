// Stand-in for the Cinemachine package (namespace Cinemachine: virtual cameras, state-driven camera, brain, blends): the brain puts its camera where the live virtual camera stands. Plain replacement, not Cinemachine's code.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Cinemachine
{
    public struct CinemachineBlendDefinition
    {
        public enum Style
        {
            Cut,
            EaseInOut,
            EaseIn,
            EaseOut,
            HardIn,
            HardOut,
            Linear,
            Custom
        }

        public Style m_Style;
        public float m_Time;

        public CinemachineBlendDefinition(Style style, float time)
        {
            m_Style = style;
            m_Time = time;
        }

        public float BlendTime { get { return m_Style == Style.Cut ? 0f : m_Time; } }
    }

    public class CinemachineBlend
    {
        /// <summary>
        /// The two cameras are dropped here, unlike Cinemachine's blend, which keeps them.
        /// </summary>
        public CinemachineBlend(CinemachineVirtualCameraBase a, CinemachineVirtualCameraBase b, AnimationCurve curve, float duration, float t)
        {
            BlendCurve = curve;
            Duration = duration;
            TimeInBlend = t;
        }

        public AnimationCurve BlendCurve { get; set; }
        public float Duration { get; set; }
        public float TimeInBlend { get; set; }
        public bool IsComplete { get { return TimeInBlend >= Duration; } }

        public float BlendWeight
        {
            get
            {
                float t = Duration > 0f ? Mathf.Clamp01(TimeInBlend / Duration) : 1f;
                return BlendCurve != null ? Mathf.Clamp01(BlendCurve.Evaluate(t)) : t;
            }
        }
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        internal static readonly List<CinemachineVirtualCameraBase> all = new List<CinemachineVirtualCameraBase>();
        private static long enables;
        internal long enabledAt;

        public int m_Priority = 10;
        public Transform m_LookAt;
        public Transform m_Follow;

        protected CinemachineVirtualCameraBase() { all.Add(this); }

        /// <summary>
        /// Read-only here, while Cinemachine's Priority can also be set.
        /// </summary>
        public int Priority { get { return m_Priority; } }
        public virtual Transform LookAt { get { return m_LookAt; } set { m_LookAt = value; } }
        public virtual Transform Follow { get { return m_Follow; } set { m_Follow = value; } }

        // Most recently enabled wins among equal priorities.
        private void OnEnable() { enabledAt = ++enables; }

        internal virtual CinemachineVirtualCameraBase Child() { return null; }

        // The state-driven camera this one is a child camera of, if any.
        internal CinemachineStateDrivenCamera Manager
        {
            get { return transform.parent != null ? transform.parent.GetComponentInParent<CinemachineStateDrivenCamera>(true) : null; }
        }

        internal static bool Live(CinemachineVirtualCameraBase cam) { return cam != null && cam.isActiveAndEnabled; }

        internal static CinemachineVirtualCameraBase Pick(CinemachineVirtualCameraBase[] cams)
        {
            return cams.Where(Live).OrderByDescending(c => c.Priority).ThenByDescending(c => c.enabledAt).FirstOrDefault();
        }
    }

    /// <summary>
    /// Empty here: there are no body or aim stages, so Follow is ignored and the brain takes this
    /// object's own transform, turned toward LookAt.
    /// </summary>
    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
    }

    // Manages its child virtual cameras; the stand-in runs its highest-priority live child.
    public class CinemachineStateDrivenCamera : CinemachineVirtualCameraBase
    {
        public CinemachineVirtualCameraBase[] ChildCameras
        {
            get { return GetComponentsInChildren<CinemachineVirtualCameraBase>(true).Where(c => c != this && c.Manager == this).ToArray(); }
        }

        internal override CinemachineVirtualCameraBase Child() { return Pick(ChildCameras); }
    }

    // Each frame moves its Camera to the live virtual camera (enabled, highest Priority, most recently enabled),
    // looking at its LookAt, blending over m_DefaultBlend when the live camera changes.
    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, 2f);

        private Vector3 fromPosition;
        private Quaternion fromRotation;

        private static readonly List<CinemachineBrain> all = new List<CinemachineBrain>();

        public CinemachineBrain() { all.Add(this); }

        // Subscribed after animators and agents, so that the camera sees where they moved this frame.
        static CinemachineBrain()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Animator).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(UnityEngine.AI.NavMeshAgent).TypeHandle);
            EngineLoop.AfterUpdate += () =>
            {
                all.RemoveAll(b => b.destroyed);
                CinemachineVirtualCameraBase.all.RemoveAll(c => c.destroyed);
                foreach (CinemachineBrain b in all.ToArray())
                {
                    if (b.isActiveAndEnabled)
                    {
                        b.Tick(Time.deltaTime);
                    }
                }
            };
        }

        public CinemachineBlend ActiveBlend { get; private set; }
        public CinemachineVirtualCameraBase ActiveVirtualCamera { get; private set; }

        // Disabling the brain drops its blend and live camera: on enable it cuts to the live one.
        private void OnDisable()
        {
            ActiveBlend = null;
            ActiveVirtualCamera = null;
        }

        private void Tick(float dt)
        {
            CinemachineVirtualCameraBase live = CinemachineVirtualCameraBase.Pick(CinemachineVirtualCameraBase.all.Where(c => CinemachineVirtualCameraBase.Live(c) && c.Manager == null).ToArray());
            if (live != ActiveVirtualCamera)
            {
                ActiveBlend = null;
                if (ActiveVirtualCamera != null && live != null && m_DefaultBlend.BlendTime > 0f)
                {
                    // Only Linear gets its own curve here, and every other style, Custom included,
                    // falls back to ease-in-out, unlike Cinemachine, which shapes each style
                    // differently.
                    AnimationCurve curve = m_DefaultBlend.m_Style == CinemachineBlendDefinition.Style.Linear ? AnimationCurve.Linear(0f, 0f, 1f, 1f) : AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
                    ActiveBlend = new CinemachineBlend(ActiveVirtualCamera, live, curve, m_DefaultBlend.BlendTime, 0f);
                    fromPosition = transform.position;
                    fromRotation = transform.rotation;
                }
                ActiveVirtualCamera = live;
            }
            if (live == null)
            {
                return;
            }
            CinemachineVirtualCameraBase leaf = live;
            Transform lookAt = live.LookAt;
            for (CinemachineVirtualCameraBase c = live.Child(); c != null; c = c.Child())
            {
                leaf = c;
                lookAt = c.LookAt != null ? c.LookAt : lookAt;
            }
            Vector3 position = leaf.transform.position;
            Quaternion rotation = leaf.transform.rotation;
            if (lookAt != null && (lookAt.position - position).sqrMagnitude > 1e-8f)
            {
                rotation = Quaternion.LookRotation(lookAt.position - position);
            }
            if (ActiveBlend != null)
            {
                ActiveBlend.TimeInBlend += dt;
                if (ActiveBlend.IsComplete)
                {
                    ActiveBlend = null;
                }
                else
                {
                    float w = ActiveBlend.BlendWeight;
                    // Blends from the brain's pose frozen at the switch, whereas Cinemachine
                    // blends between the current states of both cameras.
                    position = Vector3.Lerp(fromPosition, position, w);
                    rotation = Quaternion.Slerp(fromRotation, rotation, w);
                }
            }
            transform.position = position;
            transform.rotation = rotation;
        }
    }
}
