using System;

namespace Lorvator.ActionPoint.Forms
{
	/// <summary>
	/// Tabs of the presentation setup dialog that a PresentationSetupConfiguration may hide.
	/// </summary>
	[Flags]
	public enum PresentationSetupTabs
	{
		None = 0,
		PresentationSettingsTab = 1,
		LoginSettingsTab = 2,
		ChartSettingsTab = 4,
		QVRSettingsTab = 8
	}
}
