/*
 * Replaces the credits text with the argument after turning escape sequences into real characters.
 */
using System;
using System.Text.RegularExpressions;
using Renlavex.UI;
using UnityEngine;

namespace Renlavex.Actions
{
    [Serializable]
    public class SetCredits : Action
    {
        private string target;

        public override string Name => "SetCredits";
        public override int ArgumentCount => 1;

        public SetCredits(params string[] arguments) : base(arguments)
        {
            // A null argument becomes an empty string, so the credits are blanked instead of
            // receiving null.
            target = arguments[0] ?? string.Empty;
        }

        protected override void OnStart()
        {
            // Regex.Unescape turns a literal backslash-n in the script into a line break.
            target = Regex.Unescape(target);
            UIManager.credits.SetContent(target);
            Succeed();
        }
    }
}
