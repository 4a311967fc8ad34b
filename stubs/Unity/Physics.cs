// Stand-in for Unity's physics (UnityEngine: Collider, BoxCollider, SphereCollider, Physics, RaycastHit), working on collider bounds only. Plain replacement, not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public abstract class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();

        static Collider() { Physics.Hook(); }

        protected Collider() { all.Add(this); }

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // World axis-aligned box around the sphere, or around the collider's rotated, scaled local box.
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 scale = t.lossyScale;
                if (this is SphereCollider sphere)
                {
                    float radius = sphere.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                    return new Bounds(t.TransformPoint(sphere.center), Vector3.one * (2f * radius));
                }
                Vector3 half = Vector3.Scale(LocalSize * 0.5f, scale), ext = Vector3.zero;
                Quaternion r = t.rotation;
                for (int i = 0; i < 3; i++)
                {
                    Vector3 axis = Vector3.zero;
                    axis[i] = half[i];
                    axis = r * axis;
                    ext += new Vector3(Mathf.Abs(axis.x), Mathf.Abs(axis.y), Mathf.Abs(axis.z));
                }
                return new Bounds(t.position + r * Vector3.Scale(LocalCenter, scale), ext * 2f);
            }
        }

        internal abstract Vector3 LocalCenter { get; }
        internal abstract Vector3 LocalSize { get; }
        internal bool IsLive { get { return enabled && !destroyed && m_GameObject != null && m_GameObject.IsLive; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return Vector3.one * (2f * radius); } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static bool queriesHitTriggers = true;

        private static bool hooked;
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static GameObject mouseOver;

        static Physics() { Hook(); }

        internal static void Hook()
        {
            if (hooked)
            {
                return;
            }
            hooked = true;
            EngineLoop.BeforeUpdate += Triggers;
            EngineLoop.BeforeUpdate += MouseMessages;
            EngineLoop.OnReset += () =>
            {
                touching.Clear();
                mouseOver = null;
            };
        }

        // The nearest live collider the ray enters (a ray starting inside a collider does not hit it).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !queriesHitTriggers))
                {
                    continue;
                }
                RaycastHit h = default(RaycastHit);
                // Each collider is tested through its world axis-aligned bounds. A sphere or a
                // rotated box can therefore be hit on the corner of its bounding box, and the hit
                // gets the box's entry distance, whereas Unity tests the collider's exact shape.
                if (Hit(c, ray, found ? hitInfo.distance : maxDistance, ref h))
                {
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }

        private static bool Hit(Collider c, Ray ray, float maxDistance, ref RaycastHit hit)
        {
            Bounds b = c.bounds;
            if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > maxDistance)
            {
                return false;
            }
            hit = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
            return true;
        }

        private static List<Collider> Live()
        {
            List<Collider> live = new List<Collider>();
            Collider.all.RemoveAll(c => c.destroyed);
            foreach (Collider c in Collider.all)
            {
                if (c.IsLive)
                {
                    live.Add(c);
                }
            }
            return live;
        }

        // Enter/Stay/Exit between overlapping pairs where one is a trigger. As in Unity, a collider that is
        // disabled, deactivated or destroyed while touching gets no OnTriggerExit.
        private static void Triggers()
        {
            List<Collider> live = Live();
            int n = live.Count;
            float[] box = new float[n * 6];
            for (int i = 0; i < n; i++)
            {
                Bounds bi = live[i].bounds;
                Vector3 lo = bi.min, hi = bi.max;
                box[i * 6] = lo.x; box[i * 6 + 1] = lo.y; box[i * 6 + 2] = lo.z;
                box[i * 6 + 3] = hi.x; box[i * 6 + 4] = hi.y; box[i * 6 + 5] = hi.z;
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    int p = i * 6, q = j * 6;
                    if (box[p] > box[q + 3] || box[q] > box[p + 3] || box[p + 1] > box[q + 4] || box[q + 1] > box[p + 4]
                        || box[p + 2] > box[q + 5] || box[q + 2] > box[p + 5])
                    {
                        continue;
                    }
                    Collider a = live[i], b = live[j];
                    // Pairs are raised on overlapping bounds alone, with no Rigidbody needed.
                    // Unity sends trigger messages only when at least one collider of the pair has
                    // a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && !ReferenceEquals(a.m_GameObject, b.m_GameObject))
                    {
                        now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching)
            {
                if (!now.Contains((a, b)) && a.IsLive && b.IsLive)
                {
                    Send(a, b, "OnTriggerExit");
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                Send(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            }
            touching = now;
        }

        private static void Send(Collider a, Collider b, string message)
        {
            if (a.IsLive && b.IsLive)
            {
                a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            }
            if (a.IsLive && b.IsLive)
            {
                b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
            }
        }

        // OnMouseEnter/OnMouseOver/OnMouseExit to the collider's object under Input.mousePosition, seen by the main camera.
        private static void MouseMessages()
        {
            GameObject over = null;
            Camera cam = Camera.main;
            if (cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, cam.farClipPlane, cam.cullingMask & DefaultRaycastLayers))
            {
                over = hit.collider.gameObject;
            }
            if (mouseOver != over)
            {
                if (mouseOver != null)
                {
                    mouseOver.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                }
                if (over != null)
                {
                    over.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
                }
            }
            if (over != null)
            {
                over.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
            }
            mouseOver = over;
        }
    }
}
