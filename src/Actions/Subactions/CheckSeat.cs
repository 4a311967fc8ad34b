/*
 * Reserves a seat position for a character and finishes inside OnStart. It succeeds when the
 * position can be occupied and fails with a message otherwise.
 */
using Renlavex.Extensions;
using Renlavex.Entities;

namespace Renlavex.Actions
{
    public class CheckSeat : Subaction
    {
        public override string Name
        {
            get
            {
                return "CheckSeat";
            }
        }
        public override int ArgumentCount
        {
            get
            {
                return 2;
            }
        }

        [Arguments(typeof(Character), typeof(Seat))]
        public CheckSeat(params string[] args) : base(args) {
            
        }

        protected override void OnStart()
        {
            Character character = Place.Find(Arguments[0]).Character();
            var seat = Place.Find(Arguments[1]);

            // A Seat component takes precedence: its default position replaces any SeatPosition on
            // the same object. Without a Seat, the object's own SeatPosition is used.
            Seat s = seat.GetComponent<Seat>();
            SeatPosition _seatPosition = seat.GetComponent<SeatPosition>();

            if (s) {
                _seatPosition = s.GetPosition(s.DefaultPosition);
            }

            // Occupy runs only after CanOccupy approves, so a taken position is left as it is and
            // the action fails.
            if (_seatPosition.CanOccupy(character))
            {
                _seatPosition.Occupy(character);
                Succeed();
            } else
            {
                Fail("The chair is already occupied by another entity");
            }
        }
    }
}
