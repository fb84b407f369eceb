/*
 * Holds the state of one topic container and turns part of it into a Container_OpenFile event
 * message for the Flash player. Every property is a plain get/set pair with no checks, so callers
 * can store any value, including null strings. ToString builds the message with an XmlTextWriter
 * over a StringBuilder: it opens lorvator, flashplayer (version 2.0) and event, writes three child
 * elements, then closes the three in reverse order. Flash_TopicsInformation reads TopicID,
 * IsFileExisted and IsUpdateAvailable from arrays of these objects to build its own message.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;

namespace Lorvator.Flash.ExternalInterface
{
	/// <summary>
	/// Summary description for Flash_Container_OpenFile.
	/// </summary>
	public class Flash_Container_OpenFile
	{
		/// <summary>
		/// Of all the fields, ToString reads only containerNumber, startUpPath and startUpFilename;
		/// the rest never appear in the OpenFile message.
		/// </summary>
		private bool		active = false;
		private string		contentXmlFilename = "";
		/// <summary>
		/// Starts at 1; ToString writes it with int.ToString, so a value of 3 becomes
		/// &lt;ContainerNumber&gt;3&lt;/ContainerNumber&gt;.
		/// </summary>
		private int			containerNumber = 1;
		private string		topicID = "";
		private string		topicName = "";
		private string		startUpPath = "";
		private string		startUpFilename = "";
		private bool		isFileExisted = false;
		private string		versionNumberThisMachine = "";
		private string		versionNumberWebSite = "";
		private bool		isUpdateAvailable = false;
		private string		downloadTopicFilenameOnly = "";
		private string		downloadTopicFilenameWithPath = "";
		private string		downloadTopicPathOnly = "";
		private bool		isDownloading = false;
		private bool		isLicenseOK = false;
		private string		questionDataSet = "";
		private string		subjectID = "";
		private string		ageGroup = "";
		private string		subjectName = "";

		#region Interface to Flash (for sending)
		public bool Active
		{
			get 
			{
				return active;
			}
			set
			{
				active = value;
			}
		}
		#endregion

		#region Interface to Flash (for receiving)
		public string ContentXmlFilename
		{
			get 
			{
				return contentXmlFilename;
			}
			set
			{
				contentXmlFilename = value;
			}
		}

		public int ContainerNumber
		{
			get 
			{
				return containerNumber;
			}
			set
			{
				containerNumber = value;
			}
		}

		/// <summary>
		/// Flash_TopicsInformation compares this value, as stored, against trimmed requested IDs
		/// with a case-sensitive ==, so a TopicID of " T1" or "t1" never matches a request for
		/// "T1".
		/// </summary>
		public string TopicID
		{
			get 
			{
				return topicID;
			}
			set
			{
				topicID = value;
			}
		}

		public string TopicName
		{
			get 
			{
				return topicName;
			}
			set
			{
				topicName = value;
			}
		}

		public string StartUpPath
		{
			get 
			{
				return startUpPath;
			}
			set
			{
				startUpPath = value;
			}
		}

		public string StartUpFilename
		{
			get 
			{
				return startUpFilename;
			}
			set
			{
				startUpFilename = value;
			}
		}

		public bool IsFileExisted
		{
			get 
			{
				return isFileExisted;
			}
			set
			{
				isFileExisted = value;
			}
		}

		public string VersionNumberThisMachine
		{
			get 
			{
				return versionNumberThisMachine;
			}
			set
			{
				versionNumberThisMachine = value;
			}
		}

		public string VersionNumberWebSite
		{
			get 
			{
				return versionNumberWebSite;
			}
			set
			{
				versionNumberWebSite = value;
			}
		}

		public bool IsUpdateAvailable
		{
			get 
			{
				return isUpdateAvailable;
			}
			set
			{
				isUpdateAvailable = value;
			}
		}

		public string DownloadTopicFilenameOnly
		{
			get 
			{
				return downloadTopicFilenameOnly;
			}
			set
			{
				downloadTopicFilenameOnly = value;
			}
		}

		public string DownloadTopicFilenameWithPath
		{
			get 
			{
				return downloadTopicFilenameWithPath;
			}
			set
			{
				downloadTopicFilenameWithPath = value;
			}
		}

		public string DownloadTopicPathOnly
		{
			get 
			{
				return downloadTopicPathOnly;
			}
			set
			{
				downloadTopicPathOnly = value;
			}
		}

		public bool IsDownloading
		{
			get 
			{
				return isDownloading;
			}
			set
			{
				isDownloading = value;
			}
		}

		public bool IsLicenseOK
		{
			get 
			{
				return isLicenseOK;
			}
			set
			{
				isLicenseOK = value;
			}
		}

		public string QuestionDataSet
		{
			get 
			{
				return questionDataSet;
			}
			set
			{
				questionDataSet = value;
			}
		}

		public string SubjectID
		{
			get 
			{
				return subjectID;
			}
			set
			{
				subjectID = value;
			}
		}

		public string AgeGroup
		{
			get 
			{
				return ageGroup;
			}
			set
			{
				ageGroup = value;
			}
		}

		public string SubjectName
		{
			get 
			{
				return subjectName;
			}
			set
			{
				subjectName = value;
			}
		}
		#endregion

		///<summary>
		///<lorvator>
		///	<flashplayer version="2.0">
		///		<event name="Container_OpenFile">
		///			<ContainerNumber>0</ContainerNumber>
		///			<Path>c:\</Path>
		///			<FileName>Station.exe</FileName>
		///		</event>
		///	</flashplayer>
		///</lorvator>
		///</summary>
		public override string ToString()
		{
			StringBuilder stringBuilder	= new StringBuilder();
			XmlTextWriter xmlTextWriter	= new XmlTextWriter(new StringWriter(stringBuilder));

			xmlTextWriter.WriteStartElement("lorvator");
			xmlTextWriter.WriteStartElement("flashplayer");
			xmlTextWriter.WriteAttributeString("version", "2.0");

			xmlTextWriter.WriteStartElement("event");
			xmlTextWriter.WriteAttributeString("name", "Container_OpenFile");
			
			// A null path or file name is replaced by an empty string before writing, and the
			// replacement stays in the field, so StartUpPath reads back as "" after this call
			// instead of null.
			if (startUpPath == null) 
			{
				startUpPath = "";
			}
			if (startUpFilename == null) 
			{
				startUpFilename = "";
			}

			// Child order is fixed as ContainerNumber, Path, FileName; the writer escapes
			// XML-special characters such as & or < in the path and file name.
			xmlTextWriter.WriteElementString("ContainerNumber", containerNumber.ToString());
			xmlTextWriter.WriteElementString("Path", startUpPath);
			xmlTextWriter.WriteElementString("FileName", startUpFilename);
    
			// Closes event, flashplayer and lorvator, innermost first, matching the three start
			// calls above.
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndElement();
			
			// Flush pushes the buffered text into the StringWriter and so into stringBuilder
			// before it is read; no XML declaration is produced because WriteStartDocument is
			// never called.
			xmlTextWriter.Flush();
			xmlTextWriter.Close();

			return(stringBuilder.ToString());
		}
	}
}
