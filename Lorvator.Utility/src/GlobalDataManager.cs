using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Lorvator.Utility
{
	/// <summary>
	/// Process-wide data shared by the parts: the mode flags set from the licences, the session
	/// login, and the saved auto-login, district and state kept for the user under
	/// HKCU\Software\Lorvator\Connect (the password encrypted for the current user).
	/// </summary>
	public static class GlobalDataManager
	{
		private const string KeyPath = @"Software\Lorvator\Connect";

		/// <summary>
		/// True until the licences say otherwise (Lorvator.Global.LicenseManager).
		/// </summary>
		public static bool BasicMode = true;

		public static bool PremiumModeB = false;

		/// <summary>
		/// The login of this session.
		/// </summary>
		public static string Username;
		public static string Password;

		public static bool AutoLogin
		{
			get { return GetValue("AutoLogin") == bool.TrueString; }
		}

		public static string OnlineUsername
		{
			get { return GetValue("OnlineUsername"); }
		}

		public static string OnlinePassword
		{
			get
			{
				string value = GetValue("OnlinePassword");
				if (string.IsNullOrEmpty(value))
					return value;
				return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser));
			}
		}

		/// <summary>
		/// Saves (or, with false, clears) the credentials used for the next automatic login.
		/// </summary>
		public static void SetAutoLogin(bool autoLogin, string username, string password)
		{
			SetValue("AutoLogin", autoLogin.ToString());
			SetValue("OnlineUsername", autoLogin ? username : null);
			SetValue("OnlinePassword", autoLogin && !string.IsNullOrEmpty(password)
				? Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser))
				: null);
		}

		/// <summary>
		/// The district of the user's (demo) licence, when one is saved; Guid.Empty otherwise.
		/// </summary>
		public static Guid DistrictOnlineID
		{
			get
			{
				Guid id;
				return Guid.TryParse(GetValue("DistrictOnlineID"), out id) ? id : Guid.Empty;
			}
		}

		public static bool HasDistrictInfo
		{
			get { return DistrictOnlineID != Guid.Empty; }
		}

		/// <summary>
		/// The state chosen by the user, by name.
		/// </summary>
		public static string SelectedState
		{
			get { return GetValue("SelectedState") ?? string.Empty; }
			set { SetValue("SelectedState", value); }
		}

		private static string GetValue(string name)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
			{
				return key == null ? null : key.GetValue(name) as string;
			}
		}

		private static void SetValue(string name, string value)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
			{
				if (value == null)
					key.DeleteValue(name, false);
				else
					key.SetValue(name, value);
			}
		}
	}
}
