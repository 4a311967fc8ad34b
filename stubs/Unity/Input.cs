// Stand-in for Unity's input manager (UnityEngine: Input, Cursor, CursorLockMode), a device stand-in driven by tests or a person's script. Plain replacement, not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    // Answers from the state a driver sets. Held changes made between frames show as Down/Up during the next frame.
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly List<KeyValuePair<KeyCode, bool>> pending = new List<KeyValuePair<KeyCode, bool>>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static Input()
        {
            EngineLoop.BeforeUpdate += Apply;
            EngineLoop.EndOfFrame += EndFrame;
            EngineLoop.OnReset += Clear;
        }

        public static Vector3 mousePosition { get; set; }
        public static string inputString { get; set; } = "";

        // Stand-in only: press (true) or release (false) a key, seen from the next frame on.
        public static void SetKey(KeyCode key, bool isHeld)
        {
            lock (pending)
            {
                pending.Add(new KeyValuePair<KeyCode, bool>(key, isHeld));
            }
        }

        // Stand-in only: mouse button 0 (left), 1 (right), 2 (middle).
        public static void SetMouseButton(int button, bool isHeld) { SetKey(KeyCode.Mouse0 + button, isHeld); }

        // Stand-in only: the value GetAxis/GetAxisRaw answer until set again.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        private static void Apply()
        {
            lock (pending)
            {
                foreach (KeyValuePair<KeyCode, bool> p in pending)
                {
                    if (p.Value && held.Add(p.Key))
                    {
                        down.Add(p.Key);
                    }
                    else if (!p.Value && held.Remove(p.Key))
                    {
                        up.Add(p.Key);
                    }
                }
                pending.Clear();
            }
        }

        private static void EndFrame()
        {
            down.Clear();
            up.Clear();
            inputString = "";
        }

        private static void Clear()
        {
            lock (pending)
            {
                pending.Clear();
            }
            held.Clear();
            axes.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
    }
}
