using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Lorvator.Utility;
using Lorvator.Shared;

namespace Lorvator.ActionPoint.Tablet
{
	public class TemplateFile
	{
		#region constructor


		/// <summary>
		/// parses the template file to retrieve the application mappings and the commands to be sent from the tablet
		/// </summary>
		/// <param name="file">the template file in this directory</param>
		public TemplateFile(string file)
		{
			// Stays false when the file is missing, and also when loading throws, because it is
			// set to true only at the end.
			Initialized = false;
			if (!File.Exists(file))
				return;

			XmlDocument _templateCfg = new XmlDocument();
			_templateCfg.Load(file);

			//get the commands for this application
			Applications = new ApplicationMappings();
			XmlNodeList app_nodes = _templateCfg.SelectNodes("/LorvatorMapping/Applications/Application");
			foreach (XmlNode appNode in app_nodes)
			{
				ApplicationMapping appMapping = new ApplicationMapping(appNode);
				
				// Each mapping keeps the path of the file it came from.
				appMapping.Filename = file;
				
				Applications._appMappings.Add(appMapping);
				// If several mappings are marked default, the last one wins.
				if (appMapping.IsDefault)
					Applications.Default = appMapping;
			}

			Initialized = true;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// specify whether the template file has been initialized
		/// </summary>
		public bool Initialized {get;set;}
        
        /// <summary>
		/// the application mappings read from the template file
        /// </summary>
		public ApplicationMappings Applications { get; set; }

        #endregion
    }//class TemplateFile
    
    public class ApplicationMappings
	{
		#region Public Properties

		public ApplicationMapping Default { get; set; }
        internal List<ApplicationMapping> _appMappings { get; set; }

		#endregion

		public ApplicationMappings()
		{
			Default = null;
			_appMappings = new List<ApplicationMapping>();
		}
		/// <summary>
		/// Matches the process name ignoring case. When there is no match, or the name is null, it
		/// returns Default, which may be null.
		/// </summary>
		public ApplicationMapping this[string process]
		{
			get
			{
				foreach (ApplicationMapping _appMapping in _appMappings)
				{
					if (process != null && _appMapping != null && _appMapping.ProcessName != null)
					{
						if (_appMapping.ProcessName.ToUpper() == process.ToUpper())
							return _appMapping;
					}
				}
				return Default;
			}
		}
	}
}//namespace
