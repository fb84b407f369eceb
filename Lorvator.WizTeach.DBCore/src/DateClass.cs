using System;

namespace Lorvator.WizTeach.DBCore
{
    public class DateClass
    {
        public int DateOption { get; set; }
        public DateTime ExpiryDate { get; set; }
        public int DayTrial { get; set; }
    }
}
