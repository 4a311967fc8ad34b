/*
 * Sets the menu title to the argument and succeeds at once. Escapes such as a tab or newline are
 * turned into their characters before the text reaches the menu.
 */
using System;
using System.Text.RegularExpressions;
using Renlavex.UI;
using UnityEngine;

namespace Renlavex.Actions
{
    [Serializable]
    public class SetTitle : Action
    {
        private string target;

        public override string Name => "SetTitle";
        public override int ArgumentCount => 1;

        public SetTitle(params string[] arguments) : base(arguments)
        {
            // A null argument is stored as an empty string.
            target = arguments[0] ?? string.Empty;
        }

        protected override void OnStart()
        {
            target = Regex.Unescape(target);
            UIManager.menu.SetTitle(target);
            Succeed();
        }
    }
}
