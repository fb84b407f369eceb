using System.Configuration;

namespace Lorvator.Utility.Properties
{
	/// <summary>
	/// Application settings of this assembly; AppTitle is the caption of the simple dialogs.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("Lorvator Connect")]
		public string AppTitle
		{
			get { return (string)this["AppTitle"]; }
		}
	}
}
