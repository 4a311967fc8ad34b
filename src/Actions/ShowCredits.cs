/*
 * Shows the credits panel, disables player input, and succeeds at once. Stopping the action hides
 * the credits again and re-enables input.
 */
using Renlavex.UI;
using Renlavex.Controls;
using System;

namespace Renlavex.Actions
{
    [Serializable]
    public class ShowCredits : Action
    {
        public override string Name => "ShowCredits";
        public override int ArgumentCount => 0;

        protected override void OnStart()
        {
            UIManager.credits.gameObject.SetActive(true);
            Input.isEnabled = false;
            Succeed();
        }

        protected override void OnStop()
        {
            UIManager.credits.gameObject.SetActive(false);
            Input.isEnabled = true;
        }
    }
}
