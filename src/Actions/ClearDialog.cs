/*
 * Empties the dialog box, if UIManager has one assigned, and finishes at once without taking
 * arguments.
 */
using Renlavex.UI;

namespace Renlavex.Actions
{
    public class ClearDialog : Action
    {
        public override string Name => "ClearDialog";
        public override int ArgumentCount => 0;

        protected override void OnStart()
        {
            UIManager.dialog?.Clear();
            Succeed();
        }
    }
}
