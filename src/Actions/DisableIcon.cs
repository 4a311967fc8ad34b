/*
 * Turns off a named icon action on an entity and on its entry in the UI list. OnStart looks up the
 * scene object and asks its Interactable to disable the action, then does the same for the
 * matching UI list Transform. It succeeds only if neither disable call returned false.
 */
using System;
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using Renlavex.UI;
using UnityEngine;
using Renlavex.Subactions;

namespace Renlavex.Actions
{
    [Serializable]
    public class DisableIcon : Action
    {
        string actionName;
        GameObject target;
        string itemName;

        public override string Name
        {
            get
            {
                return "DisableIcon";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 2;
            }
        }

        [Arguments(typeof(string), typeof(Entity))]
        public DisableIcon(params string[] arguments) : base(arguments)
        {
            this.actionName = arguments[0];
            this.itemName = arguments[1];
        }

        protected override void OnStart()
        {
           this.target = Place.Find(itemName);
           Interactable interactable = target.Interactable();
            
            // A missing Interactable is not an error. Only a disable call that returns false fails
            // the action, and in that case the UI entry is left untouched.
            if (interactable != null && !interactable.Disable(actionName))
            {
                Fail(ErrorMessages.failedToDisable);
                return;
            }
            
           Transform itemTransform = UIManager.list.Find(itemName);
            
           if (itemTransform != null && !itemTransform.Interactable().Disable(actionName))
            {
                Fail(ErrorMessages.failedToDisable);
                return;
            }         
            Succeed();
        }
    }
}
