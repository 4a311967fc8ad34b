/*
 * Runs one of two actions, picked when the Conditional is constructed, and then mirrors that
 * action's result. The condition and the chosen factory are evaluated in the constructor, so the
 * action exists before the Conditional starts. OnStart hands it the shared root and starts it, and
 * OnUpdate forwards updates and the result.
 */
using System;

namespace Renlavex.Actions
{
    public class Conditional : Subaction
    {
        private Action action;

        public override string Name
        {
            get
            {
                return "Conditional";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 2;
            }
        }

        public Conditional(bool condition, Func<Action> conditionTrue, Func<Action> conditionFalse = null) : base(
                condition.ToString(), "conditional")
        {
            // A false condition with no conditionFalse factory leaves action null, and OnStart
            // treats that as an immediate success.
            if (!condition)
            {
                if (conditionFalse != null) action = conditionFalse();
            }
            else
            {
                action = conditionTrue();
            }
        }

        protected override void OnStart()
        {
            if (action == null)
            {
                Succeed();
                return;
            }

            // The child shares this action's root before it starts.
            action.root = root;

            action.Start();
        }

        protected override void OnUpdate()
        {
            if (Status == global::Renlavex.Actions.Status.Running)
            {
                switch (action.Status)
                {
                    case global::Renlavex.Actions.Status.Running:
                        action.Update();
                        break;
                    case global::Renlavex.Actions.Status.Succeeded:
                        Succeed();
                        break;
                    case global::Renlavex.Actions.Status.Failed:
                        Fail(action.StatusMessage);
                        break;
                }
            }
        }

        protected override void OnStop()
        {
            // Null-conditional because no action exists when the false branch had no factory.
            action?.Stop();
        }
    }
}
