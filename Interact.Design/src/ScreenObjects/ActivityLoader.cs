using System;
using System.Xml;
using System.Diagnostics;

namespace Interact.Design.ScreenObjects
{
	/// <summary>
	/// Reads activity XML files; the format version decides how older files are treated.
	/// </summary>
	class ActivityLoader
	{
		#region -- Helper methods used for loading --------------------------------------------
		/// <summary>
		/// A helper method to get the doc version from the xml file.  returns 0 if file doesnt exist
		/// or it will return the version as a double.  This can be used to compare to a specific version
		/// </summary>
		public static double GetXMLActDocVersion (string filename)
		{
			double docVersion = 0;
			try 
			{
				XmlDocument xmlActDoc = new XmlDocument();
				xmlActDoc.Load(filename);
				
				// The first DocVersion element anywhere in the document is used, whatever its
				// depth.
				XmlNode docVersionNode = xmlActDoc.SelectSingleNode("//DocVersion");
				if(docVersionNode != null)
				{
					// Parsed with the current culture, so a decimal separator that differs from
					// the file's makes Parse throw and the version falls back to 0.
					docVersion = double.Parse(docVersionNode.InnerText);
				}
				else
				{
					// assume that if it does not exist that it is an old file
					docVersion = 0;
				}
			}
			catch (Exception ex) 
			{
				Trace.WriteLine(ex.ToString());

                System.Console.WriteLine(ex.ToString());
			}
			// 0 covers both a file without DocVersion and any load or parse failure, so callers
			// cannot tell them apart.
			return docVersion;
		}
		#endregion

		#region -- Xml loading for Activities --------------------------------------------
		
		public static bool LoadXMLFromFile (string filename, InteractDocument document)
		{
			double docVersionNum = GetXMLActDocVersion(filename);
					
			return true;
		}

        #endregion
	}
}
