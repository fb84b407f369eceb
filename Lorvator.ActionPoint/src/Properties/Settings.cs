using System.Configuration;

namespace Lorvator.ActionPoint.Properties
{
	/// <summary>
	/// User settings of the presenter program (remotes, toolbar and grid layout, online account),
	/// kept by ActionPointSettingsProvider.
	/// </summary>
	[SettingsProvider(typeof(Lorvator.ActionPoint.ActionPointSettingsProvider))]
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool NoRemotes
		{
			get { return (bool)this["NoRemotes"]; }
			set { this["NoRemotes"] = value; }
		}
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
		public bool RemoteType_Q6
		{
			get { return (bool)this["RemoteType_Q6"]; }
			set { this["RemoteType_Q6"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool RemoteType_QVOTE
		{
			get { return (bool)this["RemoteType_QVOTE"]; }
			set { this["RemoteType_QVOTE"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool OldQ4s
		{
			get { return (bool)this["OldQ4s"]; }
			set { this["OldQ4s"] = value; }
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
		[DefaultSettingValue("0")]
		public int BuzzInType
		{
			get { return (int)this["BuzzInType"]; }
			set { this["BuzzInType"] = value; }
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
		[DefaultSettingValue("True")]
		public bool ShowTimer
		{
			get { return (bool)this["ShowTimer"]; }
			set { this["ShowTimer"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("True")]
		public bool ShowTools
		{
			get { return (bool)this["ShowTools"]; }
			set { this["ShowTools"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool ShowBuzzIn
		{
			get { return (bool)this["ShowBuzzIn"]; }
			set { this["ShowBuzzIn"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool ShowGrid
		{
			get { return (bool)this["ShowGrid"]; }
			set { this["ShowGrid"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("3")]
		public int GridSize
		{
			get { return (int)this["GridSize"]; }
			set { this["GridSize"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int GridDockMode
		{
			get { return (int)this["GridDockMode"]; }
			set { this["GridDockMode"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("8")]
		public int GridColumns
		{
			get { return (int)this["GridColumns"]; }
			set { this["GridColumns"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int TransparencyMode
		{
			get { return (int)this["TransparencyMode"]; }
			set { this["TransparencyMode"] = value; }
		}
		[UserScopedSetting]
		[DefaultSettingValue("3")]
		public int Theme
		{
			get { return (int)this["Theme"]; }
			set { this["Theme"] = value; }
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
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool GotOldSettings
		{
			get { return (bool)this["GotOldSettings"]; }
			set { this["GotOldSettings"] = value; }
		}
	}
}
