/*
 * Stops the running application as soon as this action starts.
 */
using System;

using Renlavex.Controls;



namespace Renlavex.Actions {
    [Serializable]
    public class Quit : Action {

        public override string Name => "Quit";
        public override int ArgumentCount => 0;


        public Quit() : base() {
        }

        protected override void OnStart() {
            this.Close();
        }

        /// <summary>
        /// Calls Application.Quit directly; the action sets no success state of its own.
        /// </summary>
        protected void Close() {
            UnityEngine.Application.Quit();
        }

    }

}
