namespace DallaZo
{
	/// <summary>
	/// Who the host product is (partner, company, product, app id) and whether it supports
	/// presentations; the host fills it in and the licence check reads it. Used by 006 and 042.
	/// </summary>
	public class PartnerCustomization
	{
		public int PartnerID { get; set; }
		public string CompanyName { get; set; }
		public string ProductName { get; set; }
		public bool SupportsPresentation { get; set; }
		public string AppID { get; set; }
	}
}
