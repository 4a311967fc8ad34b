/*
 * Writes the argument, with its escape sequences resolved, into the narration panel's text and
 * succeeds at once.
 */
using System;
using System.Text.RegularExpressions;
using Renlavex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Renlavex.Actions
{
    [Serializable]
    public class SetNarration : Action
    {
        private string target;

        public override string Name => "SetNarration";
        public override int ArgumentCount => 1;

        public SetNarration(params string[] arguments) : base(arguments)
        {
            target = arguments[0] ?? string.Empty;
        }

        protected override void OnStart()
        {
            GameObject narration = UIManager.narration;
            target = Regex.Unescape(target);
            // Requires the narration object to have a Parchment child that contains a Text child
            // carrying a UI Text component.
            narration.transform.Find("Parchment").Find("Text").GetComponent<Text>().text = target;
            Succeed();
        }
    }
}
