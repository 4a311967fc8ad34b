/*
 * Turns player input back on by setting the static Input flags for visibility and enabled state,
 * then succeeds in the same call. It is the counterpart of DisableInput, which only clears
 * isEnabled.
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
    public class EnableInput : Action
    {
        public override string Name
        {
            get
            {
                return "EnableInput";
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
            Input.isVisible = true;
            Input.isEnabled = true;
            Succeed();
        }
    }
}
