/*
 * Adds a named entry to the UI list, and when a scene object with that name has interaction
 * buttons, copies those buttons onto the new list item. The action fails when there is no list or
 * when the list rejects the name as a duplicate.
 */
using Renlavex.Entities;
using Renlavex.Extensions;
using Renlavex.UI;
using UnityEngine;

namespace Renlavex.Actions
{
    public class AddToList : Action
    {
        private string objName;
        private string description = string.Empty;

        public override string Name => "AddToList";

        public override int ArgumentCount => 1;

        [Arguments(typeof(Entity))]
        public AddToList(params string[] arguments) : base(arguments)
        {
            objName = arguments[0];
            // The second argument is an optional description. Without it, the description stays
            // empty.
            if (arguments.Length > 1)
            {
                description = arguments[1];
            }
        }

        protected override void OnStart()
        {
            ListScript list = UIManager.list;
            if (list)
            {
                // Add returns null when the name is already in the list, and that null becomes a
                // failure.
                GameObject newItem = list.GetComponent<ListScript>().Add(objName, description);
                if (newItem == null)
                {
                    Fail("The specified argument already exists in the list");
                    return;
                }

                GameObject item = Place.Find(objName);
                if (item != null)
                {
                    Interactable interactable = item.Interactable();
                    if (interactable != null)
                    {
                        // Each button keeps its name, icon and description. Only the button
                        // matching the source's selected button is marked selected.
                        interactable.GetButtons(out string selectedButton).ForEach(button => {
                            newItem.Interactable().Enable(button.name, button.icon, button.description, button.name == selectedButton);
                        });
                    }
                }

                Succeed();
            }
            else
            {
                Fail();
            }
        }
    }
}
