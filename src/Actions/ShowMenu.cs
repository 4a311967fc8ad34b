/*
 * Shows the menu and disables input, succeeding at once. Stopping hides the menu again and turns
 * input back on.
 */
using System;
using Renlavex.UI;
using Renlavex.Controls;

namespace Renlavex.Actions
{
    [Serializable]
    public class ShowMenu : Action
    {
        public override string Name => "ShowMenu";
        public override int ArgumentCount => 0;

        /// <summary>
        /// Set on every show and never reset in this file. HideMenu reads it to decide whether to
        /// refresh the menu.
        /// </summary>
        public static bool shown = false;

        protected override void OnStart()
        {
            UIManager.menu.gameObject.SetActive(true);
            Input.isEnabled = false;
            shown = true;
            Succeed();
        }

        protected override void OnSucceed()
        {
            // The first successful ShowMenu marks ActionManager as started; later runs leave it
            // unchanged.
            if(!ActionManager.Started)
            {
                ActionManager.Started = true;
            }
        }


        protected override void OnStop()
        {
            UIManager.menu.gameObject.SetActive(false);
            Input.isEnabled = true;
        }
    }
}
