/*
 * Furniture with entry and exit anchors, joined by a gizmo line in the editor. In falls back to
 * DefaultPosition when its anchor is missing or inactive. Out returns null when its anchor is
 * inactive.
 */
using UnityEngine;

namespace Renlavex.Entities
{
    public class Portal : Furniture
    {
        [SerializeField]
        Transform outPosition;

        [SerializeField]
        Transform inPosition;

        public bool isPath;
        private void OnDrawGizmos()
        {
            if (inPosition != null && outPosition != null)
            {
                Gizmos.DrawLine(inPosition.position, outPosition.position);
            }
        }

        public Transform Out { get { return outPosition.gameObject.activeInHierarchy ? outPosition : null; } }
        public Transform In { get { return inPosition == null || !inPosition.gameObject.activeInHierarchy ? DefaultPosition : inPosition; } }
    }
}
