namespace Lorvator.Activation.Forms
{
	/// <summary>
	/// Ids of the ActivationForm texts in Languages\languages.csv.
	/// </summary>
	public enum StringId
	{
		USSD_ActivationForm_Caption_WindowTitle = 1005,
		USSD_ActivationForm_BtnOk = 1008,
		USSD_ActivationForm_lblEnterProductKey = 1215,
		USSD_ActivationForm_lblProdKey = 1216,
		USSD_ActivationForm_Error_invalid_key = 1217,
		USSD_ActivationForm_FailedExceededMaxActivations = 1218,
		USSD_ActivationForm_BtnClearAll = 1219,
		USSD_ActivationForm_BtnSchoolMode = 1220
	}
}
