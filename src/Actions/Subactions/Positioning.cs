/*
 * Does its work within OnStart: the constructor reads the object name, an optional destination and
 * an optional hand, and OnStart records where the object came from, passes the move to
 * PositionObject and finishes at once with its result. OnStop puts the object back under its
 * recorded place at its recorded local position.
 */
using Renlavex.Entities;
using UnityEngine;
using Renlavex.Extensions;

namespace Renlavex.Actions
{
    /// <summary>
    /// Subaction. <br></br>
    /// Takes in an object name and joins that object with the character's left or right hand or teleports that object to a new position.
    /// </summary>
    public class Positioning : Subaction
    {
        private PositionObject positioning;

        private string name;
        private string position;
        /// <summary>
        /// Default hand when no third argument is given.
        /// </summary>
        private string hand = "left";

        private GameObject target;
        private GameObject originalPlace;
        private Vector3 originalPosition;

        public override string Name
        {
            get
            {
                return "Positioning";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 1;
            }
        }

        [Arguments(typeof(Entity), typeof(Optional<IPosition>))]
        public Positioning(params string[] arguments) : base(arguments)
        {
            name = arguments[0];
            // Arguments after the name are optional; without a second one, position stays null and
            // SetDestination returns null.
            if (arguments.Length > 1)
            {
                position = arguments[1];
            }
            if (arguments.Length > 2)
            {
                hand = arguments[2];
            }
        }

        protected override void OnStart()
        {
            target = Place.Find(name);

            // SetOrigin runs first so that the starting place is captured before PositionObject
            // moves the object.
            SetOrigin();
            GameObject destination = SetDestination();
            
            positioning = new PositionObject(target, destination, hand);
            // returns a string value if something doesn't work when performing the position object.
            // If position object can function, then returns a null value.
            string fail = positioning.Handle();

            if (fail != null)
            {
                Fail(fail);
            }
            else
            {
                Succeed();
            }
        }

        private GameObject SetDestination()
        {
            GameObject _destination = null;

            if (position != null)
            {
                _destination = Place.Find(position);
            }

            return _destination;
        }

        private void SetOrigin()
        {
            // An item in limbo records the Limbo object as its origin; otherwise the entity's
            // current place is used if it has one, and if not, originalPlace stays null.
            if (target.GetComponent<Item>() && target.GetComponent<Item>().IsInLimbo)
            {
                originalPlace = Place.Limbo;
            }
            else if (target.Entity().CurrentPlace != null)
            {
                originalPlace = target.Entity().CurrentPlace.gameObject;
            }

            // The local position is relative to the parent at start and is reapplied after OnStop
            // re-parents the object.
            originalPosition = target.transform.localPosition;
        }

        protected override void OnStop()
        {
            // Without a recorded place only the local position is restored, under whatever parent
            // the object has at that moment.
            if (originalPlace)
            {
                target.transform.SetParent(originalPlace.transform);
            }
            target.transform.localPosition = originalPosition;

            base.OnStop();
        }

        protected override void OnSucceed()
        {
            base.OnSucceed();
        }
    }
}
