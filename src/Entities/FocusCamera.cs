/*
 * Renders a camera that stays disabled into a RenderTexture, either every frame through Update or
 * once as a snapshot. Before each cull it calls AdjustFocus on the parent Entity's object with the
 * target texture and the left flag. After a snapshot render it calls ClearFocus. Stop clears the
 * texture so Update no longer renders.
 */
using Renlavex.Controls;
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex.Entities {
    public class FocusCamera : MonoBehaviour {
        bool left;
        bool snapshot;
        RenderTexture lastTexture;
        public RenderTexture render;

        /// <summary>
        /// Disabling the camera means it never draws by itself; each frame it produces comes from
        /// an explicit Render call in this class.
        /// </summary>
        public void Awake() {
            GetComponent<Camera>().enabled = false;
        }

        private void OnPreCull() {
            gameObject.GetComponentInParent<Entity>().gameObject.AdjustFocus(render, left);
        }

        private void OnPostRender() {
            if (snapshot)
                gameObject.GetComponentInParent<Entity>().gameObject.ClearFocus();
        }

        /// <summary>
        /// This applies to continuous mode only: a snapshot sets the flag, so after its single
        /// render this stays idle until Render is called again.
        /// </summary>
        private void Update() {
            if (render && !snapshot)
                GetComponent<Camera>().Render();
        }

        internal void Render(RenderTexture render, bool left = false) {
            this.left = left;
            this.render = render;
            snapshot = false;
            GetComponent<Camera>().targetTexture = render;
            GetComponent<Camera>().Render();
        }

        internal void RenderSnapshot(RenderTexture render, bool left = false) {
            this.left = left;
            snapshot = true;
            var camera = GetComponent<Camera>();
            lastTexture = camera.targetTexture;
            this.render = render;
            camera.targetTexture = render;
            camera.Render();
        }

        internal void Stop(int defaultLayer) {
            render = null;
            gameObject.GetComponentInParent<Entity>().gameObject.ClearFocus(defaultLayer);
        }
    }
}
