/*
 * Moves a character over the NavMesh and reports when it starts and stops walking. MoveTo and Move
 * switch the NavMeshAgent on and the obstacle off, send a start-walking message when the character
 * was idle, and set the agent destination; FixedUpdate then watches the agent and sends the stop
 * message once it has stood still for a few physics steps. The mouseLook setter gates the two
 * MouseLook components on camera mode and standing state.
 */
using System;
using Renlavex.Actions;
using Renlavex.Api;
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;
using UnityEngine.AI;
using static UnityEngine.GameObject;
using Action = System.Action;
namespace Renlavex.Controls
{
    public class CharacterControls : MonoBehaviour
    {
        [SerializeField]
        public float alignTime = 0.75f;
        [SerializeField]
        NavMeshObstacle _navMeshObstacle;
        [SerializeField]
        NavMeshAgent _navMeshAgent;
        [SerializeField]
        Character _character;
        public NavMeshObstacle navMeshObstacle
        {
            get
            {
                if (_navMeshObstacle == null)
                {
                    _navMeshObstacle = GetComponentInChildren<NavMeshObstacle>();
                }
                return _navMeshObstacle;
            }
        }
        public NavMeshAgent navMeshAgent
        {
            get
            {
                if (_navMeshAgent == null)
                {
                    _navMeshAgent = GetComponentInChildren<NavMeshAgent>();
                }
                return _navMeshAgent;
            }
        }
        Character character
        {
            get
            {
                if (_character == null)
                {
                    _character = GetComponent<Character>();
                }

                return _character;
            }
        }
        private GameObject cameraRig;

        private Vector2 previousMovement = Vector2.zero;
        private bool isMoving;
        /// <summary>
        /// Countdown of consecutive still physics steps; see FixedUpdate.
        /// </summary>
        private int stopCounter = stopCounterDuration;
        const int stopCounterDuration = 2;
        public Transform destination = null;
        internal MouseLook mouseLookX, mouseLookY;
        Vector3 lastPosition = Vector3.zero;
        public GameObject targetBall;

        internal bool mouseLook
        {
            set
            {
                // Mouse look is switched on only in Follow camera mode while the character is
                // standing; any other request switches both components off.
                if (value &&
                CameraControl.Mode == CameraControl.CameraMode.Follow &&
                character.Standing)
                {


                    if (mouseLookX)
                        mouseLookX.enabled = true;
                    if (mouseLookY)
                        mouseLookY.enabled = true;
                }
                else
                {
                    if (mouseLookX)
                        mouseLookX.enabled = false;
                    if (mouseLookY)
                        mouseLookY.enabled = false;
                }
            }
        }

        public Action onKeyboardInterrupted;

        protected void Start()
        {
            if (!targetBall)
            {
                targetBall = Find("TargetBall");
            }
            if (!cameraRig)
            {
                // Start needs a Character with a CameraRig on the same object.
                cameraRig = GetComponent<Character>().CameraRig.gameObject;
            }
            if (!mouseLookX)
            {
                // Depends on the order MouseLook components are found in the hierarchy: the second
                // drives X, the first drives Y, and at least two must exist.
                mouseLookX = GetComponentsInChildren<MouseLook>()[1];
            }
            if (!mouseLookY)
            {
                mouseLookY = GetComponentsInChildren<MouseLook>()[0];
            }
        }

        public Action<bool> OnAligningComplete;

        internal Vector3 GetVelocity()
        {
            if (navMeshAgent)
            {
                return navMeshAgent.velocity;
            }
            else
            {
                return Vector3.zero;
            }
        }

        public float GetSpeed()
        {
            if (navMeshAgent)
            {
                return navMeshAgent.speed;
            }
            else
            {
                return 0f;
            }
        }

        void FixedUpdate()
        {
            // Zeroes the x and z quaternion components so the character stays upright and keeps
            // only its turn about the vertical axis.
            transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w);

            if (navMeshAgent)
            {
                // An enabled agent that has left the NavMesh is switched off and the character
                // counts as stopped.
                if (navMeshAgent.enabled && navMeshAgent.isOnNavMesh == false)
                {
                    isMoving = false;
                    DisableNavMesh();
                    return;
                }

                // The stop is reported on the third consecutive still step: the counter goes 2, 1,
                // 0, then -1 triggers StopWalking. Any moving step refills the counter, so brief
                // pauses do not end the walk.
                if (isMoving && AgentNotMoving)
                {
                    stopCounter--;
                    if (stopCounter < 0)
                    {
                        stopCounter = stopCounterDuration;
                        StopWalking();
                        isMoving = false;
                    }
                }
                else
                    stopCounter = stopCounterDuration;
            }
        }

        internal void RecordPosition()
        {
            // Records only when the character has moved since the last record, and logs only for
            // the camera target.
            if ((transform.position - lastPosition).magnitude > 0)
            {
                lastPosition = transform.position;
                if (gameObject.Character() == CameraControl.Target)
                    ActionManager.WriteLine($"input arrived {name} at {transform.position}", false);
            }
        }

        bool AgentNotMoving
        {
            get
            {
                // Still means no remaining path or a speed under 0.05; off the NavMesh the agent
                // never counts as still.
                if (navMeshAgent.isOnNavMesh)
                {
                    if (navMeshAgent.remainingDistance <= 0f)
                    {
                        return true;
                    }
                    else
                    {
                        return navMeshAgent.velocity.magnitude < 0.05f;
                    }
                }
                return false;
            }
        }

        public void MoveTo(Vector3 target)
        {
            EnableNavMesh();

            // A moving flag left over from a walk that has already ended is cleared so the new
            // start is reported.
            if (isMoving && AgentNotMoving)
            {
                isMoving = false;
            }

            if (!isMoving)
            {
                StartWalking();
            }

            isMoving = true;

            // The marker follows MoveTo destinations only for the object named Player.
            if (name == "Player" && targetBall)
                targetBall.transform.position = target;

            navMeshAgent.SetDestination(target);
        }


        public void Move(float x, float y)
        {
            // Example: input (0, 1) gives (0, 0, 2.5); after rotating by the camera and flattening
            // it is scaled by 1.5, to 3.75 with a level camera, then normalized to 1, so the
            // destination sits at most one unit away.
            Vector3 movement = new Vector3(x * 2.5f, 0, y * 2.5f);
            // Zero input returns before the agent is touched, so an idle axis does not change a
            // walk in progress.
            if (movement.sqrMagnitude == 0f)
            {
                return;
            }

            EnableNavMesh();

            if (isMoving && AgentNotMoving)
            {
                isMoving = false;
            }

            if (!isMoving)
            {
                StartWalking();
                isMoving = true;
            }
            // Rotating by the main camera makes input camera-relative; flattening y keeps the
            // destination at the character's height.
            movement = CameraControl.MainCamera.transform.rotation * movement;
            movement.y = 0;
            movement *= 1.5f;

            if (movement.sqrMagnitude > 1)
            {
                movement.Normalize();
            }

            Vector3 target = transform.position + movement;
            if (targetBall)
                targetBall.transform.position = target;

            navMeshAgent.SetDestination(target);

        }

        /// <summary>
        /// Swaps the agent for the obstacle, so the character stops steering and is treated by the
        /// NavMesh as a blocker.
        /// </summary>
        public void EnableNavMeshObstacle()
        {
            if (navMeshAgent)
            {
                navMeshAgent.enabled = false;
            }
            navMeshObstacle.enabled = true;
        }

        public void DisableNavMeshObstacle()
        {
            navMeshObstacle.enabled = false;
            if (navMeshAgent)
            {
                navMeshAgent.enabled = true;
            }
        }

        private void EnableNavMesh()
        {
            // Does nothing when the agent is missing or already on, so repeated calls from Move
            // only switch it once.
            if (!navMeshAgent || navMeshAgent.enabled) return;
            navMeshObstacle.enabled = false;
            navMeshAgent.enabled = true;
        }

        private void DisableNavMesh()
        {
            if (!navMeshAgent || !navMeshAgent.enabled) return;
            navMeshAgent.enabled = false;
        }

        void StartWalking()
        {
            var msg = $"input started walking {name} at {transform.position}";
            Messenger.Upload(msg);

            if (gameObject.Character() == CameraControl.Target)
                ActionManager.WriteLine(msg, false);
        }

        void StopWalking()
        {
            var msg = $"input stopped walking {name} at {transform.position}";
            Messenger.Upload(msg);

            if (gameObject.Character() == CameraControl.Target)
                ActionManager.WriteLine(msg, false);
        }


        /// <summary>
        /// Switching the agent off and on again clears its current path.
        /// </summary>
        internal void ResetNavMesh()
        {
            navMeshAgent.enabled = false;
            navMeshAgent.enabled = true;
        }
    }
}
