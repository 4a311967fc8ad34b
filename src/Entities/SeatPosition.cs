using UnityEngine;

namespace Renlavex.Entities
{
    /// <summary>
    /// A place on a seat for one character; it stays taken while that character sits on it.
    /// </summary>
    public class SeatPosition : OccupiedPosition<Character>
    {
        private Character occupant;

        public override Character Occupant => occupant && occupant.occupiedPosition == this && !occupant.Standing ? occupant : null;

        public override void Occupy(Character character)
        {
            occupant = character;
            character.occupiedPosition = this;
        }

        /// <summary>
        /// Named after its seat, as the place's other parts are after the place.
        /// </summary>
        internal void UpdateName()
        {
            name = string.Format("{0}.{1}", GetComponentInParent<Seat>().name, name);
        }
    }
}
