using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Lorvator.IO;

namespace Lorvator.ActionPoint
{
	#region CustomSettingsProvider Class

	/// <summary>
	/// Abstract base for a provider that keeps settings in an XML file laid out as
	/// Root/Product/Version/[ComputerName/]Setting. Subclasses supply ProductName and may change
	/// XmlRoot and Version. Values without roaming go under a ComputerName element, and roaming
	/// ones sit directly under the version.
	/// </summary>
	public abstract class CustomSettingsProvider : SettingsProvider, IApplicationSettingsProvider
    {
        #region Fields

        private ConfigXmlDocument _settingsXml = null;
        private string _xmlRoot = "Settings";
        /// <summary>
        /// Used as an element name and parsed after its first character, so it must be a valid XML
        /// name of the form "V1.0".
        /// </summary>
        private string _version = "V1.0";

        private string _configDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		#endregion

		#region Properties

		protected abstract string ProductName { get; set; }

		protected string XmlRoot
		{
			get { return _xmlRoot; }
			set { _xmlRoot = value; }
		}

		protected string Version
		{
			get { return _version; }
			set { _version = value; }
		}
		#endregion

		#region SettingsProvider Overrides & Properties

		/// <summary>
		/// Initialize the provider (SettingsProvider Override)
		/// </summary>
		/// <param name="name">not used</param>
		/// <param name="col">not used</param>
		public override void Initialize(string name, NameValueCollection col)
		{
			// Registers under ApplicationName, which is ProductName, whatever name is passed in.
			base.Initialize(ApplicationName, col);
		}

		/// <summary>
		/// The application name (ProductName, unencoded) (SettingsProvider Property)
		/// </summary>
		public override string ApplicationName
		{
			get { return ProductName; }
			// Assignments are ignored, so the name always follows ProductName.
			set {}
		}
        #endregion

        #region Util Properties
        public virtual string AppSettingsFullPath
		{
			// implementation to provide settings file path
			get
			{
                // A fixed file under the local application-data folder. Override this to change
                // it.
                return _configDir + @"\Lorvator\LorvatorConnect\user.config";
			}
		}

		private ConfigXmlDocument SettingsXML
		{
			get
			{
				// Loaded lazily, once. A missing or unreadable file leads to a fresh skeleton of
				// declaration, root, product and version. Nothing reaches disk until Save.
				if (_settingsXml == null)
				{
					// The in-memory XML representation was not created yet, create it...
					_settingsXml = new ConfigXmlDocument();
					try
					{
						string path = AppSettingsFullPath;
						bool loaded = false;
						if (File.Exists(path))
						{
							// The file already exists, load it...
							try
							{
								_settingsXml.Load(path);
								loaded = true;
							}
							catch (Exception ex)
							{
								Trace.WriteLine(ex.ToString());
							}

							// A file that fails to parse is deleted, so the rebuilt skeleton
							// replaces it on the next save.
							if (!loaded)
							{
								// The file is corrupt; delete it...
								Lorvator.IO.IO.DeleteFile(path);
							}
						}

						if (!loaded)
						{
							// Create the file with the basic structure...
							XmlDeclaration xmldecl = _settingsXml.CreateXmlDeclaration("1.0", "utf-8", "");
							_settingsXml.AppendChild(xmldecl);
							XmlNode root = _settingsXml.CreateNode(XmlNodeType.Element, XmlRoot, "");
							_settingsXml.AppendChild(root);
							XmlNode product = _settingsXml.CreateNode(XmlNodeType.Element, ProductName, "");
							root.AppendChild(product);
							XmlNode version = _settingsXml.CreateNode(XmlNodeType.Element, Version, "");
							product.AppendChild(version);
						}
					}
					catch (Exception ex)
					{
						// Failures are only traced. The document returned may be empty or partly
						// built.
						Trace.WriteLine(ex.ToString());
					}
				}

				return _settingsXml;
			}
		}

		/// <summary>
		/// Gives the per-computer element name used for settings without roaming.
		/// </summary>
		private string ComputerName
		{
			get
			{
				// Make the computer name usable as an XML element name...
				StringBuilder name = new StringBuilder(SystemInformation.ComputerName);
				char first = name[0];
				// Element names must start with a letter or underscore, so a name like "7LAB"
				// becomes "CN_7LAB". The prefix is added before the cleanup, so "#1" ends as
				// "CN_1".
				if (!char.IsLetter(first) && first != '_') name.Insert(0, "CN_");
				// Walks backwards so that removing a character never shifts the positions still to
				// be visited. For example, "DEV BOX#2" becomes "DEVBOX2".
				for (int i = name.Length - 1; i >= 0; i--)
				{
					char ch = name[i];
					if (!char.IsLetter(ch) && !char.IsDigit(ch) && ch != '_' && ch != '-' && ch != '.') name.Remove(i, 1);
				}
				return name.ToString();
			}
		}
        #endregion

        #region Provider API

        /// <summary>
		/// Saves setting (UserScoped) of the curently running version to config file (SettingsProvider Override)
		/// </summary>
		/// <param name="context">not used</param>
		/// <param name="propCol">Property collection to save</param>
		public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection propCol)
		{
			// Get the "Virtual" version to save to. App Settings always saved un-versioned...
			string version = GetCurrentVersionNumber();

            foreach (SettingsPropertyValue propVal in propCol)
			{
				// Be sure to only Save the UserSettingsClass, caller decides to call save or not for AppSettings or new UserSettingsClasses...
				// Save the setting...
                if (propVal.IsDirty && null != propVal.SerializedValue)
                {
                    // Throws when a property carries both scope attributes or neither, which stops
                    // the whole save.
                    if (IsApplicationScoped(propVal.Property))
                    {
                        continue;
                    }
                    SetValue(propVal, version);
                }
            }

			// Force a save at this point
			Save();
		}

		/// <summary>
		/// Saves the config file
		/// </summary>
		public void Save()
		{
			// Writes the whole in-memory document, not just the values passed in.
			Save(AppSettingsFullPath);
		}

		/// <summary>
		/// Saves the config file
		/// </summary>
		public void Save(string fileName)
		{
			// Save the XML to file...
			try
			{
				// Resolve the directory name...
				string dir = Path.GetDirectoryName(fileName);

				// Create the directory if it does not exist...
				if (!Directory.Exists(dir)) Lorvator.IO.IO.CreateDirectory(dir);

				// Save it...
				SettingsXML.Save(fileName);
			}
			catch (Exception ex)
			{
				// Save errors are only traced, and the in-memory values remain.
				Trace.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// Get property values from XML representation. (SettingsProvider Override)
		/// </summary>
		/// <param name="context">Caller specified context</param>
		/// <param name="propCol">Setting variables to fetch</param>
		public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection propCol)
		{
			// If the config file has been saved, reload it
			if (_settingsXml != null)
			{
				// Only after the first load does each read reload from disk. This picks up changes
				// saved by another instance. The first load happens lazily in SettingsXML.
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

			// Create new collection of values
			SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

			// Keep a property for the version number
			string version = GetCurrentVersionNumber();

			foreach (SettingsProperty prop in propCol)
			{
				// Need to always read using current version anything that is not application-scoped
				SettingsPropertyValue val = GetPropertyValue(prop, version);

                Debug.Assert(null != val);

                values.Add(val);

			}

			return values;
		}

		/// <summary>
		/// Fetch value from XML file (Helper) - Uses specified version!
		/// </summary>
		/// <param name="prop">The property requested</param>
		/// <param name="version">The specific version requested</param>
		private SettingsPropertyValue GetPropertyValue(SettingsProperty prop, string version)
		{
			// Create new value placefolder...
			SettingsPropertyValue value = new SettingsPropertyValue(prop);

			// Skip ApplicationSettings because they are read only...
			if (IsUserScoped(prop))
			{
				try
				{
					// Find path for the property...
					XmlNode node = null;
					
					try
                    {
						// The XPath is built by concatenation, so setting names must be valid
						// element names. On an XPathException the node stays null and the default
						// is used.
						if (IsRoaming(prop)) node = SettingsXML.SelectSingleNode(GetProductVersionPath(version) + "/" + prop.Name);
						else node = SettingsXML.SelectSingleNode(GetProductVersionPath(version) + "/" + ComputerName + "/" + prop.Name);
					}
					catch (XPathException ex)
					{
						if (IsRoaming(prop)) Trace.WriteLine("XPathException in CustomSettingsProvider.GetPropertyValue: "  + GetProductVersionPath(version) + "/" + prop.Name);
						else Trace.WriteLine("XPathException in CustomSettingsProvider.GetPropertyValue: " + GetProductVersionPath(version) + "/" + ComputerName + "/" + prop.Name);
						Trace.WriteLine(ex.ToString());
					}
					
					// Get the XmlNode for this settings variable...
					string v = "";

					// The stored text wins. Without a node, the default value's string is used, or
					// "" when there is no default.
					if (node != null) v = node.InnerText;
					else if (prop.DefaultValue != null) v = prop.DefaultValue.ToString();

					value.SerializedValue = v;
				}
				catch (Exception ex)
				{
					Trace.WriteLine("GetValue: " + ex.ToString());
				}
			}

			// Freshly read values are marked clean, so SetPropertyValues writes back only the ones
			// that change.
			value.IsDirty = false;
			return value;
		}

		/// <summary>
		/// Set a value (Helper) - Uses specified version!
		/// </summary>
		/// <param name="propVal">Property value to set</param>
		/// <param name="version">Version string to use</param>
		private void SetValue(SettingsPropertyValue propVal, string version)
		{
			XmlElement computerNode = null, valueNode = null;
			bool roaming = IsRoaming(propVal.Property);

			// Find the value node using the version specified...
			try
			{
				if (roaming) valueNode = (XmlElement)SettingsXML.SelectSingleNode(GetProductVersionPath(version) + "/" + propVal.Name);
				else valueNode = (XmlElement)SettingsXML.SelectSingleNode(GetProductVersionPath(version) + "/" + ComputerName + "/" + propVal.Name);
			}
			catch(System.Xml.XPath.XPathException ex)
			{
				if (roaming) Trace.WriteLine("SetValue: Xpath exception searching '" + GetProductVersionPath(version) + "/" + propVal.Name + "'");
				else Trace.WriteLine("SetValue: Xpath exception searching '" + GetProductVersionPath(version) + "/" + ComputerName + "/" + propVal.Name + "'");
				Trace.WriteLine(ex.ToString());
				valueNode = null;
			}
			catch(System.Exception ex)
			{
				if (roaming) Trace.WriteLine("SetValue: Xpath exception searching '" + GetProductVersionPath(version) + "/" + propVal.Name + "'");
				else Trace.WriteLine("SetValue: Xpath exception searching '" + GetProductVersionPath(version) + "/" + ComputerName + "/" + propVal.Name + "'");
				Trace.WriteLine(ex.ToString());
				valueNode = null;
			}

			// An existing node is overwritten in place. Otherwise the value node is created, along
			// with any missing product, version or computer parents.
			if (valueNode != null)
			{
				valueNode.InnerText = propVal.SerializedValue.ToString();
			}
			else
			{
				XmlNode versionNode = null;

				// The property was not found, so we need to construct it. This allows new settings to be added at any time (before the application is installed)
				// Create the value node...
				valueNode = SettingsXML.CreateElement(propVal.Name);
				valueNode.InnerText = propVal.SerializedValue.ToString();

				// Find the version node using the version specified...
				if (roaming)
				{

					try
					{
						versionNode = SettingsXML.SelectSingleNode(GetProductVersionPath(version));
					}
					catch(System.Xml.XPath.XPathException ex)
					{
						Trace.WriteLine("SetValue: Xpath exception searching for version node '" + GetProductVersionPath(version) + "'");
						Trace.WriteLine(ex.ToString());
						valueNode = null;
					}
					catch(System.Exception ex)
					{
						Trace.WriteLine("SetValue: Exception searching for version node '" + GetProductVersionPath(version) + "'");
						Trace.WriteLine(ex.ToString());
						valueNode = null;
					}
					if (versionNode == null)
					{
						XmlNode rootNode = SettingsXML.SelectSingleNode("/" + XmlRoot);
						XmlNode productNode = rootNode.SelectSingleNode(ProductName);
						if (productNode == null) productNode = rootNode.AppendChild(SettingsXML.CreateNode(XmlNodeType.Element, ProductName, null));
						versionNode = productNode.SelectSingleNode(version);
						// A version seen for the first time gets its own element, for example the
						// first save after Version changes to V2.0.
						if (versionNode == null) versionNode = productNode.AppendChild(SettingsXML.CreateNode(XmlNodeType.Element, version, null));
					}
					versionNode.AppendChild(valueNode);
				} 
				else
				{
					// Find the computer node...
					string computerPath = GetProductVersionPath(version) + "/" +  ComputerName;
					try
					{
						computerNode = SettingsXML.SelectSingleNode(computerPath) as XmlElement;
					}
					catch(System.Xml.XPath.XPathException ex)
					{
						Trace.WriteLine("SetValue: Xpath exception searching for machine node '" + computerPath + "'");
						Trace.WriteLine(ex.ToString());
						valueNode = null;
					}
					catch(System.Exception ex)
					{
						Trace.WriteLine("SetValue: Exception searching for machine node '" + computerPath + "'");
						Trace.WriteLine(ex.ToString());
						valueNode = null;
					}

					if (computerNode == null)
					{
						// This is the first non-roaming value for this computer in this version,
						// so a computer node is created under the version node.
						computerNode = SettingsXML.CreateElement(ComputerName);
						try
						{
							XmlNode rootNode = SettingsXML.SelectSingleNode("/" + XmlRoot);
							XmlNode productNode = rootNode.SelectSingleNode(ProductName);
							if (productNode == null) productNode = rootNode.AppendChild(SettingsXML.CreateNode(XmlNodeType.Element, ProductName, null));
							versionNode = productNode.SelectSingleNode(version);
							if (versionNode == null) versionNode = productNode.AppendChild(SettingsXML.CreateNode(XmlNodeType.Element, version, null));
							versionNode.AppendChild(computerNode);
						}
						catch(System.Xml.XPath.XPathException ex)
						{
							Trace.WriteLine("SetValue: Append new machine node - Xpath exception searching for version node '" + GetProductVersionPath(version) + "'");
							Trace.WriteLine(ex.ToString());
							valueNode = null;
						}
						catch(System.Exception ex)
						{
							Trace.WriteLine("SetValue: Append new machine node - Exception searching for version node '" + GetProductVersionPath(version) + "'");
							Trace.WriteLine(ex.ToString());
							valueNode = null;
						}
					}

					// Add the value as a child of the computer node...
					computerNode.AppendChild(valueNode);
				}
			}
		}
		#endregion

		#region Util Functions

		private bool IsApplicationScoped(SettingsProperty prop)
		{
			return HasSettingScope(prop, typeof(ApplicationScopedSettingAttribute));
		}

		private bool IsUserScoped(SettingsProperty prop)
		{
			return HasSettingScope(prop, typeof(UserScopedSettingAttribute));
		}

		private bool IsRoaming(SettingsProperty prop)
		{
			return HasSettingScope(prop, typeof(SettingsManageabilityAttribute));
		}

		private bool HasSettingScope(SettingsProperty prop, Type attributeType)
		{
            // We're going to make assert #1
            Debug.Assert(attributeType == typeof(ApplicationScopedSettingAttribute) || 
                  attributeType == typeof(UserScopedSettingAttribute) ||
                  attributeType == typeof(SettingsManageabilityAttribute));

			bool application = null != prop.Attributes[typeof(ApplicationScopedSettingAttribute)];
			bool user = null != prop.Attributes[typeof(UserScopedSettingAttribute)];
			bool roaming = null != prop.Attributes[typeof(SettingsManageabilityAttribute)];

			// Bitwise & on bools gives the same result as && here.
			if ( user &  application )  
				throw new Exception("Can't mark a setting as User and Application-scoped: " + prop.Name);
			if ( !user && !application )  
				throw new Exception("Must mark a setting as User or Application-scoped: " + prop.Name);


            if (attributeType == typeof(ApplicationScopedSettingAttribute)) return application;
			else if (attributeType == typeof(UserScopedSettingAttribute)) return user;
			else if (attributeType == typeof(SettingsManageabilityAttribute)) return roaming;
  
			// assert #2 - so all our cases with attributeType are handled above
			Debug.Assert(false);
			return false;
		}

		public virtual string GetProductVersionPath(string version)
		{
			Debug.Assert(!string.IsNullOrEmpty(version));
			// Gives, for example, "Settings/<ProductName>/V1.0". The version must be non-empty.
			return GetProductPath() + "/" + version;
		}

		public virtual string GetProductPath()
		{
			return XmlRoot + "/" + ProductName;
		}

		/// <summary>
		/// Finds previous version, or null if version is not found
		/// </summary>
		private string GetPreviousVersionNumber()
		{
			// Get the current version number without the pre-fix 'V'...
			string currVersion = GetCurrentVersionNumber().Substring(1);
            // Throws unless Version, minus its first character, parses as a System.Version. The
            // default "V1.0" gives 1.0.
            Version sourceVersion = new Version(currVersion); // the current one for which we want the previous
			Version minLessThanSourceVersion = null;
			XmlNode product = null;

			try
			{
				product = SettingsXML.SelectSingleNode(GetProductPath());
			}
			catch(Exception ex)
			{
				Trace.WriteLine("GetPreviousVersionNumber - could not get product element.");
				Trace.WriteLine(ex.ToString());
			}

			if (product == null) return null;

			foreach(XmlNode n in product.ChildNodes)
			{
                Debug.Assert(n.Name.Length > 0);
                // Drops the leading character of the element name, so "V2.0" gives "2.0" for
                // parsing. Children that don't parse are skipped by the catch below.
                string version = n.Name.Substring(1);
                try
                { 
                    Version v = new Version(version);
                    // Picks the highest version strictly below the current one. With current V2.1
                    // and children V1.0, V2.0, V2.1 and V3.0, the result is V2.0.
                    if (v >= sourceVersion) continue; // its indisputably not the max less than current
                    if (minLessThanSourceVersion == null || v > minLessThanSourceVersion)
                        minLessThanSourceVersion = v;
                }
                catch
                {
                    // Parse failed, this is a corrupt XML setting...
                }
			}

            string temp;
            if (minLessThanSourceVersion != null)
                temp = "V" + minLessThanSourceVersion;
            else temp = null;

			return temp;
		}

		private string GetCurrentVersionNumber()
		{
			return Version;
		}

		/// <summary>
		/// Provider may implement
		/// </summary>
		/// <param name="context">caller specified</param>
		public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty prop)
		{
			// Find the previous version. If there is no previous version, return a null value.
			string version = GetPreviousVersionNumber();
			
			// With no earlier version, or for an application-scoped setting, a value with a null
			// PropertyValue is returned.
			if (IsApplicationScoped(prop) || string.IsNullOrEmpty(version))
			{
				SettingsPropertyValue val = new SettingsPropertyValue(prop);
				val.PropertyValue = null;
				return val;
			}
			else return GetPropertyValue(prop, version);
		}

		/// <summary>
		/// Reset property (for current version)
		/// </summary>
		/// <param name="context">Caller specified context</param>
		public void Reset(SettingsContext context)
		{
			// Get the current version
			try
			{
				XmlNode node = SettingsXML.SelectSingleNode(GetProductVersionPath(GetCurrentVersionNumber()));
				// RemoveAll clears every child of the current version node. That removes roaming
				// values and the values of every computer. Reset doesn't save; Upgrade saves
				// afterwards.
				if (node != null) node.RemoveAll();
			}
			catch(ArgumentException ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		}

		public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
		{
			string previousVersion = GetPreviousVersionNumber();

			if (string.IsNullOrEmpty(previousVersion))
			{
				// There is no previous version, the upgrade should not happen
				return;
			}

			// Reset the current version's config before upgrade
			Reset(context);

			// Try to get the nodes
			string currVersion = GetCurrentVersionNumber();
			XmlNode previous = SettingsXML.SelectSingleNode(GetProductVersionPath(previousVersion));
			XmlNode current = SettingsXML.SelectSingleNode(GetProductVersionPath(currVersion));

			// Reset keeps the version element itself. This branch runs only when the current
			// version never had an element.
			if (current == null)
			{
				XmlNode product = SettingsXML.SelectSingleNode(GetProductPath());
				Debug.Assert(product != null);
				current = this._settingsXml.CreateNode(XmlNodeType.Element, Version, "");
				product.AppendChild(current);
			}

			// Clone(true) copies every child of the previous version, including other computers'
			// nodes, into the current version.
			foreach(XmlNode node in previous.ChildNodes)
			{
				// Create a deep clone of the node and attach it to the new version...
				XmlNode added = node.Clone();
				current.AppendChild(added);
			}
			
			// Save the file
			Save();
		}
		#endregion
	}
	#endregion
}
