// Stand-in for Unity's navigation (UnityEngine.AI: NavMeshAgent, NavMeshObstacle): agents walk straight lines, the whole world is walkable. Plain replacement, not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private bool m_HasPath;
        private Vector3 m_Destination;

        private static readonly List<NavMeshAgent> all = new List<NavMeshAgent>();

        public NavMeshAgent() { all.Add(this); }

        static NavMeshAgent()
        {
            EngineLoop.AfterUpdate += () =>
            {
                all.RemoveAll(a => a.destroyed);
                foreach (NavMeshAgent a in all.ToArray())
                {
                    a.Tick(Time.deltaTime);
                }
            };
        }

        /// <summary>
        /// Fixed at Unity's defaults and read-only here, while Unity lets speed and angularSpeed be
        /// set.
        /// </summary>
        public float speed { get; } = 3.5f;
        public float angularSpeed { get; } = 120f;
        public Vector3 velocity { get; set; }
        public float remainingDistance { get; private set; }
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            // the nearest walkable point: the floor the agent stands on, under or over the target
            m_Destination = new Vector3(target.x, transform.position.y, target.z);
            m_HasPath = true;
            remainingDistance = Vector3.Distance(transform.position, m_Destination);
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            remainingDistance = 0f;
            velocity = Vector3.zero;
        }

        // One frame: move up to speed * dt toward the destination.
        private void Tick(float dt)
        {
            if (!isActiveAndEnabled)
            {
                if (m_HasPath)
                {
                    ResetPath();
                }
                return;
            }
            if (!m_HasPath || dt <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            // Walks a straight line at full speed from the first frame, unlike Unity, which
            // follows a NavMesh path and accelerates and brakes.
            Vector3 pos = transform.position, to = m_Destination - pos;
            float dist = to.magnitude, move = Mathf.Min(speed * dt, dist);
            if (move <= 1e-5f)
            {
                velocity = Vector3.zero;
                remainingDistance = dist;
                return;
            }
            Vector3 dir = to / dist;
            velocity = dir * (move / dt);
            transform.position = pos + dir * move;
            remainingDistance = dist - move;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1e-6f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
            }
        }
    }

    /// <summary>
    /// Empty here, so agents pass through it, unlike Unity, where obstacles block agents.
    /// </summary>
    public class NavMeshObstacle : Behaviour
    {
    }
}
