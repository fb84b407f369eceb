using System.Configuration;

namespace Lorvator.ActionPoint.Properties
{
	/// <summary>
	/// The settings an earlier version kept in the standard per-user configuration; the static
	/// constructor of ActionPoint copies them over once.
	/// </summary>
	internal sealed class OldSettings : ApplicationSettingsBase
	{
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool RemoveSelf
		{
			get { return (bool)this["RemoveSelf"]; }
			set { this["RemoveSelf"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("32")]
		public uint NumberRemotes
		{
			get { return (uint)this["NumberRemotes"]; }
			set { this["NumberRemotes"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool RemoteType_Q2
		{
			get { return (bool)this["RemoteType_Q2"]; }
			set { this["RemoteType_Q2"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool RemoteType_Q4
		{
			get { return (bool)this["RemoteType_Q4"]; }
			set { this["RemoteType_Q4"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool RemoteType_Q5
		{
			get { return (bool)this["RemoteType_Q5"]; }
			set { this["RemoteType_Q5"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool UseBackLight
		{
			get { return (bool)this["UseBackLight"]; }
			set { this["UseBackLight"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public short NetworkMode
		{
			get { return (short)this["NetworkMode"]; }
			set { this["NetworkMode"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("10, 10")]
		public System.Drawing.Point BuzzInPosition
		{
			get { return (System.Drawing.Point)this["BuzzInPosition"]; }
			set { this["BuzzInPosition"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("10, 10")]
		public System.Drawing.Point TimerPosition
		{
			get { return (System.Drawing.Point)this["TimerPosition"]; }
			set { this["TimerPosition"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("10, 10")]
		public System.Drawing.Point ToolBarPosition
		{
			get { return (System.Drawing.Point)this["ToolBarPosition"]; }
			set { this["ToolBarPosition"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("10, 10")]
		public System.Drawing.Point StartStopPosition
		{
			get { return (System.Drawing.Point)this["StartStopPosition"]; }
			set { this["StartStopPosition"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string ActionPointOnlineUsername
		{
			get { return (string)this["ActionPointOnlineUsername"]; }
			set { this["ActionPointOnlineUsername"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string ActionPointOnlinePassword
		{
			get { return (string)this["ActionPointOnlinePassword"]; }
			set { this["ActionPointOnlinePassword"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string ActionPointOnlineServer
		{
			get { return (string)this["ActionPointOnlineServer"]; }
			set { this["ActionPointOnlineServer"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool APORemember
		{
			get { return (bool)this["APORemember"]; }
			set { this["APORemember"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool UseAPO
		{
			get { return (bool)this["UseAPO"]; }
			set { this["UseAPO"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string GlobalMediaManagerURI
		{
			get { return (string)this["GlobalMediaManagerURI"]; }
			set { this["GlobalMediaManagerURI"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string LocalMediaManagerURI
		{
			get { return (string)this["LocalMediaManagerURI"]; }
			set { this["LocalMediaManagerURI"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string CultureName
		{
			get { return (string)this["CultureName"]; }
			set { this["CultureName"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool CallUpgrade
		{
			get { return (bool)this["CallUpgrade"]; }
			set { this["CallUpgrade"] = value; }
		}
	}
}
