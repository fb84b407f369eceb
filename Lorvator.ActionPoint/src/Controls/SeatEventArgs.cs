/*
 * Carries the classroom seat an event is about, through the settable Seat property.
 */
using System;

namespace Lorvator.ActionPoint.Controls
{
    public class SeatEventArgs : EventArgs
    {
        private ClassroomSeat seat;

        public ClassroomSeat Seat
        {
            get { return seat; }
            set { seat = value; }
        }
    }
}
