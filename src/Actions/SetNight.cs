/*
 * Switches the scene to night in a single call. It sets the night skybox, swaps forest materials,
 * turns the night light on and the day light off, and toggles each Place's time-of-day children.
 */
using Renlavex.Entities;
using Renlavex.UI;
using System;
using UnityEngine;

namespace Renlavex.Actions
{
    [Serializable]
    public class SetNight : Action
    {
        public override string Name => "SetNight";
        public override int ArgumentCount => 0;

        protected override void OnStart()
        {
            UIManager uiManager = UIManager.uiManager;
            RenderSettings.skybox = uiManager.nightSky;
            foreach (MeshRenderer r in UnityEngine.Object.FindObjectsOfType<MeshRenderer>())
            {
                // Only renderers whose shared material is the day forest asset are changed. Every
                // other material is left untouched.
                if (r.sharedMaterial == uiManager.dayForest)
                    r.material = uiManager.nightForest;

            }
            uiManager.DayLight.SetActive(false);
            uiManager.NightLight.SetActive(true);

            Place[] objects = UnityEngine.Object.FindObjectsOfType<Place>();
            foreach (Place a in objects)
            {
                Transform day = a.transform.Find("DayTime");
                Transform night = a.transform.Find("NightTime");

                // A missing child is skipped, so a Place may have only one of the DayTime and
                // NightTime variants.
                if (day)
                    day.gameObject.SetActive(false);
                if (night)
                    night.gameObject.SetActive(true);
            }

            Succeed();
        }
    }
}
