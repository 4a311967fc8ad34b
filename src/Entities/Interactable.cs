/*
 * Keeps a set of named buttons for a scene object, which drive its radial menu, its default action
 * command and whether it can be raycast and outlined. Enable and Disable add and remove buttons,
 * and the object counts as active while at least one exists. Each frame, Update moves its
 * collected colliders between Default and Ignore Raycast to match that state. It also drops the
 * outline when there are no buttons or input is off. Mouse hover turns the child Outline
 * components on through Highlight.
 */
using Renlavex.Actions;
using Renlavex.Controls;
using cakeslice;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Collections.Generic;
using Renlavex.UI;
using System.Linq;

namespace Renlavex.Entities
{
    [RequireComponent(typeof(Outline))]
    public class Interactable : MonoBehaviour
    {
        public string defaultAction { get; private set; }
        /// <summary>
        /// Start writes this colour and the 0.07 border width into every child material that uses
        /// Custom/OutlineShader.
        /// </summary>
        private static readonly Color REGULAR_OUTLINE_COLOR = Color.clear;
        private static float BORDER_SIZE = .07f;

        /// <summary>
        /// Filled by OnValidate with the child colliders that were on the Default layer at that
        /// moment; Update toggles their layer at runtime.
        /// </summary>
        [SerializeField] 
        private Collider[] colliders;
        
        [SerializeField]
        private List<Transform> _arrows;

        private List<Button> buttons = new List<Button>();
        private bool highlighted;

        /// <summary>
        /// True while at least one button exists; it gates the menu, the hover highlight and the
        /// raycast layer of the colliders.
        /// </summary>
        private bool active { get { return buttons.Count > 0; } }
        private void Start()
        {
            var renderers = GetComponentsInChildren<Renderer>();

            foreach (var renderer in renderers)
            {
                foreach (var material in renderer.materials)
                {
                    if (material.shader.name == "Custom/OutlineShader")
                    {
                        material.SetVector("_BorderColor", REGULAR_OUTLINE_COLOR);
                        material.SetFloat("_Border", BORDER_SIZE);
                    }
                }
            }
        }
        
        public class Button
        {
            public Button(string name, string icon, string description)
            {
                this.name = name;
                this.icon = icon;
                this.description = description;
            }

            public string name { get; set; }
            public string icon { get; set; }
            public string description { get; set; }
        }

        void OnValidate()
        {
            // Only colliders already on Default are captured, so a child collider that sits on
            // Ignore Raycast during validation is never restored by Update.
            colliders = GetComponentsInChildren<Collider>().Where(z => z.gameObject.layer == LayerMask.NameToLayer("Default")).ToArray();
            
            _arrows = GetComponentsInChildren<Arrow>().Select(z => z.transform).ToList();
        }

        RadialMenuScript menu { get { return UIManager.radialMenu; } }

        internal List<Transform> arrows
        {
            get
            {
                // For an Item the list is rebuilt on every read, because Item.AddArrow can create
                // new Arrow children at runtime.
                if (GetComponent<Item>())
                {
                    _arrows = GetComponentsInChildren<Arrow>()?.Select(z => z.transform).ToList();
                }

                return _arrows;
            }
        }

        public virtual Transform Arrow(Transform relative)
        {
            // Picks the arrow whose position is closest to relative, for example the one 2 units
            // away over one 5 units away. It returns null when there are no arrows.
            return arrows.OrderBy(z => Vector3.Distance(relative.position, z.transform.position)).FirstOrDefault();
        }

        internal List<Button> GetButtons(out string defaultAction)
        {
            // Returns the live button list rather than a copy, so the caller sees later Enable and
            // Disable changes.
            defaultAction = this.defaultAction;
            return buttons;
        }

        public bool PerformDefaultAction()
        {
            // Sends "input <action> <object name>". For example, action "open" on object "Door"
            // becomes "input open Door". Returns false when no button is marked default.
            if (defaultAction != null)
            {
                ActionManager.WriteLine(string.Format("input {0} {1}", defaultAction, gameObject.name), false);

                return true;
            }

            return false;
        }

        public bool Enable(string name, string icon, string description, bool isDefault)
        {
            // Turns escape sequences such as \n in the incoming text into real characters.
            description = Regex.Unescape(description);

            // This runs before the duplicate check, so a repeated name can still become the
            // default even though no button is added.
            if (isDefault)
                defaultAction = name;

            // Button names are unique: a repeat returns false and keeps the first icon and
            // description.
            if (!buttons.Any(z => z.name.Equals(name)))
            {
                buttons.Add(new Button(name, icon, description));
                return true;
            }

            return false;
        }

        public bool Disable(string name)
        {
            var button = buttons.FirstOrDefault(z => z.name.Equals(name));

            if (button != null)
            {
                // Clearing the default along with its button stops PerformDefaultAction from
                // sending a command that no longer has a button.
                if (defaultAction == button.name)
                    defaultAction = null;

                buttons.Remove(button);

                return true;
            }

            return false;
        }
        public bool OpenIfActive(bool listMode = false)
        {
            // Both conditions are required: at least one button and the component itself enabled.
            if (active && enabled)
            {
                menu.Open(gameObject.name, buttons, listMode);
                return true;
            }
            return false;
        }

        public void OnDisable()
        {
            // Turns the outline off so a disabled component does not stay highlighted.
            Highlight(false);
        }

        public void OnMouseOver()
        {
            if (active && enabled && Renlavex.Controls.Input.isEnabled)
            {
                // Highlight is only called on a state change, so the child Outline scan does not
                // run on every hover frame.
                if (!highlighted)
                {
                    Highlight(true);
                }
            }
            else if (highlighted)
            {
                Highlight(false);
            }
        }

        public void OnMouseExit()
        {
            if (highlighted)
            {
                Highlight(false);
            }
        }

        private void Update()
        {
            if (active)
            {
                // Colliders on Ignore Raycast are skipped by physics raycasts, so an object
                // without buttons cannot be hit; adding a button puts them back on Default.
                foreach (var collider in colliders)
                {
                    if (collider.gameObject.layer == LayerMask.NameToLayer("Ignore Raycast"))
                    {
                        collider.gameObject.layer = LayerMask.NameToLayer("Default");
                    }
                }
            }
            else
            {
                foreach (var collider in colliders)
                {
                    if (collider.gameObject.layer == LayerMask.NameToLayer("Default"))
                    {
                        collider.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
                    }
                }
            }

            // Drops the highlight as soon as buttons run out or input is disabled, even while the
            // cursor stays on the object.
            if (!active || !Renlavex.Controls.Input.isEnabled)
            {
                if (highlighted)
                {
                    Highlight(false);
                }
            }
        }

        void Highlight(bool apply)
        {
            highlighted = apply;

            // Includes the Outline that RequireComponent places on this object, as well as any on
            // children.
            foreach (var renderer in GetComponentsInChildren<Outline>())
            {
                renderer.enabled = apply;
            }
        }
    }
}
