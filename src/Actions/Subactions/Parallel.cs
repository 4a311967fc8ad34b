/*
 * Wraps several actions behind a single status. The constructor joins the children's names with
 * commas into its only argument. OnStart hands each child the shared root and starts it, and
 * OnUpdate polls the children in array order each frame.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renlavex.Actions
{
    /// <summary>
    /// Subaction<br></br>
    /// Runs the given actions together and succeeds once all of them have succeeded;
    /// fails as soon as one of them fails, stopping the ones still running
    /// </summary>
    public sealed class Parallel : Subaction
    {
        private IEnumerable<Action> actions;

        public override string Name
        {
            get
            {
                return "Parallel";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 0;
            }
        }

        public Parallel(params Action[] actions) : base(IEnumarableExtension.ItemsToString(actions, ","))
        {
            this.actions = actions;
        }

        protected override void OnStart()
        {
            foreach (var action in actions)
            {
                action.root = root;
                action.Start();
            }
        }

        protected override void OnUpdate()
        {
            // Counts children that have already succeeded; a child that finishes during this
            // frame's Update call is counted on the next update.
            int count = 0;

            foreach (var action in actions)
            {
                // A child in any other state, such as Ready, is neither updated nor counted.
                switch (action.Status)
                {
                    case global::Renlavex.Actions.Status.Running:
                        action.Update();
                        break;
                    case global::Renlavex.Actions.Status.Succeeded:
                        count++;
                        break;
                    case global::Renlavex.Actions.Status.Failed:
                        // The first failed child in array order stops every child still running,
                        // and its message becomes this action's message.
                        StopRunningActions();
                        Fail(action.StatusMessage);
                        return;
                }
            }

            // With no children the count is 0 on the first update, so an empty Parallel succeeds
            // at once. With three children, two succeeded and one running, the count is 2 and it
            // keeps going.
            if (count == actions.Count())
            {
                Succeed();
            }
        }

        private void StopRunningActions()
        {
            foreach (var action in actions)
            {
                if (action.Status == global::Renlavex.Actions.Status.Running)
                {
                    action.Stop();
                }
            }
        }
    }
}
