using System;
using System.Linq;
using Renlavex.Entities;
using Renlavex.Extensions;
using UnityEngine;

namespace Renlavex.Actions
{
    /// <summary>
    /// Puts an entity where <see cref="Positioning"/> sends it: an item in a character's left or right hand,
    /// an item on a surface, a character on a seat, anything at a place's spawn or at a position,
    /// and into Limbo when there is no destination.
    /// </summary>
    public class PositionObject
    {
        private GameObject target;
        private GameObject destination;
        private string hand;

        public PositionObject(GameObject target, GameObject destination, string hand)
        {
            this.target = target;
            this.destination = destination;
            this.hand = hand;
        }

        /// <summary>
        /// Moves the entity.
        /// </summary>
        /// <returns>Null when it is done, else why it can't be</returns>
        public string Handle()
        {
            Item item = target.Item();
            Character character = target.Character();

            // With no destination, the entity goes to Limbo, and a character gives up its seat.
            if (!destination)
            {
                target.Banish();
                Leave(character);
                return null;
            }

            Character holder = destination.Character();
            // Only an item can be put into a character's hands.
            if (holder)
            {
                if (!item)
                {
                    return ErrorMessages.positionNotValid;
                }

                // The hand name is matched without regard to case. Any value but "right", null
                // included, means the left hand.
                if (string.Equals(hand, "right", StringComparison.OrdinalIgnoreCase))
                    holder.HoldRight(target);
                else
                    holder.HoldLeft(target);
                return null;
            }

            // The seat is checked only after the holder check, so a destination that is a
            // character is never treated as a seat.
            SeatPosition seat = DestinationSeat();
            if (character && seat)
            {
                if (!seat.CanOccupy(character))
                {
                    return ErrorMessages.chairOccupied;
                }

                // The character is first parented and placed at the seat, and only then marked as
                // occupying it.
                MoveTo(PlaceOf(seat.gameObject), seat.transform);
                seat.Occupy(character);
                return null;
            }

            // Both a whole surface and a single surface position are accepted.
            if (item && (destination.GetComponent<Surface>() || destination.GetComponent<SurfacePosition>()))
            {
                SurfacePosition free = FreePosition(item);
                if (!free)
                {
                    return ErrorMessages.surfaceOccupied;
                }

                free.Occupy(item);
                return null;
            }

            // A place puts the entity at its spawn. Anything else puts it at the destination's own
            // transform, under the enclosing place.
            Place place = destination.Place();
            if (place)
            {
                MoveTo(place.transform, place.Spawn);
            }
            else
            {
                MoveTo(PlaceOf(destination), destination.transform);
            }
            // Only these last two paths clear the character's seat. The seat path sets a new one
            // through Occupy.
            Leave(character);
            return null;
        }

        /// <summary>
        /// The seat position the destination names: itself, or the seat's own.
        /// </summary>
        private SeatPosition DestinationSeat()
        {
            Seat seat = destination.GetComponent<Seat>();

            return seat ? seat.GetPosition(seat.DefaultPosition) : destination.GetComponent<SeatPosition>();
        }

        /// <summary>
        /// A free position for the item: the one the destination names, or on a surface the free one nearest to the item.
        /// </summary>
        private SurfacePosition FreePosition(Item item)
        {
            SurfacePosition position = destination.GetComponent<SurfacePosition>();
            if (position)
            {
                // A named position that is already taken gives null, which reports the surface as
                // occupied. No other position on that surface is tried.
                return position.CanOccupy(item) ? position : null;
            }

            // Picks the free position nearest to the item's current position. When nothing is
            // free, it gives null.
            return destination.GetComponent<Surface>().GetComponentsInChildren<SurfacePosition>()
                .Where(z => z.CanOccupy(item))
                .OrderBy(z => Vector3.Distance(z.transform.position, item.transform.position))
                .FirstOrDefault();
        }

        private static Transform PlaceOf(GameObject position)
        {
            Place place = position.GetComponentInParent<Place>();

            // With no Place above it, the parent is the position's own parent. If that is null,
            // the entity ends up at the scene root.
            return place ? place.transform : position.transform.parent;
        }

        private void MoveTo(Transform parent, Transform spot)
        {
            target.transform.SetParent(parent);
            // World-space position and rotation are copied from the spot, whatever the parent is.
            target.transform.position = spot.position;
            target.transform.rotation = spot.rotation;
        }

        /// <summary>
        /// A character that is moved leaves the seat it had.
        /// </summary>
        private static void Leave(Character character)
        {
            if (character)
            {
                character.occupiedPosition = null;
            }
        }
    }
}
