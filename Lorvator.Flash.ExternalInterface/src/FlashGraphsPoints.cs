/*
 * Holds three point values (current, total and last total) as strings that start empty; the class
 * only stores them and does no arithmetic or validation.
 */
namespace Lorvator.Flash.ExternalInterface
{
    public class FlashGraphsPoints
    {
        private string mPoints_Current = "";
        public string Points_Current
        {
            get { return mPoints_Current; }
            set { mPoints_Current = value; }
        }

        private string mPoints_Total = "";
        public string Points_Total
        {
            get { return mPoints_Total; }
            set { mPoints_Total = value; }
        }

        private string mPoints_Total_Last = "";
        public string Points_Total_Last
        {
            get { return mPoints_Total_Last; }
            set { mPoints_Total_Last = value; }
        }
    }
}
