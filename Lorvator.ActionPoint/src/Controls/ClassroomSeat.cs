namespace Lorvator.ActionPoint.Controls
{
    /// <summary>
    /// A seat of the classroom, the subject of a SeatEventArgs.
    /// </summary>
    public class ClassroomSeat
    {
    }
}
