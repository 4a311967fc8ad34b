/*
 * Hides the list panel and gives input back to the player, succeeding in the same call that starts
 * it.
 */
using System;
using Renlavex.UI;
using Renlavex.Controls;

namespace Renlavex.Actions
{
    [Serializable]
    public class HideList : Action
    {
        public override string Name => "HideList";
        public override int ArgumentCount => 0;

        protected override void OnStart()
        {
            ListScript list = UIManager.list;
            // Turns back on the input that ShowList turned off.
            Input.isEnabled = true;
            list.GetComponent<ListScript>().Hide();
            Succeed();
        }
    }
}
