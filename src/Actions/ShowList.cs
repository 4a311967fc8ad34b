/*
 * Opens the list panel for an entity looked up by name, disables input and succeeds. An optional
 * second argument sets the displayed label; without it, the target object's name is used.
 */
using Renlavex.Entities;
using System.Linq;
using Renlavex.UI;
using UnityEngine;
using Renlavex.Controls;
using Input = Renlavex.Controls.Input;
using System;

namespace Renlavex.Actions
{
    public class ShowList : Action
    {
        GameObject target;
        string name;

        public override string Name => "ShowList";
        public override int ArgumentCount => 1;

        [Arguments(typeof(Entity), typeof(Optional<string>))]
        public ShowList(params string[] arguments) : base(arguments) { }

        protected override void OnStart()
        {
            // Place.Find resolves the first argument to a scene object.
            target = Place.Find(Arguments[0]);
            if (Arguments.Length > 1)
            {
                name = Arguments[1];
            }
            else
            {
                name = target.name;
            }
            ListScript s = UIManager.list;
            Input.isEnabled = false;
            // Only the part after the last dot is shown, so "Inn.Chest" becomes "Chest" and
            // "Chest" stays unchanged.
            var text = name.Contains(".") ? name.Substring(name.LastIndexOf('.') + 1) : name;
            s.GetComponent<ListScript>().Show(target, text);
            Succeed();
        }
    }
}
