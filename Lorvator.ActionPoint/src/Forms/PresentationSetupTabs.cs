using System;
using System.Runtime.Serialization;

namespace Lorvator.ActionPoint.Forms {

	/// <summary>
	/// Tabs of the setup dialog that PresentationSetupConfiguration.HiddenTabs can hide.
	/// </summary>
	[Flags]
	[DataContract]
	public enum PresentationSetupTabs {
		[EnumMember] None = 0,
		[EnumMember] PresentationSettingsTab = 1,
		[EnumMember] LoginSettingsTab = 2,
		[EnumMember] ChartSettingsTab = 4,
		[EnumMember] QVRSettingsTab = 8
	}
}
