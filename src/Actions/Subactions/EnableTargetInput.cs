/*
 * Turns global player input back on when the named character is the camera target, and succeeds at
 * once. Stopping the action disables input again under the same check, mirroring
 * DisableTargetInput.
 */
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex.Actions
{
    public class EnableTargetInput : Subaction
    {
        public override string Name
        {
            get
            {
                return "EnableTargetInput";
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
        public EnableTargetInput(params string[] arguments) : base(arguments)
        {
        }

        private Character character;
        protected override void OnStart()
        {
            // An unknown name gives a null character, so neither OnStart nor OnStop changes input.
            character = Place.Find(Arguments[0])?.Character();

            if (character && CameraControl.Target != null && CameraControl.Target.Equals(character))
            {
                global::Renlavex.Controls.Input.isEnabled = true;
            }

            Succeed();
        }

        protected override void OnStop()
        {
            // The camera target is checked again here, so input is disabled only if the character
            // is still the target when the action stops.
            if (character && CameraControl.Target != null && CameraControl.Target.Equals(character))
            {
                global::Renlavex.Controls.Input.isEnabled = false;
            }
        }
    }
}
