/*
 * Switches the scene to daytime in a single call. It sets the day skybox, swaps forest materials,
 * turns the day light on and the night light off, and toggles each Place's time-of-day children.
 */
using Renlavex.Entities;
using Renlavex.UI;
using System;
using UnityEngine;

namespace Renlavex.Actions
{
    [Serializable]
    public class SetDay : Action
    {
        public override string Name => "SetDay";
        public override int ArgumentCount => 0;

        protected override void OnStart()
        {
            UIManager uiManager = UIManager.uiManager;
            RenderSettings.skybox = uiManager.daySky;
            foreach (MeshRenderer r in UnityEngine.Object.FindObjectsOfType<MeshRenderer>())
            {
                // Only renderers whose shared material is the night forest asset are changed.
                // Every other material is left untouched.
                if (r.sharedMaterial == uiManager.nightForest)
                    r.material = uiManager.dayForest;

            }

            uiManager.DayLight.SetActive(true);
            uiManager.NightLight.SetActive(false);

            Place[] objects = UnityEngine.Object.FindObjectsOfType<Place>();
            foreach (Place a in objects)
            {
                Transform day = a.transform.Find("DayTime");
                Transform night = a.transform.Find("NightTime");

                // A missing child is skipped, so a Place may have only one of the DayTime and
                // NightTime variants.
                if (day)
                    day.gameObject.SetActive(true);
                if (night)
                    night.gameObject.SetActive(false);
            }

            Succeed();
        }
    }
}
