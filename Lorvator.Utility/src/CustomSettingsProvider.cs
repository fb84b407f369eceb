using System;
using System.Xml;
using System.Configuration;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Collections.Specialized;
using Lorvator.IO;

namespace Lorvator.Utility
{
	/// <summary>
	/// Base class of settings providers that store application settings
	/// in an XML file.
	/// </summary>
	public abstract class CustomSettingsProvider : SettingsProvider, IApplicationSettingsProvider
	{
		private string _xmlRoot = "Settings";			// Root element for settings in the file
		private string _version = "V1.0";			// Current version number. 
		private string _configDir = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);  // Root folder for settings file. 

		protected abstract string ProductName { get; set; }

		/// <summary>
		/// Override name of XML root element
		/// </summary>
		protected string XmlRoot
		{
			get { return _xmlRoot; }
			set { _xmlRoot = value; }
		}

		/// <summary>
		/// Current version number of the application.
		/// </summary>
		protected string Version
		{
			get { return _version; }
			set { _version = value; }
		}

		public override void Initialize(string name, NameValueCollection col)
		{
			// The provider is registered under ApplicationName, which is the product name, not the
			// name passed in.
			base.Initialize(this.ApplicationName, col);
		}

		/// <summary>
		/// Product name associated with version numbers of this application's user settings. 
		/// Will be used as the name of a user settings file.
		/// </summary>
		public override string ApplicationName
		{
			get { return ProductName; }
			// Setter is ignored so ApplicationName always follows ProductName.
			set { /* Do nothing. */}
		}

		/// <summary>
		/// Full path name of the application settings file.
		/// </summary>
		public virtual string AppSettingsFullPath
		{
			get
			{
				return _configDir + @"\Lorvator\LorvatorConnect\user.config";
			}
		}

		/// <summary>
		/// Cache XmlDocument containing the settings for the current application.
		/// If no file exists, a new one is created with an XML declaration and
		/// the main...version element.
		/// </summary>
		private ConfigXmlDocument _settingsXml;
		private ConfigXmlDocument SettingsXML
		{
			get
			{	
				// Loaded once and cached. A file that exists but fails to load is deleted and
				// replaced in memory by a fresh skeleton; nothing is written to disk until Save.
				if (_settingsXml == null)
				{
					_settingsXml = new ConfigXmlDocument();
					try
					{
						string path = this.AppSettingsFullPath;
						bool LoadedSuccessfully = false;
						if (File.Exists(path))
						{
							try
							{
								_settingsXml.Load(path);
								LoadedSuccessfully = true;
							}
							catch (Exception ex)
							{
								Trace.WriteLine(ex.ToString());
							}

							// Delete any corrupt.
							if (!LoadedSuccessfully)
							{
								IO.IO.DeleteFile(path);
							}
						}

						// Skeleton is root, product and version elements, e.g.
						// Settings/Product/V1.0.
						if (!LoadedSuccessfully)
						{
							// Initialize.
							XmlDeclaration dec = _settingsXml.CreateXmlDeclaration("1.0", "utf-8", "");
							_settingsXml.AppendChild(dec);
							XmlNode root = _settingsXml.CreateNode(XmlNodeType.Element, this.XmlRoot, "");
							_settingsXml.AppendChild(root);
							XmlNode product = _settingsXml.CreateNode(XmlNodeType.Element, this.ProductName, "");
							root.AppendChild(product);
							XmlNode vernode = _settingsXml.CreateNode(XmlNodeType.Element, Version, "");
							product.AppendChild(vernode);
						}
					}
					catch (Exception e)
					{
						Trace.WriteLine(e.ToString());
					}
				}
				return _settingsXml;
			}
		}

		/// <summary>
		/// Save all modified settings to XML storage.
		/// </summary>
		public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection propCol)
		{
			string currentVersion = GetCurrentVersionNumber();
			foreach (SettingsPropertyValue propVal in propCol)
			{
				// Only changed values that have a serialized form are written, and
				// application-scoped values are never written here.
				if (propVal.IsDirty && propVal.SerializedValue != null)
				{
					if (!IsApplicationScoped(propVal.Property))
					{
						SetValue(propVal,currentVersion);
					}
				}
			}
			// Saves the whole document even when nothing was dirty.
			Save();
		}

		/// <summary>
		/// Save to the default file location.
		/// </summary>
		public void Save()
		{
			this.Save(AppSettingsFullPath);
		}

		/// <summary>
		/// Save as file.
		/// </summary>
		public void Save(string fileName)
		{
			try
			{
				string directoryName = Path.GetDirectoryName(fileName);
				if (!Directory.Exists(directoryName))
				{
					IO.IO.CreateDirectory(directoryName);
				}
				// Failures are only traced, so the caller is not told when a save fails.
				SettingsXML.Save(fileName);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// Get all settings values
		/// </summary>
		public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection propCol)
		{
			// The first read goes through SettingsXML; later reads reload the cached document from
			// disk so values written to the file since then are picked up.
			if (_settingsXml != null)
			{
				if (File.Exists(AppSettingsFullPath))
				{
					try
					{
						ConfigXmlDocument reloaded = new ConfigXmlDocument();
						reloaded.Load(AppSettingsFullPath);
						_settingsXml = reloaded;
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.ToString());
					}
				}
			}
			SettingsPropertyValueCollection col = new SettingsPropertyValueCollection();
			string version = GetCurrentVersionNumber();
			foreach (SettingsProperty setting in propCol)
			{
				SettingsPropertyValue propValue = GetPropertyValue(setting, version);
				col.Add(propValue);
			}

			return col;
		}

		/// <summary>
		/// Construct the computer name tweaked for the XML file.
		/// </summary>
		private string ComputerName
		{
			get
			{
				StringBuilder sb = new StringBuilder(SystemInformation.ComputerName);
				// The computer name becomes an XML element name, so it must start with a letter or
				// underscore and may contain only letters, digits, '_', '-' and '.'. The prefix
				// check runs before stripping, so "#PC" becomes "CN_#PC" and then "CN_PC", and
				// "1ST PC" becomes "CN_1STPC".
				char c = sb[0];
				if ((!System.Char.IsLetter(c)) && (c != '_'))
				{
					sb.Insert(0,"CN_");
				}
				// Walking backward means Remove never shifts a character that has not been checked
				// yet.
				for (int i = sb.Length - 1; i >= 0; --i)
				{
					c = sb[i];
					if ((!System.Char.IsLetter(c)) && (!System.Char.IsDigit(c)) && (c != '_') && (c != '-') && (c != '.'))
					{
						sb.Remove(i,1);
					}
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Fetch a single property value from the XML file.
		/// </summary>
		private SettingsPropertyValue GetPropertyValue(SettingsProperty prop, string version)
		{
			SettingsPropertyValue propVal = new SettingsPropertyValue(prop);
			if (IsUserScoped(prop))
			{
				// Get the internal value.
				try
				{
					XmlNode node = null;
					string data;
					try
					{
						if (IsRoaming(prop))
						{
							// Roaming values sit directly under the version element, as
							// Settings/Product/V1.0/Name. Per-computer values sit one level
							// deeper, as Settings/Product/V1.0/CN_PC/Name.
							node = SettingsXML.SelectSingleNode(this.GetProductVersionPath(version) + "/" + prop.Name);
						}
						else
						{
							node = SettingsXML.SelectSingleNode(this.GetProductVersionPath(version) + "/" + this.ComputerName + "/" + prop.Name);
						}
					}
					catch (XPathException esel)
					{
						if (IsRoaming(prop))
						{
							Trace.WriteLine("XPathException in CustomSettingsProvider.GetPropertyValue: " + this.GetProductVersionPath(version) + "/" + prop.Name);
						}
						else
						{
							Trace.WriteLine("XPathException in CustomSettingsProvider.GetPropertyValue: " + this.GetProductVersionPath(version) + "/" + this.ComputerName + "/" + prop.Name);
						}
						Trace.WriteLine(esel.ToString());
					}
					// A missing element falls back to the default value's text, or to an empty
					// string when there is no default. If an exception escapes, SerializedValue is
					// left unset.
					data = "";
					if (node != null)
					{
						data = node.InnerText;
					}
					else if (prop.DefaultValue != null)
					{
						data = prop.DefaultValue.ToString();
					}
					propVal.SerializedValue = data;
				}
				catch (Exception e)
				{
					Trace.WriteLine("GetValue: " + e.ToString());
				}
			}
			// Values just read are marked clean so they are not written back unless changed.
			propVal.IsDirty = false;
			return propVal;
		}

		/// <summary>
		/// Save a single setting value in the XML file.
		/// </summary>
		private void SetValue(SettingsPropertyValue propVal,string version)
		{
			XmlElement machineElement = null;
			XmlElement setElement = null;
			bool isRoaming = IsRoaming(propVal.Property);
			try
			{
				if (isRoaming)
				{
					setElement = (XmlElement) SettingsXML.SelectSingleNode(GetProductVersionPath(version) + "/" + propVal.Name);
				}
				else
				{
					setElement = (XmlElement) SettingsXML.SelectSingleNode(GetProductVersionPath(version) + "/" + ComputerName + "/" + propVal.Name);
				}
			}
			catch (XPathException ex)
			{
				if (isRoaming)
				{
					Trace.WriteLine("SetValue: Xpath exception searching '" + GetProductVersionPath(version) + "/" + propVal.Name + "'");
				}
				else
				{
					Trace.WriteLine("SetValue: Xpath exception searching '" + GetProductVersionPath(version) + "/" + ComputerName + "/" + propVal.Name + "'");
				}
				Trace.WriteLine(ex.ToString());
				setElement = null;
			}
			catch (Exception ex)
			{
				if (isRoaming)
				{
					Trace.WriteLine("SetValue: Xpath exception searching '" + GetProductVersionPath(version) + "/" + propVal.Name + "'");
				}
				else
				{
					Trace.WriteLine("SetValue: Xpath exception searching '" + GetProductVersionPath(version) + "/" + ComputerName + "/" + propVal.Name + "'");
				}
				Trace.WriteLine(ex.ToString());
				setElement = null;
			}
			if (setElement != null)
			{
				// SerializedValue is non-null here because SetPropertyValues filters out null
				// values.
				setElement.InnerText = propVal.SerializedValue.ToString();
			}
			else
			{

				setElement = SettingsXML.CreateElement(propVal.Name);
				setElement.InnerText = propVal.SerializedValue.ToString();
				
				// Get version element.
				XmlNode verNode = null;
				if (isRoaming)
				{
					try
					{
						verNode = SettingsXML.SelectSingleNode(GetProductVersionPath(version));
					}
					catch (XPathException ex)
					{
						Trace.WriteLine("SetValue: Xpath exception searching for version node '" + GetProductVersionPath(version) + "'");
						Trace.WriteLine(ex.ToString());
						setElement = null;
					}
					catch (Exception ex)
					{
						Trace.WriteLine("SetValue: Exception searching for version node '" + GetProductVersionPath(version) + "'");
						Trace.WriteLine(ex.ToString());
						setElement = null;
					}
					// Product and version elements are created when missing so a new version can
					// be written without Upgrade.
					if (verNode == null)
					{
						XmlNode root = SettingsXML.SelectSingleNode("/" + this.XmlRoot);
						XmlNode product = root.SelectSingleNode(ProductName);

						// Verify the ApplicationName node;
						if (product == null)
						{
							product = root.AppendChild(SettingsXML.CreateNode(XmlNodeType.Element, ProductName, null));
						}

						// Verify the version node;
						verNode = product.SelectSingleNode(version);
						if (verNode == null)
						{
							verNode = product.AppendChild(SettingsXML.CreateNode(XmlNodeType.Element, version, null));					
						}
					}
					verNode.AppendChild(setElement);
				}
				else
				{
					// Get machine element.
					string path = GetProductVersionPath(version) + "/" + this.ComputerName; 
					try
					{
						machineElement = SettingsXML.SelectSingleNode(path) as XmlElement;
					}
					catch (XPathException ex)
					{
						Trace.WriteLine("SetValue: Xpath exception searching for machine node '" + path + "'");
						Trace.WriteLine(ex.ToString());
						setElement = null;
					}
					catch (Exception ex)
					{
						Trace.WriteLine("SetValue: Exception searching for machine node '" + path + "'");
						Trace.WriteLine(ex.ToString());
						setElement = null;
					}
					// The computer element is created on first write of a per-computer value for
					// this version.
					if (machineElement == null)
					{
						// Create and save the machine element.
						machineElement = SettingsXML.CreateElement(this.ComputerName);
						try
						{
							XmlNode root = SettingsXML.SelectSingleNode("/" + this.XmlRoot);
							XmlNode product = root.SelectSingleNode(ProductName);

							// Verify the ApplicationName node;
							if (product == null)
							{
								product = root.AppendChild(SettingsXML.CreateNode(XmlNodeType.Element, ProductName, null));
							}

							// Verify the version node;
							verNode = product.SelectSingleNode(version);
							if (verNode == null)
							{
								verNode = product.AppendChild(SettingsXML.CreateNode(XmlNodeType.Element, version, null));					
							}
							verNode.AppendChild(machineElement);
						}
						catch (XPathException ex)
						{
							Trace.WriteLine("SetValue: Append new machine node - Xpath exception searching for version node '" + GetProductVersionPath(version) + "'");
							Trace.WriteLine(ex.ToString());
							setElement = null;
						}
						catch (Exception ex)
						{
							Trace.WriteLine("SetValue: Append new machine node - Exception searching for version node '" + GetProductVersionPath(version) + "'");
							Trace.WriteLine(ex.ToString());
							setElement = null;
						}
					}
					machineElement.AppendChild(setElement);
				}
			}
		}

		/// <summary>
		/// True if the scope of the given property is 'application'.
		/// </summary>
		private bool IsApplicationScoped(SettingsProperty prop)
		{
			return HasSettingScope(prop, typeof(ApplicationScopedSettingAttribute));
		}

		/// <summary>
		/// True if the scope of the given property is 'user'.
		/// </summary>
		private bool IsUserScoped(SettingsProperty prop)
		{
			return HasSettingScope(prop, typeof(UserScopedSettingAttribute));
		}

		/// <summary>
		/// True if the roaming attribute for this setting is set.
		/// </summary>
		private bool IsRoaming(SettingsProperty prop)
		{
			return HasSettingScope(prop, typeof(SettingsManageabilityAttribute));
		}

		/// <summary>
		/// Throws exception if the scope is not application or user
		/// </summary>
		private bool HasSettingScope(SettingsProperty prop, System.Type attributeType)
		{
			// Every property must carry exactly one of user or application scope; otherwise this
			// throws, which stops the whole get or set pass. Roaming is checked separately from
			// scope.
			bool isApp = prop.Attributes[typeof(ApplicationScopedSettingAttribute)] != null;
			bool isUser = prop.Attributes[typeof(UserScopedSettingAttribute)] != null;
			bool isRoaming = prop.Attributes[typeof(SettingsManageabilityAttribute)] != null;
			if (isUser && isApp)
			{
				throw new Exception("Can't mark a setting as User and Application-scoped: " + prop.Name);
			}
			if (!isUser && !isApp)
			{
				throw new Exception("Must mark a setting as User or Application-scoped: " + prop.Name);
			}
			if (attributeType == typeof(ApplicationScopedSettingAttribute))
			{
				return isApp;
			}
			else if (attributeType == typeof(UserScopedSettingAttribute))
			{
				return isUser;
			}
			else if (attributeType == typeof(SettingsManageabilityAttribute))
			{
				return isRoaming;
			}
			return false;
		}

		/// <summary>
		/// Construct an XmlNode path from the element name of the version node.
		/// </summary>
		public virtual string GetProductVersionPath(string version)
		{
			return (GetProductPath() + "/" + version);
		}

		public virtual string GetProductPath()
		{
			return (this.XmlRoot + "/" + this.ProductName);
		}

		/// <summary>
		/// Searches the settings file for the greatest version that
		/// is smaller in value than the current version number.
		/// </summary>
		private string GetPreviousVersionNumber()
		{
			// Version strings carry a leading "V" because an XML element name cannot start with a
			// digit; Substring(1) drops it before parsing, so "V1.0" parses as 1.0.
			Version currentVersion = new Version((GetCurrentVersionNumber().Substring(1)));
			Version max = null;
			XmlNode root = null;
			try
			{
				root = SettingsXML.SelectSingleNode(GetProductPath());
			}
			catch (Exception ex)
			{
				Trace.WriteLine("GetPreviousVersionNumber - could not get product element.");
				Trace.WriteLine(ex.ToString());
			}
			if (root == null)
			{
				return null;
			}
			// Keeps the greatest child version below the current one. With current V2.0 and
			// children V1.0, V1.5 and V3.0, the result is V1.5. Children whose names do not parse
			// as a version are skipped.
			foreach (XmlNode versionNode in root.ChildNodes)
			{
				string versionString = versionNode.Name.Substring(1);
				try
				{
					Version test = new Version(versionString);
					if (test < currentVersion)
					{
						// If version greater than max thus far, then use it.
						if (max == null || test > max)
						{
							max = test;
						}
					}
				}
				catch
				{
					// Ignore if the node is not of format 'Vn.n.n.n'.
					;
				}
			}
			if (max != null)
			{
				// The name is rebuilt from the parsed Version, e.g. "V" + 1.5 gives "V1.5".
				return ("V" + max);
			}
			return null;
		}

		/// <summary>
		/// Construct the string 'Vn.n.n.n' of the current version. 
		/// </summary>
		private string GetCurrentVersionNumber()
		{
			return (Version);
		}

		/// <summary>
		/// Fetch the value of the setting property in the previous version.
		/// </summary>
		public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty prop)
		{
			string version = GetPreviousVersionNumber();
			// With no earlier version, or for an application-scoped setting, the result holds a
			// null PropertyValue.
			if (IsApplicationScoped(prop) || String.IsNullOrEmpty(version))
			{
				SettingsPropertyValue spv = new SettingsPropertyValue(prop);
				spv.PropertyValue = null;
				return spv;
			}
			return GetPropertyValue(prop, version);
		}

		/// <summary>
		/// Remove all values for the current version. 
		/// </summary>
		public void Reset(SettingsContext context)
		{
			try
			{
				XmlNode nd = SettingsXML.SelectSingleNode(GetProductVersionPath(GetCurrentVersionNumber()));
				if (nd != null)
				{
					// RemoveAll clears children and attributes but keeps the version element
					// itself. Nothing is saved here.
					nd.RemoveAll();
				}
			}
			catch (ArgumentException)
			{
				// Do nothing
				;
			}
		}

		/// <summary>
		/// Copy values from the most recent previous version.
		/// </summary>
		public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
		{
			// Get name of the most recent previous version. (e.g. V2.2.1.0)
			string prevVersion = GetPreviousVersionNumber();
			// With no earlier version, the current values are left untouched.
			if (String.IsNullOrEmpty(prevVersion))
			{
				// Do nothing;
				return;
			}
			// Delete current version data.
			Reset(context);
			string currentVersion = GetCurrentVersionNumber();

			// Get all values in V(n-1) version element.
			XmlNode prevVersionElement = SettingsXML.SelectSingleNode(GetProductVersionPath(prevVersion));
			
			// Construct V(n) version element if it doesn't exist.
			XmlNode currentVersionElement = SettingsXML.SelectSingleNode(GetProductVersionPath(currentVersion));
			if (currentVersionElement == null)
			{
				XmlNode leagueNode = SettingsXML.SelectSingleNode(GetProductPath());
				currentVersionElement = _settingsXml.CreateNode(XmlNodeType.Element, Version, "");
				leagueNode.AppendChild(currentVersionElement);
			}
			
			// Copy each previous version setting.
			foreach (XmlNode setting in prevVersionElement.ChildNodes)
			{
				// It's already XML (—no need to re-serialize).
				XmlNode copy = setting.Clone();
				currentVersionElement.AppendChild(copy);
			}
			// Upgrade saves here because Reset and the copy only change the in-memory document.
			Save();
		}
	}
}
