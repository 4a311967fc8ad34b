/*
 * Shows the narration panel and disables input, succeeding at once. Stopping the action hides the
 * panel and turns input back on, reversing OnStart.
 */
using Renlavex.UI;
using Renlavex.Controls;
using System;

namespace Renlavex.Actions
{
    [Serializable]
    public class ShowNarration : Action
    {
        public override string Name => "ShowNarration";
        public override int ArgumentCount => 0;

        protected override void OnStart()
        {
            UIManager.narration.gameObject.SetActive(true);
            Input.isEnabled = false;
            Succeed();
        }

        protected override void OnStop()
        {
            UIManager.narration.gameObject.SetActive(false);
            Input.isEnabled = true;
        }
    }
}
