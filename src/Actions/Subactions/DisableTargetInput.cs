/*
 * Turns off global player input while the named character is the camera target, and succeeds at
 * once. Stopping the action turns input back on under the same check, so the two changes pair up
 * around one run.
 */
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex.Actions
{
    public class DisableTargetInput : Subaction
    {
        public override string Name
        {
            get
            {
                return "DisableTargetInput";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 0;
            }
        }

        [Arguments(typeof(Entity))]
        public DisableTargetInput(params string[] arguments) : base(arguments)
        {
        }

        private Character character;
        private GameObject characterObj;

        protected override void OnStart()
        {
            // An unknown name gives a null character, and input is then left untouched both here
            // and in OnStop.
            character = Place.Find(Arguments[0])?.Character();
    
            // Input changes only when this character is the current camera target; for any other
            // character it stays as it is.
            if (character && CameraControl.Target != null && CameraControl.Target.Equals(character))
            {
                global::Renlavex.Controls.Input.isEnabled = false;
            }

            Succeed();
        }

        protected override void OnStop()
        {
            // The camera target is checked again at stop time, so input is restored only if the
            // character is still the target.
            if (character && CameraControl.Target != null && CameraControl.Target.Equals(character))
            {
                global::Renlavex.Controls.Input.isEnabled = true;
            }
        }
    }
}
