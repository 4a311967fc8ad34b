/*
 * Appends one line of text to the dialog box and succeeds at once. The text gets no escape
 * processing.
 */
using System;
using Renlavex.UI;
using UnityEngine;

namespace Renlavex.Actions
{
    [Serializable]
    public class SetDialog : Action
    {
        public override string Name => "SetDialog";
        public override int ArgumentCount => 1;

        private string msg;

        public SetDialog(params string[] arguments) : base(arguments) 
        {
            // A null argument is stored as an empty string, so the dialog receives an empty line
            // instead of null.
            msg = arguments[0] ?? string.Empty;
        }

        protected override void OnStart()
        {
            UIManager.dialog.AddLine(msg);
            Succeed();
        }
    }
}
