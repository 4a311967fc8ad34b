// Stand-in for Unity's player loop, Time, Debug, Application, Resources, TextAsset and coroutines (UnityEngine). Plain replacement, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    // Stand-in only: the frame loop that Unity's player runs.
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame advances the clock by exactly this step, so in this stub Time.deltaTime
        /// stays constant (scaled only by timeScale) and unscaledTime counts steps rather than
        /// wall-clock time, unlike Unity, where deltaTime follows the real length of each frame.
        /// </summary>
        public static float FixedStep = 0.02f;

        public static bool IsPlaying { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static int ExitCode { get; internal set; }

        public static event Action BeforeUpdate;
        public static event Action AfterUpdate;
        public static event Action EndOfFrame;
        public static event Action OnReset;

        // Enter play mode: OnValidate on scene components, then Awake/OnEnable on active objects.
        public static void Play()
        {
            if (IsPlaying)
            {
                return;
            }
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.destroyed || go.IsAsset)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour && !c.destroyed)
                    {
                        Messages.Call(c, "OnValidate");
                    }
                }
            }
            IsPlaying = true;
            foreach (GameObject go in GameObject.all.ToArray())
            {
                Lifecycle.ActivateSelf(go);
            }
        }

        public static void Step() { Step(1); }

        public static void Step(int frames)
        {
            if (!IsPlaying)
            {
                Play();
            }
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        // Frames paced to real time until Application.Quit.
        public static void Run()
        {
            if (!IsPlaying)
            {
                Play();
            }
            Stopwatch clock = Stopwatch.StartNew();
            double next = 0;
            while (!QuitRequested)
            {
                Frame();
                next += FixedStep;
                double wait = next - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
                else if (wait < -1)
                {
                    next = clock.Elapsed.TotalSeconds;
                }
            }
        }

        // Drop every object and asset (OnDisable/OnDestroy on live scene components first) and start over.
        public static void Reset()
        {
            if (IsPlaying)
            {
                Lifecycle.EndAll();
            }
            foreach (GameObject go in GameObject.all.ToArray())
            {
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                go.destroyed = true;
            }
            GameObject.all.Clear();
            Lifecycle.Clear();
            Coroutines.Clear();
            Resources.Clear();
            Cloner.Clear();
            Time.Reset();
            IsPlaying = false;
            QuitRequested = false;
            ExitCode = 0;
            Raise(OnReset);
        }

        private static void Frame()
        {
            Time.Advance(FixedStep);
            foreach (MonoBehaviour mb in Lifecycle.Behaviours())
            {
                if (!mb.started && mb.awakened && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Messages.Call(mb, "Start") is IEnumerator routine && mb.isActiveAndEnabled)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            // FixedUpdate runs exactly once per frame here, after Start and before Update, whereas
            // Unity may run it zero or several times in one frame to keep pace with its fixed
            // timestep.
            Lifecycle.Broadcast("FixedUpdate");
            Raise(BeforeUpdate);
            Lifecycle.Broadcast("Update");
            Coroutines.Tick();
            Lifecycle.Broadcast("LateUpdate");
            Raise(AfterUpdate);
            Lifecycle.ProcessDestroys();
            Raise(EndOfFrame);
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action a in handlers.GetInvocationList())
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public static class Time
    {
        private static double time_, unscaled;
        private static float timeScale_ = 1f;

        public static float time { get { return (float)time_; } }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get { return (float)unscaled; } }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return timeScale_; }
            set { timeScale_ = Math.Max(0f, value); }
        }

        internal static double RealTime { get { return unscaled; } }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaled += step;
            deltaTime = step * timeScale_;
            time_ += deltaTime;
        }

        internal static void Reset()
        {
            time_ = unscaled = 0;
            deltaTime = 0f;
            frameCount = 0;
            timeScale_ = 1f;
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    // Everything goes to stderr: stdout belongs to the experience manager.
    public static class Debug
    {
        private static void Write(LogType type, string text, string stackTrace)
        {
            string prefix = type == LogType.Warning ? "Warning: " : type == LogType.Error || type == LogType.Assert ? "Error: " : "";
            Console.Error.WriteLine(prefix + text);
            Application.Notify(text, stackTrace, type);
        }

        private static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Text(message), ""); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message), ""); }
        public static void LogError(object message) { Write(LogType.Error, Text(message), ""); }
        public static void LogException(Exception exception) { LogException(exception, null); }

        /// <summary>
        /// This stub ignores the context argument, while Unity uses it to link the logged message
        /// to that object.
        /// </summary>
        public static void LogException(Exception exception, Object context)
        {
            if (exception == null)
            {
                return;
            }
            Write(LogType.Exception, exception.ToString(), exception.StackTrace ?? "");
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        // Stops EngineLoop.Run; the start then ends the process.
        public static void Quit() { Quit(0); }

        public static void Quit(int exitCode)
        {
            EngineLoop.ExitCode = exitCode;
            EngineLoop.QuitRequested = true;
        }

        internal static void Notify(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null)
            {
                return;
            }
            try
            {
                handlers(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;

        internal TextAsset(string text) { m_Text = text; }

        public string text { get { return m_Text; } }
        public override string ToString() { return m_Text; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);

        private static string Normalize(string path) { return (path ?? "").Replace('\\', '/').Trim().Trim('/'); }

        // Stand-in only: register an asset (a GameObject becomes a prefab: never awakened, updated or found).
        public static void Register(string path, Object asset)
        {
            assets[Normalize(path)] = asset;
            if (asset is GameObject go)
            {
                go.isAssetRoot = true;
            }
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // A registered asset, else Resources/<path>.<ext> beside the executable as a TextAsset.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = Normalize(path);
            Object asset;
            if (assets.TryGetValue(key, out asset) && asset)
            {
                if (systemTypeInstance.IsInstanceOfType(asset))
                {
                    return asset;
                }
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    return go.GetComponent(systemTypeInstance);
                }
                return null;
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            TextAsset text;
            if (texts.TryGetValue(key, out text) && text)
            {
                return text;
            }
            text = ReadText(key);
            if (text != null)
            {
                texts[key] = text;
            }
            return text;
        }

        private static TextAsset ReadText(string key)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (key.Length == 0 || !Directory.Exists(root))
            {
                return null;
            }
            // Every file under the Resources folder except .meta files is read here as a
            // TextAsset, whatever its extension, and is read from disk when first loaded, unlike
            // Unity, which bakes Resources into the build and loads only text-like files such as
            // .txt or .json as TextAsset, importing images, audio and similar files as other asset
            // types.
            List<string> files = new List<string>(Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
                string dir = Path.GetDirectoryName(rel);
                string withoutExt = (string.IsNullOrEmpty(dir) ? "" : dir.Replace('\\', '/') + "/") + Path.GetFileNameWithoutExtension(rel);
                if (string.Equals(withoutExt, key, StringComparison.OrdinalIgnoreCase))
                {
                    TextAsset t = new TextAsset(File.ReadAllText(file));
                    t.name = Path.GetFileNameWithoutExtension(file);
                    return t;
                }
            }
            return null;
        }

        internal static bool IsAsset(Object obj)
        {
            return assets.ContainsValue(obj) || texts.ContainsValue(obj as TextAsset);
        }

        internal static void Clear()
        {
            foreach (Object o in assets.Values)
            {
                if (!(o is GameObject) && !ReferenceEquals(o, null))
                {
                    o.destroyed = true;
                }
            }
            assets.Clear();
            texts.Clear();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int readyFrame;
        internal CustomYieldInstruction waitCustom;
        internal Coroutine waitCoroutine;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double until = -1;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0)
                {
                    // In this stub Time.RealTime moves by EngineLoop.FixedStep per frame, not with
                    // the wall clock, so a wait counts simulated frames: at a step of 0.02,
                    // waiting 0.1 resumes on the fifth frame after the yield, even under Step with
                    // no real pause between frames, unlike Unity, which measures real elapsed
                    // time.
                    until = Time.RealTime + waitTime;
                }
                if (Time.RealTime < until - 1e-6)
                {
                    return true;
                }
                until = -1;
                return false;
            }
        }

        public override void Reset() { until = -1; }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.destroyed || (EngineLoop.IsPlaying && !owner.m_GameObject.IsLive))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null)
            {
                co.done = true;
                running.Remove(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (ReferenceEquals(co.owner, owner))
                {
                    Stop(co);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running)
            {
                co.done = true;
            }
            running.Clear();
        }

        internal static void Tick()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.m_GameObject.IsLive)
                {
                    Stop(co);
                    continue;
                }
                bool ready;
                try
                {
                    ready = Time.frameCount >= co.readyFrame
                        && (co.waitCoroutine == null || co.waitCoroutine.done)
                        && (co.waitCustom == null || !co.waitCustom.keepWaiting);
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.owner);
                    Stop(co);
                    continue;
                }
                if (ready)
                {
                    Advance(co);
                }
            }
        }

        // Runs the routine until it yields something to wait for, or ends.
        private static void Advance(Coroutine co)
        {
            co.waitCustom = null;
            co.waitCoroutine = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.owner);
                    Stop(co);
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Stop(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.readyFrame = Time.frameCount + 1;
                if (y is CustomYieldInstruction custom)
                {
                    bool wait;
                    try
                    {
                        wait = custom.keepWaiting;
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, co.owner);
                        Stop(co);
                        return;
                    }
                    if (wait)
                    {
                        co.waitCustom = custom;
                    }
                }
                else if (y is Coroutine other)
                {
                    co.waitCoroutine = other;
                }
                else if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                return;
            }
        }
    }

    // Unity messages found by reflection (any access level, in the class or its bases).
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        private static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
                || t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object);
        }

        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out found))
                {
                    return found;
                }
            }
            for (Type t = type; !IsEngineBase(t) && found == null; t = t.BaseType)
            {
                found = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
            }
            lock (cache)
            {
                cache[(type, name)] = found;
            }
            return found;
        }

        // Calls a parameterless message if the object has it; what it throws is logged.
        internal static object Call(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null)
            {
                return null;
            }
            return Invoke(m, target, null);
        }

        private static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target as Object);
                return null;
            }
        }

        internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            if (!go.IsLive)
            {
                return;
            }
            bool received = Deliver(go, t => FindForValue(t, name, value), pt => value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null));
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        // Calls on each MonoBehaviour of go the method find gives for its type, a single parameter getting arg of its type; true if any had one.
        internal static bool Deliver(GameObject go, Func<Type, MethodInfo> find, Func<Type, object> arg)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed)
                {
                    continue;
                }
                MethodInfo m = find(c.GetType());
                if (m == null)
                {
                    continue;
                }
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    args = new object[] { arg(ps[0].ParameterType) };
                }
                Invoke(m, c, args);
            }
            return received;
        }

        private static MethodInfo FindForValue(Type type, string name, object value)
        {
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
            {
                MethodInfo noArg = null;
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (value == null || ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        return m;
                    }
                    if (ps.Length == 0)
                    {
                        noArg = m;
                    }
                }
                if (noArg != null)
                {
                    return noArg;
                }
            }
            return null;
        }
    }

    // Component creation, activation and destruction with Unity's message order.
    internal static class Lifecycle
    {
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, double>> pending = new List<KeyValuePair<Object, double>>();

        internal static MonoBehaviour[] Behaviours() { return behaviours.ToArray(); }

        internal static void Clear()
        {
            behaviours.Clear();
            pending.Clear();
        }

        // Creates the component on the object (gameObject is set before its constructor runs); awakens nothing.
        internal static Component Create(GameObject go, Type type)
        {
            Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.m_GameObject = go;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor == null)
            {
                throw new MissingMethodException("No parameterless constructor for " + type);
            }
            ctor.Invoke(c, null);
            c.m_GameObject = go;
            if (c is Transform)
            {
                return c;
            }
            go.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            return c;
        }

        private static readonly List<Type> adding = new List<Type>();

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + type + "' is not a component type that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return ReplaceTransform(go, type);
            }
            // types that require each other are each added once
            adding.Add(type);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type required = rc.m_Type0;
                if (required != null && !required.IsAbstract && go.GetComponent(required) == null && !adding.Exists(required.IsAssignableFrom))
                {
                    AddComponent(go, required);
                }
            }
            adding.Remove(type);
            Component c = Create(go, type);
            if (EngineLoop.IsPlaying && c is MonoBehaviour mb && go.IsLive)
            {
                Wake(mb);
            }
            return c;
        }

        // A Transform subclass (RectTransform) takes the place of the object's transform.
        private static Component ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.m_Transform;
            if (type.IsInstanceOfType(old))
            {
                return old;
            }
            Transform t = (Transform)Create(go, type);
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            t.m_Children = old.m_Children;
            foreach (Transform child in t.m_Children)
            {
                child.m_Parent = t;
            }
            if (old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = t;
            }
            go.components[0] = t;
            go.m_Transform = t;
            old.m_Children = new List<Transform>();
            old.m_Parent = null;
            old.destroyed = true;
            return t;
        }

        // Awake once, then OnEnable when enabled.
        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awakened)
            {
                mb.awakened = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.enableCalled && !mb.destroyed && mb.m_GameObject.IsLive)
            {
                mb.enableCalled = true;
                Messages.Call(mb, "OnEnable");
            }
        }

        internal static void ActivateSelf(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.IsLive)
                {
                    return;
                }
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Wake(mb);
                }
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.IsLive)
            {
                return;
            }
            ActivateSelf(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Activate(child.m_GameObject);
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                    if (mb.enableCalled)
                    {
                        mb.enableCalled = false;
                        Messages.Call(mb, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Deactivate(child.m_GameObject);
            }
        }

        // After SetActive or a parent change: OnEnable/OnDisable through the hierarchy.
        internal static void LivenessChanged(GameObject go, bool wasLive)
        {
            if (!EngineLoop.IsPlaying)
            {
                return;
            }
            bool live = go.IsLive;
            if (live && !wasLive)
            {
                Activate(go);
            }
            else if (wasLive && !live)
            {
                Deactivate(go);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!EngineLoop.IsPlaying || mb.destroyed || !mb.m_GameObject.IsLive)
            {
                return;
            }
            if (mb.m_Enabled)
            {
                Wake(mb);
            }
            else if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Messages.Call(mb, "OnDisable");
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.isActiveAndEnabled)
                {
                    Messages.Call(mb, message);
                }
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            if (!CanDestroy(obj))
            {
                return;
            }
            pending.Add(new KeyValuePair<Object, double>(obj, Time.time + Math.Max(0f, t)));
        }

        private static bool CanDestroy(Object obj)
        {
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return false;
            }
            GameObject owner = obj as GameObject ?? (obj as Component)?.m_GameObject;
            if ((owner != null && owner.IsAsset) || Resources.IsAsset(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return false;
            }
            return true;
        }

        internal static void ProcessDestroys()
        {
            while (true)
            {
                int i = pending.FindIndex(p => p.Value <= Time.time + 1e-5);
                if (i < 0)
                {
                    return;
                }
                Object obj = pending[i].Key;
                pending.RemoveAt(i);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed || !CanDestroy(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.m_GameObject, tree);
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            End(tree);
            Transform t = go.m_Transform;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components)
                {
                    Forget(c);
                }
                g.destroyed = true;
            }
            GameObject.all.RemoveAll(g => g.destroyed);
        }

        // OnDisable on every enabled script of the objects, then OnDestroy on every awakened one.
        private static void End(List<GameObject> objects)
        {
            if (!EngineLoop.IsPlaying)
            {
                return;
            }
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.enableCalled && !mb.destroyed)
                    {
                        mb.enableCalled = false;
                        Messages.Call(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awakened && !mb.destroyed)
                    {
                        mb.awakened = false;
                        Messages.Call(mb, "OnDestroy");
                    }
                }
            }
        }

        internal static void EndAll()
        {
            List<GameObject> scene = new List<GameObject>();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.destroyed && !go.IsAsset)
                {
                    scene.Add(go);
                }
            }
            End(scene);
        }

        private static void DestroyComponent(Component c)
        {
            if (EngineLoop.IsPlaying && c is MonoBehaviour mb)
            {
                if (mb.enableCalled)
                {
                    mb.enableCalled = false;
                    Messages.Call(mb, "OnDisable");
                }
                if (mb.awakened && !mb.destroyed)
                {
                    mb.awakened = false;
                    Messages.Call(mb, "OnDestroy");
                }
            }
            c.m_GameObject.components.Remove(c);
            Forget(c);
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                Coroutines.StopAll(mb);
            }
        }
    }
}
