using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex
{
    /// <summary>
    /// An entity of a place that stays there: doors, chests, tables, chairs.
    /// Furniture with an animator opens and closes (its Open and Close states); the agent animations,
    /// when set, are what a character plays to open or close it.
    /// </summary>
    public class Furniture : Entity
    {
        const string OpenState = "Open", CloseState = "Close";

        [SerializeField]
        private Animator animator;

        public Character.Animations agentOpenAnimation = Character.Animations.None;
        public Character.Animations agentCloseAnimation = Character.Animations.None;

        private System.Action onDone;
        private float doneTime;

        public bool HasAnimation => animator != null;

        public bool RequiresAgentToOpen => agentOpenAnimation != Character.Animations.None;

        public bool RequiresAgentToClose => agentCloseAnimation != Character.Animations.None;

        protected virtual void OnValidate()
        {
            animator = GetComponentInChildren<Animator>();
        }

        /// <summary>
        /// Plays the opening; onDone is called when it is over.
        /// </summary>
        /// <returns>How long the opening lasts, in seconds</returns>
        public double Open(System.Action onDone = null)
        {
            return Play(OpenState, onDone);
        }

        /// <summary>
        /// Plays the closing; onDone is called when it is over.
        /// </summary>
        /// <returns>How long the closing lasts, in seconds</returns>
        public double Close(System.Action onDone = null)
        {
            return Play(CloseState, onDone);
        }

        private double Play(string state, System.Action onDone)
        {
            float duration = 0f;

            if (animator)
            {
                animator.Play(state);
                var clip = animator.GetAnimationClip(state);
                if (clip)
                    duration = clip.length;
            }

            // a new opening or closing takes over from the one that was playing
            this.onDone = onDone;
            doneTime = Time.time + duration;

            return duration;
        }

        // Checked before the actions update in a frame, so that the one waiting hears of the end
        // before its own time-out for the same duration runs out.
        private void FixedUpdate()
        {
            if (onDone != null && Time.time >= doneTime)
            {
                var done = onDone;
                onDone = null;
                done();
            }
        }

        public void Hide()
        {
            SetVisible(false);
        }

        public void Show()
        {
            SetVisible(true);
        }

        private void SetVisible(bool visible)
        {
            foreach (var renderer in GetComponentsInChildren<Renderer>(true))
            {
                renderer.enabled = visible;
            }

            foreach (var collider in GetComponentsInChildren<Collider>(true))
            {
                collider.enabled = visible;
            }
        }
    }
}
