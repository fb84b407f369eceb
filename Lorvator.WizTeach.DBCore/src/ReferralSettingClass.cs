namespace Lorvator.WizTeach.DBCore
{
    public class ReferralSettingClass
    {
        public int Active { get; set; }
        public int NumberReferralsLimit { get; set; }
        public int NumberMonthsFree { get; set; }
        public int MaximumReferralsPerEmailAddress { get; set; }
        public int MaximumFreeCount { get; set; }
    }
}
