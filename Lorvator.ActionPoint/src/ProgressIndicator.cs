using System.Collections.Generic;
using Lorvator.Flash;

namespace Lorvator.ActionPoint
{
    /// <summary>
    /// Shows, while the chart updates with each answer, the share of the participants who have
    /// answered, in 026's progress circle.
    /// </summary>
    public class ProgressIndicator
    {
        private frmProgressCircle circle;

        public int TotalRemotes { get; set; }
        public int Answers { get; set; }

        /// <summary>
        /// Draws the answered share (Answers of TotalRemotes) as the results change; the circle
        /// does not break the results down by choice.
        /// </summary>
        public void UpdateGraph(Dictionary<string, int> results)
        {
            if (circle == null)
                circle = new frmProgressCircle(0);
            circle.Perc = TotalRemotes > 0 ? Answers * 100 / TotalRemotes : 0;
            if (!circle.Visible)
                circle.Show();
        }
    }
}
