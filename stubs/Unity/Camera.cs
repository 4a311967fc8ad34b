// Stand-in for Unity's cameras and screen (UnityEngine: Camera, Screen): a plain perspective camera that draws nothing. Plain replacement, not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> all = new List<Camera>();

        public Camera() { all.Add(this); }

        // The enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                all.RemoveAll(c => c.destroyed);
                foreach (Camera c in all)
                {
                    if (!c.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                    first = first ?? c;
                }
                return first;
            }
        }

        public float fieldOfView { get; } = 60f;
        public float nearClipPlane { get; } = 0.3f;
        public float farClipPlane { get; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        // A ray from the near plane through the screen point (pixels, origin bottom-left).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (2f * pos.x / pixelWidth - 1f) * tan * aspect, y = (2f * pos.y / pixelHeight - 1f) * tan;
            Vector3 local = new Vector3(x, y, 1f);
            return new Ray(transform.position + transform.rotation * (local * nearClipPlane), transform.rotation * local);
        }

        // Draws nothing; its object gets OnPreCull, OnPreRender and OnPostRender as Unity sends them.
        public void Render()
        {
            gameObject.SendMessage("OnPreCull", SendMessageOptions.DontRequireReceiver);
            gameObject.SendMessage("OnPreRender", SendMessageOptions.DontRequireReceiver);
            gameObject.SendMessage("OnPostRender", SendMessageOptions.DontRequireReceiver);
        }
    }
}
