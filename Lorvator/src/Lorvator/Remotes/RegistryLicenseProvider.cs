using System;
using System.ComponentModel;
using Microsoft.Win32;
using Lorvator.Remotes;

namespace Lorvator.Remotes {

	/// <summary>
	/// Provides runtime licensing using the registry. The license's key is 
	/// the unmanaged type's GUID.		
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	internal class RegistryLicenseProvider : LicenseProvider {
		/// <summary>
		/// Initializes a new instance of the RegistryLicenseProvider class.
		/// </summary>
		public RegistryLicenseProvider() {			
		}

		/// <summary>
		/// Gets a license for the given type, from the registry at design time or from the saved license key at runtime.
		/// </summary>
		/// <returns>A license object, or <see langword="null"/> if <paramref name="allowExceptions"/> is <see langword="false"/> and the requested license doesn't exist.</returns>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
			RegistryLicense license = null;
			if (context.UsageMode == LicenseUsageMode.Designtime) {
				string strKey = GetRegKey(type);
				if ((strKey != null) && IsKeyValid(strKey, type)) {
					license = new RegistryLicense(type, strKey);
					context.SetSavedLicenseKey(type, license.LicenseKey);
					return license;
				} else {
					if (allowExceptions) {
						throw new LicenseException(type, instance, "Your License is Invalid");
					}
				}
			} else {
				// if its runtime, check to see if there is a saved license key (design
				// time will have stored the key)
				if (context.UsageMode == LicenseUsageMode.Runtime) {
					string key = context.GetSavedLicenseKey(type, null);
					if ((key != null) && IsKeyValid(key, type)) {
						license = new RegistryLicense(type, key);
						return license;
					} else {
						if (allowExceptions) {
							throw new LicenseException(type, instance, "Your License is Invalid");
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the license key from the registry for the given type.
		/// </summary>
		protected string GetRegKey(Type type) {
			// Check the registry for the key
			RegistryKey hostkey = Registry.CurrentUser.OpenSubKey("Software\\Lorvator\\HostKeys");
			if (hostkey != null) {
				string strHostKey = (string)hostkey.GetValue(type.GUID.ToString());
				hostkey.Close();
				// pull key off of the registry
				return strHostKey;
			}
			return null;
		}

		/// <summary>
		/// Validates the key by comparing it to the string "Installed".
		/// </summary>
		/// <param name="key">The license key</param>
		/// <param name="type">The licensed type</param>
		/// <returns>a boolean to indicate a Valid Key</returns>
		protected bool IsKeyValid(string key, Type type) {
			if (String.Compare("Installed", key, false) == 0) {
				return true;
			}
			return false;
		}
	}
}
