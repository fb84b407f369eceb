using System;
using System.Globalization;
using Microsoft.Win32;

namespace Lorvator.WizTeach.Licensing
{
	/// <summary>
	/// Remembers when the activation key was last checked online, in the LastActivationKeyCheck value
	/// under HKCU\Software\Lorvator\WizTeach. Never checked gives DateTime.MinValue.
	/// </summary>
	public class ActivationStatusCheck
	{
		private const string _root = "Software\\Lorvator\\WizTeach";
		private const string _valueName = "LastActivationKeyCheck";

		public DateTime GetLastActivationKeyCheckDate()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_root))
			{
				DateTime lastCheck;
				string value = key == null ? null : key.GetValue(_valueName) as string;
				if (value != null && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out lastCheck))
				{
					return lastCheck;
				}
				return DateTime.MinValue;
			}
		}

		public void UpdateLastActivationKeyCheckDate()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(_root))
			{
				key.SetValue(_valueName, DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
			}
		}
	}
}
