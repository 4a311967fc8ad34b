namespace Renlavex.Actions {

    /// <summary>
    /// Where an action is in its life: every action starts Ready, runs, then either succeeds or fails.
    /// </summary>
    public enum Status {
        Ready,
        Running,
        Succeeded,
        /// <summary>
        /// MultiAction moves on at Succeeded and stops earlier steps at Failed.
        /// </summary>
        Failed
    }

}
