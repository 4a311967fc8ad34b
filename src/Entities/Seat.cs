using System.Linq;
using UnityEngine;

namespace Renlavex.Entities
{
    /// <summary>
    /// Furniture that characters sit or lie on (a chair, a bed): each of its seat positions holds one character.
    /// </summary>
    public class Seat : Furniture
    {
        /// <summary>
        /// The seat position nearest to the target.
        /// </summary>
        public SeatPosition GetPosition(Transform target)
        {
            return GetComponentsInChildren<SeatPosition>()
                .OrderBy(z => Vector3.Distance(z.transform.position, target.position))
                .FirstOrDefault();
        }
    }
}
