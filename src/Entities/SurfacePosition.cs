using System.Linq;
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex.Entities
{
    /// <summary>
    /// A spot on a surface for one item. The arrows under it are where a character stands to reach it.
    /// </summary>
    public class SurfacePosition : OccupiedPosition<Item>
    {
        public override Item Occupant => GetComponentInChildren<Item>();

        /// <summary>
        /// Lays the item on this spot.
        /// </summary>
        public override void Occupy(Item item)
        {
            item.transform.SetParent(transform);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.transform.localEulerAngles = Vector3.zero;
            item.AdjustSurfaceOffset();
        }

        /// <summary>
        /// Where a character coming from relative stands to reach this spot.
        /// </summary>
        public Transform GetGroundPosition(Transform relative)
        {
            return transform.Children()
                .Where(z => z.GetComponent<Arrow>())
                .OrderBy(z => Vector3.Distance(z.position, relative.position))
                .FirstOrDefault();
        }
    }
}
