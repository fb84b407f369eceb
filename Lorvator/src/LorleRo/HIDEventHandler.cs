namespace LorleRo
{
	/// <summary>
	/// Signature of LorvatorHIDBase.HIDEvent: a report received, or a device arrival or removal.
	/// </summary>
	public delegate void HIDEventHandler(object sender, HIDEventArgs e);
}
