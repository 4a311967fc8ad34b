/*
 * Resets input and stops the action manager as soon as this action starts.
 */
using System;

using Renlavex.Controls;



namespace Renlavex.Actions {

    [Serializable]
    public class Reset : Action {

        public override string Name => "Reset";
        public override int ArgumentCount => 0;


        
        public Reset() : base() {

        }

        protected override void OnStart() {
            Input.Reset();

            ActionManager.Stop();
        }

        /// <summary>
        /// Overridden with an empty body, so success runs no code of its own.
        /// </summary>
        protected override void OnSucceed() {

        }

    }

}
