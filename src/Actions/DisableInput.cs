/*
 * Turns off player input globally by clearing the static Input.isEnabled flag and succeeds in the
 * same call, so it never stays running. It takes no arguments, and EnableInput reverses it.
 */
using System;
using Renlavex.Controls;
using Renlavex.Entities;
using Renlavex.Extensions;
using Renlavex.UI;
using UnityEngine;
using Input = Renlavex.Controls.Input;
using Renlavex.Subactions;

namespace Renlavex.Actions
{
    [Serializable]
    public class DisableInput : Action
    {
        public override string Name
        {
            get
            {
                return "DisableInput";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 0;
            }
        }

        protected override void OnStart()
        {
            Input.isEnabled = false;         
            Succeed();
        }
    }
}
