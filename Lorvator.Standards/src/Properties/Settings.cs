using System.Configuration;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace Lorvator.Standards.Properties
{
	/// <summary>
	/// Settings of this assembly: LastMapping is the standards file last mapped to, and
	/// AcademicBenchmarkServiceUrl the address of the AcademicBenchmark service (an application
	/// setting: Mono's Save writes an unchanged user setting back empty).
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string LastMapping
		{
			get { return (string)this["LastMapping"]; }
			set { this["LastMapping"] = value; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("net.tcp://localhost:8733/AcademicBenchmarkService")]
		public string AcademicBenchmarkServiceUrl
		{
			get { return (string)this["AcademicBenchmarkServiceUrl"]; }
			set { this["AcademicBenchmarkServiceUrl"] = value; }
		}
	}
}
