/*
 * Empties the UI list if one exists. The action succeeds either way, so a missing list never halts
 * the sequence.
 */
using Renlavex.UI;
using UnityEngine;

namespace Renlavex.Actions
{
    public class ClearList : Action
    {
        public override string Name => "ClearList";
        public override int ArgumentCount => 0;

        protected override void OnStart()
        {
            ListScript list = UIManager.list;
            if (list)
            {
                list.GetComponent<ListScript>().Clear();
            }

            Succeed();
        }
    }
}
