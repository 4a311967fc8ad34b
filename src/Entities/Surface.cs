using System.Linq;
using UnityEngine;

namespace Renlavex.Entities
{
    /// <summary>
    /// Furniture that items are put on (a table): each of its surface positions holds one item.
    /// </summary>
    public class Surface : Furniture
    {
        /// <summary>
        /// The surface position nearest to the target: the position itself, the one an item lies on,
        /// or for the surface as a whole the one nearest to its middle.
        /// </summary>
        public SurfacePosition GetPosition(Transform target)
        {
            return GetComponentsInChildren<SurfacePosition>()
                .OrderBy(z => Vector3.Distance(z.transform.position, target.position))
                .FirstOrDefault();
        }
    }
}
