/*
 * Succeeds once a given number of seconds has passed since it started. With no argument, or with
 * one that does not parse, the duration is 0.
 */
namespace Renlavex.Actions
{
    using UnityEngine;
    using Renlavex.Controls;

    public class Wait : Action
    {
        private float duration;
        private float time;

        public override string Name => "Wait";
        public override int ArgumentCount => 0;

        public Wait(params string[] args)
            : base(args)
        {
            // On a parse failure, TryParse writes 0 to duration.
            if (args.Length != 0) float.TryParse(args[0], out duration);
        }

        /// <summary>
        /// Converts the duration to an absolute deadline in game time.
        /// </summary>
        protected override void OnStart() => time = Time.time + duration;

        protected override void OnUpdate()
        {
            // time stays 0 until OnStart has run. The strict comparison means success comes on the
            // first update after the deadline has passed.
            if (Status == Status.Running && time > 0 && time < Time.time)
            {
                Succeed();
            }
        }
    }
}
