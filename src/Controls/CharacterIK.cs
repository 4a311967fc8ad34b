using UnityEngine;

namespace Renlavex.Controls
{
    /// <summary>
    /// Turns a character's head toward what it looks at.
    /// </summary>
    public class CharacterIK : MonoBehaviour
    {
        [SerializeField]
        Transform head;

        Transform target;

        /// <summary>
        /// Looks at the target from now on; null looks ahead again.
        /// </summary>
        public void LookAt(Transform target)
        {
            this.target = target;
        }

        // after the animation has posed the body
        void LateUpdate()
        {
            if (target)
            {
                Vector3 direction = target.position - head.position;
                // A zero vector gives no facing, so the pose from the animation stays.
                if (direction.sqrMagnitude > 0f)
                {
                    head.rotation = Quaternion.LookRotation(direction);
                }
            }
            else
            {
                // With no target the head's local rotation is reset every frame, which overrides
                // any animated head motion.
                head.localRotation = Quaternion.identity;
            }
        }
    }
}
