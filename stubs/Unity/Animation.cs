// Stand-in for Unity's animation system (UnityEngine: Animator, AnimationClip, AnimationEvent, StateMachineBehaviour, AnimationCurve). Plain replacement, not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Carries only shortNameHash here; Unity's also gives normalized time, length, loop state and
    /// more.
    /// </summary>
    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
    }

    public class AnimationEvent
    {
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public float time;
        public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;
    }

    public class AnimationClip : Object
    {
        private List<AnimationEvent> m_Events = new List<AnimationEvent>();

        // Stand-in only: settable, Unity's comes from the clip's keys.
        public float length { get; set; } = 1f;

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
        }

        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
    }

    public class RuntimeAnimatorController : Object
    {
        // Stand-in only: settable, the clips whose names are the controller's states.
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        internal Animator owner;

        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        // Each animator runs its own copies (an instantiated body gets fresh ones), as in Unity.
        internal StateMachineBehaviour CopyFor(Animator animator)
        {
            StateMachineBehaviour copy = (StateMachineBehaviour)Activator.CreateInstance(GetType(), true);
            for (Type t = GetType(); t != typeof(StateMachineBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(copy, f.GetValue(this));
                }
            }
            copy.name = name;
            copy.owner = animator;
            return copy;
        }
    }

    // States are named by triggers or Play; each lasts its clip's length (clip of the same name, else 0.5 s).
    public class Animator : Behaviour
    {
        public const float DefaultStateLength = 0.5f;
        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        private Dictionary<int, float> floats = new Dictionary<int, float>();
        private Dictionary<int, int> ints = new Dictionary<int, int>();
        private Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private List<int> triggers = new List<int>();
        private List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        private string pendingPlay;
        private string state;
        private AnimationClip clip;
        private float stateTime, stateLength, eventsFiredTo;

        private static readonly List<Animator> all = new List<Animator>();

        public Animator() { all.Add(this); }

        static Animator()
        {
            EngineLoop.AfterUpdate += () =>
            {
                all.RemoveAll(a => a.destroyed);
                foreach (Animator a in all.ToArray())
                {
                    if (a.isActiveAndEnabled)
                    {
                        a.Tick(Time.deltaTime * a.speed);
                    }
                }
            };
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>
        /// Fixed at 1 and read-only here, while Unity's speed can be set; deltaPosition and
        /// deltaRotation below are always zero and identity, so there is no root motion, unlike
        /// Unity.
        /// </summary>
        public float speed { get; } = 1f;
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public Quaternion deltaRotation { get { return Quaternion.identity; } }

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "")
            {
                h = (h ^ c) * 16777619;
            }
            lock (names)
            {
                names[(int)h] = name;
            }
            return (int)h;
        }

        private static string NameOf(int hash)
        {
            lock (names)
            {
                return names.TryGetValue(hash, out string n) ? n : hash.ToString();
            }
        }

        /// <summary>
        /// Any name is accepted and stored here, whereas Unity logs a warning for a parameter the
        /// controller does not declare.
        /// </summary>
        public void SetFloat(string name, float value) { floats[StringToHash(name)] = value; }
        public void SetInteger(string name, int value) { ints[StringToHash(name)] = value; }
        public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(StringToHash(name), out bool v) && v; }
        public void ResetTrigger(string name) { triggers.Remove(StringToHash(name)); }

        // Set until it starts its state (the state of the same name).
        public void SetTrigger(string name)
        {
            int id = StringToHash(name);
            if (!triggers.Contains(id))
            {
                triggers.Add(id);
            }
        }

        // Takes effect at the animator's next update, like Unity's.
        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        /// <summary>
        /// Layer and normalizedTime are ignored here, so the state always starts from its
        /// beginning, whereas Unity starts it at the given normalized time.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { pendingPlay = stateName; }

        // Stand-in only: the StateMachineBehaviours the controller's states carry.
        public void AddBehaviour(StateMachineBehaviour behaviour)
        {
            behaviour.owner = this;
            behaviours.Add(behaviour);
        }

        private List<StateMachineBehaviour> Behaviours()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                if (behaviours[i] != null && behaviours[i].owner != this)
                {
                    behaviours[i] = behaviours[i].CopyFor(this);
                }
            }
            return behaviours;
        }

        private AnimatorStateInfo Info(string name)
        {
            return new AnimatorStateInfo
            {
                shortNameHash = StringToHash(name)
            };
        }

        private void Tick(float dt)
        {
            if (pendingPlay != null)
            {
                string next = pendingPlay;
                pendingPlay = null;
                Enter(next);
                return;
            }
            if (triggers.Count > 0)
            {
                int next = triggers[0];
                triggers.RemoveAt(0);
                Enter(NameOf(next));
                return;
            }
            if (state == null)
            {
                return;
            }
            stateTime += dt;
            FireEvents(stateTime < stateLength ? stateTime : float.PositiveInfinity);
            if (stateTime < stateLength)
            {
                AnimatorStateInfo info = Info(state);
                foreach (StateMachineBehaviour b in Behaviours().ToArray())
                {
                    Call(() => b.OnStateUpdate(this, info, 0));
                }
            }
            else
            {
                // When its length runs out the state just ends and the animator holds no state,
                // unlike Unity, where a state with no outgoing transition keeps playing.
                Exit();
            }
        }

        private void Enter(string name)
        {
            if (state != null)
            {
                Exit();
            }
            state = name;
            clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c != null && c.name == name);
            stateLength = clip != null ? clip.length : DefaultStateLength;
            stateTime = 0f;
            eventsFiredTo = 0f;
            AnimatorStateInfo info = Info(name);
            foreach (StateMachineBehaviour b in Behaviours().ToArray())
            {
                Call(() => b.OnStateEnter(this, info, 0));
            }
        }

        private void Exit()
        {
            AnimatorStateInfo info = Info(state);
            state = null;
            clip = null;
            foreach (StateMachineBehaviour b in Behaviours().ToArray())
            {
                Call(() => b.OnStateExit(this, info, 0));
            }
        }

        // Sends the clip's events whose time has been reached, by method name, to the animator's object.
        private void FireEvents(float upTo)
        {
            if (clip == null)
            {
                return;
            }
            float from = eventsFiredTo;
            eventsFiredTo = upTo;
            AnimationClip playing = clip;
            foreach (AnimationEvent e in playing.events.Where(e => e.time >= from && e.time < upTo).OrderBy(e => e.time))
            {
                if (!gameObject)
                {
                    return;
                }
                Send(e);
            }
        }

        private void Send(AnimationEvent e)
        {
            bool received = Messages.Deliver(gameObject, t => FindHandler(t, e.functionName), t =>
                t == typeof(string) ? e.stringParameter : t == typeof(float) ? e.floatParameter : t == typeof(int) ? e.intParameter
                    : t == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter);
            if (!received && e.messageOptions == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("AnimationEvent '" + e.functionName + "' on animator " + name + " has no receiver!");
            }
        }

        private static MethodInfo FindHandler(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        private void Call(System.Action a)
        {
            try
            {
                a();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex, this);
            }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    // Cubic Hermite between keys, clamped outside them.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = (keys ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 0; i + 1 < keys.Length; i++)
            {
                Keyframe a = keys[i], b = keys[i + 1];
                if (time <= b.time)
                {
                    float dt = b.time - a.time;
                    if (dt <= 0f)
                    {
                        return b.value;
                    }
                    float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
                    return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
                        + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
                }
            }
            return keys[keys.Length - 1].value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
    }
}
