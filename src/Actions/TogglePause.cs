/*
 * Pauses or resumes game time by switching Time.timeScale, then succeeds.
 */
using System;
using Renlavex.Controls;
using UnityEngine;

namespace Renlavex.Actions
{
    [Serializable]
    public class TogglePause : Action
    {
        public override string Name => "TogglePause";
        public override int ArgumentCount => 0;

        protected override void OnStart()
        {
            // Only a scale of exactly 0 resumes to 1; any other scale, such as 0.5, becomes 0.
            Time.timeScale = Time.timeScale == 0 ? 1 : 0;
            Succeed();
        }
    }
}
