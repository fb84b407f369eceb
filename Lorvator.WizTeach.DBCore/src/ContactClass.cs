namespace Lorvator.WizTeach.DBCore
{
    public class ContactClass
    {
        public string ProductKey { get; set; }
        public string AccountNo { get; set; }
        public int PartnerCode { get; set; }
        public int NumberOfLicenses { get; set; }
        public int ErrorNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string Organisation_CompanyName { get; set; }
        public string Organisation_Company_Address { get; set; }
        public string Department { get; set; }
        public string ContactNumber { get; set; }
        public int FreeCountSoFar { get; set; }
        public string UserID_Workstation { get; set; }
        public string CREATEDDateTimeStamp { get; set; }
        public string MODIFIEDUserID_Workstation { get; set; }
        public string MODIFIEDDateTimeStamp { get; set; }
    }
}
