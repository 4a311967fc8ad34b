namespace Renlavex.Actions
{
    /// <summary>
    /// Subaction<br></br>
    /// Takes in two actions. <br></br>First one is the key, the second one is optional.<br></br>
    /// Once the key action has succeeded or failed, this action does the same while stopping the optional action if it is still running.
    /// </summary>
    public class SucceedOn : Subaction
    {
        private Action key, optional;

        public override string Name
        {
            get
            {
                return "SucceedOn";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Both actions are formatted in the base call, so neither may be null.
        /// </summary>
        public SucceedOn(Action key, Action optional) : base(key.ToString(), optional.ToString())
        {
            this.key = key;
            this.optional = optional;
        }

        protected override void OnStart()
        {
            // Both nested actions share this action's root before they start.
            key.root = root;
            optional.root = root;

            // Both start together, the key first.
            key.Start();
            optional.Start();
        }

        protected override void OnUpdate()
        {
            // Only the key decides the outcome; the optional action's result is never read.
            if (key.Status == global::Renlavex.Actions.Status.Succeeded)
            {
                if (optional.Status == global::Renlavex.Actions.Status.Running)
                {
                    // The optional action is stopped before finishing so it does not outlive this
                    // action.
                    optional.Stop();
                }

                Succeed();
            }
            else if (key.Status == global::Renlavex.Actions.Status.Failed)
            {
                if (optional.Status == global::Renlavex.Actions.Status.Running)
                {
                    optional.Stop();
                }

                Fail(key.StatusMessage);
            }
            else
            {
                // While the key is undecided, each action is updated only while it is Running.
                if (key.Status == global::Renlavex.Actions.Status.Running)
                {
                    key.Update();
                }

                if (optional.Status == global::Renlavex.Actions.Status.Running)
                {
                    optional.Update();
                }
            }
        }
    }
}
