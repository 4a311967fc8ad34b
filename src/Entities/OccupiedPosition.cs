using UnityEngine;

namespace Renlavex.Entities
{
    /// <summary>
    /// A position that holds one entity at a time.
    /// </summary>
    public abstract class OccupiedPosition<T> : MonoBehaviour, IPosition where T : Entity, IPlaceable<T>
    {
        /// <summary>
        /// The entity on the position, or null when it is free.
        /// </summary>
        public abstract T Occupant { get; }

        public bool CanOccupy(T entity)
        {
            var occupant = Occupant;
            return occupant == null || occupant == entity;
        }

        public abstract void Occupy(T entity);
    }
}
