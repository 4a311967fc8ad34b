/*
 * Drives a character's look by switching child GameObjects on and off and by fading blendshapes.
 * Outfit and hair groups are serialized lists matched by enum value. Set(Outfits) hides the old
 * outfit's objects, shows the new ones, then runs Set(HairStyles) again so the outfit's hair rules
 * apply. Set(HairStyles) records what it showed in activeHairObject and activeFacialHair, which
 * Hide, HideFacialHair and SetColor read back. A coroutine moves expression weights step by step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Renlavex.Actions;
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex.Entities
{
    [Serializable]
    public class Customization : MonoBehaviour
    {
        [Header("Active Groups")]
        [SerializeField]
        private List<GameObject> activeFacialHair = new List<GameObject>();
        [SerializeField]
        private HairStyles activeHairStyle;
        [SerializeField]
        private GameObject activeHairObject;
        [SerializeField]
        private Outfits activeOutfit = Outfits.NAKED;

        [Space(10)]
        [Header("Mappings")]
        [SerializeField]
        private EyeColor eyeColor;

        [SerializeField]
        private SetHairColor.HairColors activeColor = SetHairColor.HairColors.BLACK;
        [SerializeField]
        private Expressions activeEx = Expressions.NEUTRAL;
        [SerializeField]
        private List<HairGroup> hairStyles = new List<HairGroup>();
        [SerializeField]
        private List<OutfitGroup> outfits = new List<OutfitGroup>();
        [SerializeField]
        private List<GameObject> blendshapeObjects = new List<GameObject>();

        [Serializable]
        public class HairGroup
        {
            public string name;
            public HairStyles style;

            public GameObject hair;

            public List<GameObject> facialHair = new List<GameObject>();

            /// <summary>
            /// style still holds its enum default at this point, so name starts as that member's
            /// name until Unity's serialized data overwrites both fields.
            /// </summary>
            public HairGroup()
            {
                name = style.ToString();
            }

            public bool hasFacialHair
            {
                get
                {
                    return facialHair.Count > 0;
                }
            }
        }

        [Serializable]
        public class OutfitGroup
        {
            public string name;
            public Outfits outfit;

            public List<GameObject> gameObjects;
        }

        /// <summary>
        /// Each member's ordinal is used directly as a blendshape index on every renderer in
        /// blendshapeObjects, so the mesh's blendshape order must match this order. NEUTRAL's index
        /// is never written; the face reaches NEUTRAL by fading the others out.
        /// </summary>
        public enum Expressions
        {
            ANGRY,
            DISGUSTED,
            SCARED,
            HAPPY,
            SAD,
            ASLEEP,
            SURPRISED,
            NEUTRAL
        }

        /// <summary>
        /// OnValidate runs in the editor, so eyeColor is only filled there and depends on the
        /// serialized value in play mode.
        /// </summary>
        private void OnValidate()
        {
            eyeColor = GetComponent<EyeColor>();
        }

        internal void Set(string expression)
        {
            // UpdateBlendshapes records the target when it starts, so a repeat request for the
            // same expression during a fade is ignored.
            if (expression == activeEx.ToString())
                return;

            // Halts any fade still running on this component, along with any other coroutine it
            // started, so two fades never write the same weights.
            StopAllCoroutines();
            StartCoroutine(UpdateBlendshapes(expression));
        }

        private IEnumerator UpdateBlendshapes(string expression)
        {
            // value raises the target shape and inverted caps the others. Each moves 5 per step
            // and is clamped, so both reach their ends on the 20th step and the loop stops.
            var max = 100;
            float value = 0;

            float inverted = max;
            var previous = activeEx;
            // Enum.Parse throws on a name that is not an Expressions member, before any weight
            // changes.
            activeEx = (Expressions)Enum.Parse(typeof(Expressions), expression);

            while (value < max || inverted > 0)
            {
                var expressionIndex = (int)Enum.Parse(typeof(Expressions), expression);
                var sadIndex = (int)Expressions.SAD;


                foreach (GameObject obj in blendshapeObjects)
                {
                    var face = obj.GetComponent<SkinnedMeshRenderer>();

                    // Going to NEUTRAL raises nothing; only the fade-out below runs.
                    if (expression != Expressions.NEUTRAL.ToString())
                    {
                        face.SetBlendShapeWeight(expressionIndex, value);

                        // SCARED is a blend: SAD rises at half strength, for example 25 when value
                        // is 50. It is left out of the fade-out below, so the fade does not pull
                        // it back down.
                        if (expression == Expressions.SCARED.ToString())
                            face.SetBlendShapeWeight(sadIndex, value / 2);
                    }

                    // Taking the Min with inverted only ever lowers a weight, so a shape already
                    // under the cap stays where it is. After 10 steps every other shape is at most
                    // 50.
                    foreach (int other in Enum.GetValues(typeof(Expressions)))
                        if (other != expressionIndex && other != (int)Expressions.NEUTRAL && (other != sadIndex || expression != Expressions.SCARED.ToString()))
                            face.SetBlendShapeWeight(other, Mathf.Min(inverted, face.GetBlendShapeWeight(other)));

                    // When leaving SCARED, SAD drops a further 5 each step unless SAD is the new
                    // target, in which case the ramp raises it instead.
                    if (previous == Expressions.SCARED)
                    {
                        if (expression != Expressions.SAD.ToString())
                            face.SetBlendShapeWeight(sadIndex, Mathf.Max(0, face.GetBlendShapeWeight(sadIndex) - 5));
                    }
                }

                // WaitForSecondsRealtime uses unscaled time, so the fade still advances while
                // Time.timeScale is zero.
                yield return new WaitForSecondsRealtime(.001f);

                value = value + 5;

                if (value > max)
                    value = max;

                inverted = inverted - 5;

                if (inverted < 0)
                    inverted = 0;
            }

            activeEx = (Expressions)Enum.Parse(typeof(Expressions), expression);
        }

        /// <summary>
        /// Matching is an exact, case-sensitive comparison with the enum member's name; an empty
        /// list gives false.
        /// </summary>
        internal bool OutfitExists(string outfit)
        {
            return outfits.Any(z => z.outfit.ToString().Equals(outfit));
        }

        internal bool HairStyleExists(string hairStyle)
        {
            return hairStyles.Any(z => z.style.ToString().Equals(hairStyle));
        }


        public void Set(Outfits name)
        {
            // Hide(Outfits) does nothing for an outfit without a group, such as the initial NAKED
            // value when no NAKED group is listed.
            Hide(activeOutfit);

            // First throws if no group lists this outfit.
            var o = outfits.First(z => z.outfit.Equals(name));

            foreach (GameObject obj in o.gameObjects)
            {
                obj.SetActive(true);
            }

            activeOutfit = name;

            // Reapplying the current hair style lets the new outfit's hood and hidden-hair rules
            // take effect.
            Set(activeHairStyle);
        }

        public void Set(HairStyles name)
        {
            var group = hairStyles.First(z => z.style.Equals(name));

            List<string> noHoodOutfits = new List<string>();
            noHoodOutfits.Add("priest");
            noHoodOutfits.Add("warlock");

            List<string> hideHairOutfits = new List<string>();
            hideHairOutfits.Add("bandit");
            hideHairOutfits.Add("heavyarmour");

            // These outfits hide all hair, but the requested style is still recorded. The next
            // Set(Outfits) with another outfit then restores it through Set(activeHairStyle).
            if (hideHairOutfits.Contains(activeOutfit.ToString().ToLower()))
            {
                Hide(activeHairStyle);
                HideFacialHair();
                activeHairStyle = name;
                return;
            }

            // SHAVED only removes facial hair and keeps the head hair. BALD removes head hair
            // whether or not its group has a hair object.
            if (!group.style.Equals(HairStyles.SHAVED) && (group.hair || group.style.Equals(HairStyles.BALD)))
            {
                Hide(activeHairStyle);
            }

            // In the same way, BALD keeps the current facial hair, and SHAVED clears it even
            // without beard objects of its own.
            if (!group.style.Equals(HairStyles.BALD) && (group.hasFacialHair || group.style.Equals(HairStyles.SHAVED)))
            {
                HideFacialHair();
            }

            // With a priest or warlock outfit the hair object is not shown, and activeHairObject
            // keeps its earlier value.
            if (group.hair && !noHoodOutfits.Contains(activeOutfit.ToString().ToLower()))
            {
                activeHairObject = group.hair;
                group.hair.SetActive(true);
            }

            // The facial hair objects are collected so that HideFacialHair and SetColor can reach
            // them later.
            foreach (GameObject obj in group.facialHair)
            {
                activeFacialHair.Add(obj);
                obj.SetActive(true);
            }

            // The stored color is applied again so that newly shown hair matches it.
            Color color = SetHairColor.GetColor(activeColor);

            SetColor(color, activeColor);

            activeHairStyle = name;
        }

        /// <summary>
        /// The argument is not read. Whatever activeHairObject points at is deactivated, and the
        /// field keeps its reference.
        /// </summary>
        void Hide(HairStyles hairStyle)
        {
            if (activeHairObject)
            {
                activeHairObject.SetActive(false);
            }
        }

        void Hide(Outfits outfit)
        {
            var o = outfits.FirstOrDefault(z => z.outfit.Equals(outfit));

            if (o != null)
            {
                foreach (GameObject obj in o.gameObjects)
                {
                    obj.SetActive(false);
                }
            }
        }

        public void HideFacialHair()
        {
            foreach (var obj in activeFacialHair)
            {
                obj.SetActive(false);
            }

            activeFacialHair.Clear();
        }

        public void SetColor(Color color, SetHairColor.HairColors colorName)
        {
            activeColor = colorName;

            // Copying the list means adding the head hair below leaves activeFacialHair unchanged.
            var hairAssets = new List<GameObject>(activeFacialHair);

            if (activeHairObject)
            {
                hairAssets.Add(activeHairObject);
            }

            foreach (GameObject obj in hairAssets)
            {
                var renderer = obj.GetComponent<Renderer>();
                // Reading materials gives this renderer its own material instances, so recoloring
                // leaves other objects that share the asset alone. An object without a Renderer
                // throws here.
                var material = renderer.materials[0];

                material.color = color;

                renderer.material = material;
            }
        }

        /// <summary>
        /// Passes the choice on to the EyeColor component that OnValidate stored.
        /// </summary>
        public void SetColor(SetEyeColor.EyeColors colorName)
        {
            eyeColor.Set(colorName);
        }
    }
}
