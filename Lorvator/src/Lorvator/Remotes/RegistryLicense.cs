using System;
using System.ComponentModel;

namespace Lorvator.Remotes
{
	/// <summary>
	/// The license RegistryLicenseProvider grants: the key it found for the type.
	/// </summary>
	internal class RegistryLicense : License
	{
		private Type type;
		private string key;

		public RegistryLicense(Type type, string key)
		{
			this.type = type;
			this.key = key;
		}

		public override string LicenseKey { get { return key; } }

		public override void Dispose()
		{
		}
	}
}
