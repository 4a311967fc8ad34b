/*
 * Walks a standing character toward a target named in the story arguments, then stops once it has
 * settled. The constructor resolves the target and rejects an item that sits on no surface.
 * OnStart resolves the character, picks the exact spot to walk to and sets the starting run value.
 * OnUpdate then moves and turns the character a little each frame until it settles or a frame cap
 * is reached. Normalize turns a distance into the 0 to 1 run value that both OnStart and OnUpdate
 * pass to the character animation.
 */
using Renlavex.Entities;
using System;
using UnityEngine;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
    /// <summary>
    ///     Subaction <br></br>
    ///     Tells the character in question to move towards an object, specifiable within the .story file<br></br>
    /// </summary>
    public class Align : global::Renlavex.Actions.Action
    {
        private const float minDistance = 0.005f; // the lower this value is, the lower the character will stop from the destionation
        private const float maxDistance = 0.5f; // higher values means the character will stop running and only walk

        protected Transform target;
        protected Transform targetPosition;
        protected Character character;
        private int updateCounter = 0;
        /// <summary>
        /// Frame cap for OnUpdate, counted through updateCounter, so the walk ends even if the
        /// character never settles.
        /// </summary>
        private int maxUpdates = 50;

        public override string Name { get { return "Align"; } }
        public override int ArgumentCount { get { return 2; } }

        [Arguments(typeof(Character), typeof(IPosition))]
        public Align(params string[] args) : base(args)
        {

            // The target is resolved in the constructor, so an invalid item target raises
            // ActionArgumentException when the action is built rather than when it starts.
            target = Place.Find(args[1]).transform;
            Item item = null;

            if (target.gameObject.Item() is Item it && it != null)
                item = it;

            // Only an item target is checked; characters and other objects pass without needing a
            // surface.
            if (item && item.Surface == null)
            {
                throw new ActionArgumentException(this,
                    "Item must be already placed on a surface", args[1]);
            }
        }

        protected override void OnStart()
        {
            character = Place.Find(Arguments[0]).Character();

            // A character that is not standing, or a target character that is not standing, ends
            // the action at once as a success without moving anyone.
            if (!character.Standing)
            {
                Succeed();
                return;
            }
            else if (target.Character() && !target.Character().Standing)
            {
                Succeed();
                return;
            }

            // The spot to walk to is chosen in this order: the ground spot of the target's
            // position on a parent surface, then an arrow the interactable picks for this
            // character, then the entity's default position, and finally the target transform
            // itself.
            Surface surface = target.GetComponentInParent<Surface>();
            SurfacePosition surfacePosition;
            if (surface && (surfacePosition = surface.GetPosition(target)))
            {
                targetPosition = surfacePosition.GetGroundPosition(character.transform);
            }
            else if (target.Interactable())
            {
                if (target.Interactable().arrows.Count > 0)
                {
                    targetPosition = target.Interactable().Arrow(character.transform);
                }
                else
                {
                    if (target.Entity())
                        targetPosition = target.Entity().DefaultPosition;
                }
            }
            else
            {
                targetPosition = target;
            }
            // The first run value comes from the straight-line distance; for example, 0.2525 units
            // gives (0.2525 - 0.005) / 0.495 = 0.5.
            float distance = Vector3.Distance(character.transform.position, targetPosition.position);
            character.animation.Run(Normalize(distance));
        }

        protected override void OnUpdate()
        {
            // A paused game (time scale zero) fails the action instead of waiting.
            if ((Time.timeScale == 0))
            {
                Fail();
                return;
            }

            if (Status == global::Renlavex.Actions.Status.Running)
            {
                // Post-increment: the check sees 0 on the first update, so 50 movement updates run
                // and the 51st stops the run animation and succeeds.
                if (updateCounter++ >= maxUpdates)
                {
                    character.animation.Run(0F);
                    Succeed();
                    return;
                }

                Vector3 originalPosition = character.transform.position;

                // The destination keeps the character's own height, so movement happens only in
                // the horizontal plane.
                Vector3 destination = new Vector3(targetPosition.position.x, character.transform.position.y, targetPosition.position.z);
                // Each frame moves 2·deltaTime of the remaining gap, about a thirtieth at 60 fps,
                // so the steps shrink as the character closes in.
                character.transform.position = Vector3.Lerp(character.transform.position, destination, 2F * Time.deltaTime);

                // Distance covered in this frame, not the distance still left to the destination.
                float newDist = Vector3.Distance(character.transform.position, originalPosition);

                float originY = character.transform.eulerAngles.y;
                float lerpValue = Mathf.Min(6F * Time.deltaTime, 1F);
                character.transform.rotation = Quaternion.Lerp(character.transform.rotation, targetPosition.rotation, lerpValue);
                // Keeps only the y and w components, so the character's rotation stays about the
                // vertical axis.
                character.transform.rotation = new Quaternion(0F, character.transform.rotation.y, 0F, character.transform.rotation.w);
                // Settled when this frame's step is under 0.2 units and the rotation step left the
                // yaw exactly unchanged.
                if (newDist < 0.2f && (character.transform.eulerAngles.y == originY))
                {
                    character.animation.Run(0F);
                    Succeed();
                    return;
                }

                // updateCounter has already been incremented, so the run value is refreshed on
                // every second update.
                if (updateCounter % 2 == 0)
                {
                    character.animation.Run(Normalize(newDist));
                }
            }
        }


        /// <summary>
        /// Maps a distance to a run value: under 0.005 gives 0.001, over 0.5 gives 1, and values
        /// between follow a linear ramp, so 0.2525 maps to 0.5.
        /// </summary>
        private float Normalize(float distance)
        {
            if (distance < minDistance)
            {
                return 0.001F;
            }
            else if (distance > maxDistance)
            {
                return 1F;
            }
            else
            {
                return Math.Min(1F, (distance - minDistance) / (maxDistance - minDistance));
            }
        }

    }
}
