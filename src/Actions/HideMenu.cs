/*
 * Hides the menu and re-enables input at once. Stopping the action reverses both, making the menu
 * visible and turning input off.
 */
using System;
using Renlavex.UI;
using Renlavex.Controls;

namespace Renlavex.Actions
{
    [Serializable]
    public class HideMenu : Action
    {
        public override string Name => "HideMenu";
        public override int ArgumentCount => 0;

        protected override void OnStart()
        {
            UIManager.menu.gameObject.SetActive(false);
            Input.isEnabled = true;
            Succeed();
        }

        protected override void OnSucceed()
        {
            // The menu contents are refreshed only once ShowMenu has set its shown flag, which
            // nothing shown here resets.
            if (ShowMenu.shown)
            {
                UIManager.menu.UpdateMenu();
            }
        }

        protected override void OnStop()
        {
            UIManager.menu.gameObject.SetActive(true);
            Input.isEnabled = false;
        }
    }
}
