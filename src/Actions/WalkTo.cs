/*
 * Moves characters on foot, either to a named target in their current place (WalkTo) or to
 * explicit coordinates (WalkToSpot). Both treat controls.destination as an ownership slot: they
 * drive movement only while it is empty or points at their own target, and they clear it on
 * wrap-up. Each update reissues TryMoveTo, whose completion callback sets canSucceed, and success
 * needs both that flag and being within a distance threshold. Messenger "stopped walking" messages
 * count toward a blocked-path failure, and keyboard input fails the action.
 */
namespace Renlavex.Actions
{
    using Renlavex.Api;
    using Renlavex.Controls;
    using Renlavex.Entities;
    using Renlavex.Extensions;
    using UnityEngine;

    [System.Serializable]
    public class WalkTo : Renlavex.Actions.Action
    {
        private Character character;
        private GameObject target, originalTarget;
        private bool listening;
        private bool canSucceed;
        /// <summary>
        /// Number of stall messages tolerated. stopCounter climbs from 0 to 5 on the first five,
        /// and the sixth one fails the action.
        /// </summary>
        private const int stopThreshold = 5;
        private int stopCounter;

        public override string Name { get => "WalkTo"; }
        public override int ArgumentCount { get => 2; }

        /// <summary>
        /// Base arrival distance, in world units, measured on the horizontal plane.
        /// </summary>
        private const float DISTANCETHRESHOLD = 0.05f;

        [Arguments(typeof(Character), typeof(Entities.IPosition))]
        public WalkTo(params string[] arguments)
            : base(arguments)
        {
            character = Renlavex.Entities.Place.Find(arguments[0]).Character();
            // The two-argument Find searches only the character's current place, so an object with
            // the same name elsewhere does not count.
            target = Renlavex.Entities.Place.Find(arguments[1], character.CurrentPlace);
            if (!target)
            {
                throw new ActionArgumentException(this, "Target must be in the same place as the character", arguments[1]);
            }
        }

        /// <summary>
        /// Get the y of theargument equal to 0f. 
        /// </summary>
        /// <param name="t">Argument</param>
        /// <returns></returns>
        public Vector3 ZeroY(Vector3 t) => new Vector3(t.x, 0.0f, t.z);

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the middle term means "has a Position but is
        /// not an Entity". Places, bare positions and path portals get six times the base distance,
        /// 0.3 instead of 0.05.
        /// </summary>
        private float threshold => DISTANCETHRESHOLD *
            ((target.Place() ||
            !target.Entity() && target.GetComponent<Position>() ||
            (target.GetComponent<Portal>() && target.GetComponent<Portal>().isPath)) ? 6f : 1f);

        /// <summary>
        /// Compares the character with the point chosen by Position() after zeroing y. Height
        /// differences therefore never prevent arrival.
        /// </summary>
        private bool reachCondition =>
            Vector3.Distance(ZeroY(character.transform.position),
                             ZeroY(Position(character.transform).position)) < threshold;

        protected override void OnStart()
        {
            // Character and target are resolved again because the scene may have changed since
            // construction. originalTarget is looked up without the place restriction, and it is
            // the transform that destination is compared against.
            character = Renlavex.Entities.Place.Find(Arguments[0]).Character();
            originalTarget = Renlavex.Entities.Place.Find(Arguments[1]);
            target = Renlavex.Entities.Place.Find(Arguments[1], character.CurrentPlace);
            if (!target)
            {
                Fail("Specified target is no longer in the place");
                return;
            }
            // Registers StopMoving so keyboard input fails this action.
            character.controls.onKeyboardInterrupted = StopMoving;

            // Succeeds at once if the character is already within the threshold. For a character
            // target, it also succeeds if the walker stands inside the bounds of the target's
            // child SphereCollider.
            if (reachCondition || (target.Character() &&
             target.GetComponentInChildren<SphereCollider>().bounds.Contains(character.transform.position)))
            {
                Succeed();
                return;
            }
            // If another action already holds destination, start returns without moving. OnUpdate
            // then waits until the slot is free or points at this target.
            if (character.controls.destination == null)
            {
                character.controls.destination = originalTarget.transform;
            }
            else
            {
                return;
            }

            // If the character is locked, no move is issued here, and OnUpdate retries every frame
            // once the lock lifts.
            if (!Locks.IsLocked(Arguments[0], root))
            {
                character.animation.StopPlayingAnimation();
                // Cleared before each TryMoveTo and set only by its completion callback, so an
                // arrival from an earlier move request cannot end the action.
                canSucceed = false;
                character.TryMoveTo(Position(character.transform).transform.position, () =>
                {
                    canSucceed = true;
                });
                stopCounter = 0;
                listening = true;
                Messenger.Listen += OnStoppedWalking;
            }

        }
        /// <summary>
        /// For a character target, the exact message "input arrived &lt;character&gt; position
        /// &lt;target&gt;" succeeds. Otherwise, a message naming the character and containing
        /// "stopped walking" in any case counts as a stall, but only while neither character nor
        /// target is locked and the goal is still out of reach.
        /// </summary>
        private void OnStoppedWalking(string format)
        {
            if(Status == Status.Running)
            {
                if (target.Character() &&
                format.Equals(string.Format("input arrived {0} position {1}", character.name,
                target.name)))
                {
                    Succeed();
                }
                else if (format.Contains(character.name) &&
                         format.ToLower().Contains("stopped walking") &&
                         !Locks.IsLocked(character.name, root) &&
                         !Locks.IsLocked(target.name, root) &&
                         !reachCondition)
                {
                    if(stopCounter < stopThreshold)
                    {
                        ++stopCounter;
                    }
                    else
                    {
                        Fail("The path to the target is blocked");
                    }
                }
            }
        }

        private void StopMoving()
        {
            if (Status == Status.Running)
            {
                Fail("Action was interrupted by keyboard input");
            }
        }

        /// <summary>
        /// Chooses the ground point to walk to. If the target sits on a Surface that has a position
        /// for it, that position's ground point is used. Otherwise interactables use the arrow
        /// returned for the walker, falling back to the entity's DefaultPosition; places use Spawn;
        /// and anything else uses its own transform.
        /// </summary>
        private Transform Position(Transform relative)
        {
            Transform position = null;
            Surface surface = target.GetComponentInParent<Surface>();
            SurfacePosition surfacePosition = null;
            if (surface)
            {
                if ((surfacePosition = surface.GetPosition(target.transform)))
                {
                    return surfacePosition.GetGroundPosition(relative);
                }
            }

            if (target.Interactable())
            {
                Transform arrow = target.Interactable().Arrow(relative);
                if (arrow != null)
                {
                    position = arrow;
                }
                else if (target.Entity())
                {
                    position = target.Entity().DefaultPosition;
                }
            }
            else if (target.Place())
            {
                position = target.Place().Spawn;
            }
            else
            {
                position = target.transform; // Default      
            }

            return position;
        }

        /// <summary>
        /// Each frame while running: wait out locks, re-find the target, yield if another action
        /// holds destination, then either succeed or reclaim destination, turn toward the goal and
        /// reissue the move.
        /// </summary>
        protected override void OnUpdate()
        {
            if(Status == Status.Running)
            {
                if (Locks.IsLocked(Arguments[0], root))
                {
                    return;
                }

                // The target is looked up by name in the character's current place every frame. If
                // it leaves, or the character changes place, the action fails.
                target = Place.Find(target.name, character.CurrentPlace);
                if (!target)
                {
                    Fail("Specified target is no longer in the place");
                    return;
                }


                // Another action owns destination, so this frame does nothing.
                if (character.controls.destination != null &&
                    character.controls.destination != originalTarget.transform)
                    return;

                if (reachCondition && canSucceed)
                {
                    Succeed();
                    return;
                }
                else
                {
                    // Takes destination back for this action, including after it has been released
                    // to null.
                    character.controls.destination = originalTarget.transform;
                }

                // The character turns toward the goal only while standing.
                if (character.Standing)
                {
                    UpdateRotation(Position(character.transform));
                }
                if (!listening)
                {
                    listening = true;
                    Messenger.Listen += OnStoppedWalking;
                }
                canSucceed = false;
                // The move is reissued every update toward the freshly computed ground point, so a
                // target that moves is followed.
                character.TryMoveTo(Position(character.transform).transform.position, () => 
                {
                    canSucceed = true;
                });
            }
        }

        /// <summary>
        /// Zeroes the x and z components so the turn stays about the vertical axis. The blend
        /// factor 6·deltaTime is capped at 1; at 60 fps it closes about 10% of the remaining angle
        /// per frame.
        /// </summary>
        protected void UpdateRotation(Transform target)
        {
            Quaternion lookRotation = Quaternion.LookRotation(
                -character.transform.position + target.transform.position);
            lookRotation = new Quaternion(0f, lookRotation.y, 0f, lookRotation.w);
            float angle = Mathf.Min(6f * Time.deltaTime, 1f);
            character.transform.rotation =
                    Quaternion.Lerp(character.transform.rotation, lookRotation, angle);
        }

        protected override void OnStop()
        {
            if (character)
            {
                WrapUp();
            }
        }

        /// <summary>
        /// Releases destination only if this action still holds it, so another walker's claim
        /// survives. It then re-enables the NavMesh obstacle and unsubscribes from Messenger;
        /// removing a handler that was never added has no effect. Called from stop, fail and
        /// succeed.
        /// </summary>
        private void WrapUp()
        {
            if (originalTarget != null && character.controls.destination == originalTarget.transform)
                character.controls.destination = null;

            character.controls.EnableNavMeshObstacle();
            Messenger.Listen -= OnStoppedWalking;
        }

        protected override void OnFail()
        {
            if (character)
            {
                WrapUp();
            }
        }

        protected override void OnSucceed()
        {
            if (character)
            {
                WrapUp();
            }
        }
    }

    /// <summary>
    /// Walks a character to explicit x, y and z coordinates given as arguments two to four. A
    /// temporary GameObject at that spot serves as its destination marker.
    /// </summary>
    [System.Serializable]
    public class WalkToSpot : Renlavex.Actions.Action
    {
        private Character character;
        private Vector3 target;
        private GameObject targetObject;
        private bool listening;
        private bool canSucceed;
        private Controls.CharacterControls controls;
        private const int stopThreshold = 5;
        private int stopCounter;

        public override string Name { get => "WalkToSpot"; }
        public override int ArgumentCount { get => 4; }

        /// <summary>
        /// Checked against the full 3D distance, unlike WalkTo's horizontal check.
        /// </summary>
        private const float DISTANCETHRESHOLD = 0.5f;

        [Arguments(typeof(Character))]
        public WalkToSpot(params string[] arguments)
            : base(arguments)
        {
        }

        private bool reachCondition =>
            Vector3.Distance(character.transform.position, target) < DISTANCETHRESHOLD;

        protected override void OnStart()
        {
            // Coordinates are parsed only at start, and any non-numeric value fails the action
            // without a message.
            character = Renlavex.Entities.Place.Find(Arguments[0])?.Character();
            float x = 0f, y = 0f, z = 0f;
            if (!float.TryParse(Arguments[1], out x) ||
                !float.TryParse(Arguments[2], out y) ||
                !float.TryParse(Arguments[3], out z))
            {
                Fail();
                return;
            }

            target = new Vector3(x, y, z);
            character.controls.onKeyboardInterrupted = StopMoving;
            character.animation.StopPlayingAnimation();
            controls = character.controls;
            if (reachCondition && canSucceed)
            {
                Succeed();
                return;
            }

            if (character.controls.destination == null)
            {
                // The marker's transform is what other actions see in destination, and what this
                // action compares against in OnUpdate.
                targetObject = new GameObject();
                targetObject.transform.position = target;
                character.controls.destination = targetObject.transform;
            }
            else
            {
                return;
            }

            // When the character is locked, destination stays claimed but movement is deferred to
            // OnUpdate.
            if (Locks.IsLocked(character.name, root))
            {
                return;
            }

           
            listening = true;
            Messenger.Listen += OnStoppedWalking;
            character.TryMoveTo(target, () =>
            {
                canSucceed = true;
            });
        
        }

        private void OnStoppedWalking(string format)
        {
            if(Status == Status.Running)
            {
                if (format.Contains(character.name) &&
                    format.ToLower().Contains("stopped walking") &&
                    !Locks.IsLocked(character.name, root) &&
                    !reachCondition)
                {

                    if (stopCounter < stopThreshold)
                    {
                        ++stopCounter;
                    }
                    else
                    {
                        Fail("The path to the target is blocked");
                    }
                }
            }
        }
        /// <summary>
        /// Keyboard input fails the running action without a message.
        /// </summary>
        private void StopMoving()
        {
            if (Status == Status.Running)
            {
                Fail();
            }
        }

        protected override void OnUpdate()
        {
            if (Status == Status.Running)
            {
                if (Locks.IsLocked(Arguments[0], root))
                {
                    return;
                }
                // Yields while another action holds destination. The null check covers the case
                // where this action has no marker yet.
                if (character.controls.destination != null &&
                    (targetObject == null || character.controls.destination != targetObject.transform))
                    return;

                if (reachCondition && canSucceed)
                {
                    Succeed();
                    return;
                }
                else
                {
                    // Creates a new marker whenever destination has been released.
                    if (character.controls.destination == null)
                    {
                        targetObject = new GameObject();
                        targetObject.transform.position = target;
                        character.controls.destination = targetObject.transform;
                    }
                }

                if (character.Standing)
                {
                    UpdateRotation(targetObject.transform);
                }

                if (!listening)
                {
                    listening = true;
                    Messenger.Listen += OnStoppedWalking;
                }
                canSucceed = false;
                character.TryMoveTo(target, () =>
                {
                    canSucceed = true;
                });
            }
        }

        protected void UpdateRotation(Transform target)
        {
            Quaternion lookRotation = Quaternion.LookRotation(
                -character.transform.position + target.transform.position);
            lookRotation = new Quaternion(0f, lookRotation.y, 0f, lookRotation.w);
            float angle = Mathf.Min(6f * Time.deltaTime, 1f);
            character.transform.rotation =
                    Quaternion.Lerp(character.transform.rotation, lookRotation, angle);
        }

        private void WrapUp()
        {
            if (targetObject != null && character.controls.destination == targetObject.transform)
                character.controls.destination = null;

            character.controls.EnableNavMeshObstacle();
            // Unity performs the destroy at the end of the frame, after destination has already
            // been cleared above.
            Object.Destroy(targetObject);
            Messenger.Listen -= OnStoppedWalking;
        }

        protected override void OnStop()
        {
            if (character)
            {
                WrapUp();
            }
        }

        protected override void OnFail()
        {
            if (character)
            {
                WrapUp();
            }
        }

        protected override void OnSucceed()
        {
            if (character)
            {
                WrapUp();
            }
        }
    }
}
