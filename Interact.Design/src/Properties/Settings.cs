using System.Configuration;

namespace Interact.Design.Properties
{
	/// <summary>
	/// Application settings of the designer: the sizes of the layout gallery's thumbnails and of
	/// the elements that hold them.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("120")]
		public int DefaultThumbnailHeight
		{
			get { return (int)this["DefaultThumbnailHeight"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("160")]
		public int DefaultThumbnailWidth
		{
			get { return (int)this["DefaultThumbnailWidth"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("150")]
		public int DefaultThumbnailContainerHeight
		{
			get { return (int)this["DefaultThumbnailContainerHeight"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("172")]
		public int DefaultThumbnailContainerWidth
		{
			get { return (int)this["DefaultThumbnailContainerWidth"]; }
		}
	}
}
