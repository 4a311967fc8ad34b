/*
 * Removes the named entry from the list panel and succeeds at once. The name is the single script
 * argument.
 */
using Renlavex.Entities;
using Renlavex.UI;
using UnityEngine;

namespace Renlavex.Actions
{
    public class RemoveFromList : Action
    {
        private string objName;

        public override string Name => "RemoveFromList";

        public override int ArgumentCount => 1;

        public RemoveFromList(params string[] arguments) : base(arguments)
        {
            // The name is stored at construction, so OnStart only has to pass it to
            // ListScript.Remove.
            objName = arguments[0];
        }

        protected override void OnStart()
        {
             UIManager.list.GetComponent<ListScript>().Remove(objName);
             Succeed();
        }
    }
}
