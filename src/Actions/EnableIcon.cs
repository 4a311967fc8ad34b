/*
 * Adds an icon action to a named entity and mirrors it on the entity's UI list entry. The
 * constructor reads the action name, icon and entity name, plus an optional description and
 * default flag. OnStart enables the action on the scene Interactable and, only if that succeeds,
 * on the UI entry, ignoring the UI call's result.
 */
using System;
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using Renlavex.UI;
using UnityEngine;
using Renlavex.Subactions;
using Interactable = Renlavex.Entities.Interactable;

namespace Renlavex.Actions
{
    [Serializable]
    public class EnableIcon : Action
    {
        string actionName;
        string icon;
        string description = String.Empty;
        GameObject item;
        string itemName;
        bool defaultAction;

        public override string Name
        {
            get
            {
                return "EnableIcon";
            }
        }

        public override int ArgumentCount
        {
            get
            {
                return 3;
            }
        }

        [Arguments(typeof(string), typeof(string), typeof(Entity), typeof(Optional<string>), typeof(Optional<string>))]        
        public EnableIcon(params string[] arguments) : base(arguments)
        {
            this.actionName = arguments[0];
            this.icon = arguments[1];
            this.itemName = arguments[2];
            
            if(arguments.Length > 3)
            {
                description = arguments[3];
            }
            
            // Any fifth argument other than "false" in any letter case sets the default. For
            // example, "False" leaves it false, while "yes" or "true" sets it true.
            if(arguments.Length > 4 && !arguments[4].ToLower().Equals("false"))
            {
                defaultAction = true;
            }
        }

        protected override void OnStart()
        {
           Interactable interactable = Place.Find(itemName).Interactable();
            if (interactable != null && interactable.Enable(actionName, icon, description, defaultAction))
            {
                Transform itemTransform = UIManager.list.Find(itemName);
                if (itemTransform != null)
                {
                    itemTransform.Interactable().Enable(actionName, icon, description, defaultAction);
                }
                Succeed();
            }
            else
            {
                // Reached both when the entity has no Interactable and when its Enable call
                // returns false.
                Fail(ErrorMessages.iconAlreadyEnabled);
            }
        }
    }
}
