/*
 * Base for scene objects that carry an Interactable, exposing positions and cameras. Component
 * lookups happen on first access and are cached in fields; CurrentPlace is the exception and
 * searches the parents on every access.
 */
using Renlavex.Controls;
using Cinemachine;
using UnityEngine;

namespace Renlavex.Entities {

    [RequireComponent(typeof(Interactable))]
    public abstract class Entity : MonoBehaviour, IPosition {
        Interactable interactable;

        [SerializeField]
        protected Transform effectPosition;

        [SerializeField]
        private Camera icon;

        public virtual Transform DefaultPosition => transform;

        public Interactable Interactable => interactable ? interactable : interactable = gameObject.Interactable();

        public Transform EffectPosition => effectPosition;

        public CinemachineVirtualCamera FocusCamera;

        public virtual Transform LookPosition => transform;

        public Camera Icon => icon == null ? icon = GetComponentInChildren<FocusCamera>().GetComponent<Camera>() : icon;

        /// <summary>
        /// Reads the icon field, not Icon, so it returns null until Icon has been accessed or the
        /// field is set in the inspector. Otherwise it returns the camera's FocusCamera, adding one
        /// if none exists.
        /// </summary>
        public FocusCamera Render => !icon ? null : icon.GetComponent<FocusCamera>() ? icon.GetComponent<FocusCamera>() : icon.gameObject.AddComponent<FocusCamera>();

        public Place CurrentPlace => GetComponentInParent<Place>();

        internal virtual Transform GetEffectPosition() {
            return EffectPosition;
        }

    }
}
