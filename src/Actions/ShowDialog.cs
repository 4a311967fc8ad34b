/*
 * Shows the dialog box and disables input, succeeding at once. When the action is stopped, it
 * hides the box and turns input back on, undoing OnStart.
 */
using System;
using Renlavex.UI;
using Renlavex.Controls;

namespace Renlavex.Actions
{
    [Serializable]
    public class ShowDialog : Action
    {
        public override string Name => "ShowDialog";
        public override int ArgumentCount => 0;

        protected override void OnStart()
        {
            DialogueScript dialog = UIManager.dialog;
            // Input stays off while the dialog is visible.
            Input.isEnabled = false;
            dialog.Show(true);
            Succeed();
        }

        protected override void OnStop()
        {
            DialogueScript dialog = UIManager.dialog;
            Input.isEnabled = true;
            dialog.Show(false);
        }

    }
}
