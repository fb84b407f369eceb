/*
 * Loads a standards document, either as plain XML or as an encrypted QSF/QCF file decrypted
 * through Lorvator.IO.IO.DecryptQSF, and answers XPath queries against it. Both constructors call
 * Load, which sets the shared document, fileName and loaded fields that the instance members then
 * read. Header elements such as STATE, TIMESTAMP, YEAR, TITLE and SUBJECT supply display text.
 * TOPIC and STANDARD elements become WinForms tree nodes and list view rows, and GetLabelNames
 * builds matching column headings.
 */
using Lorvator.Standards.Properties;
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace Lorvator.Standards
{
	/*
	 * QSF - contains the state standards in an encrypted XML document
	 */

	public class XmlStandard
	{
		/// <summary>
		/// Load creates this before it can return, so it is never null after construction, but its
		/// DocumentElement is null when nothing was parsed.
		/// </summary>
		private XmlDocument		document;
		/// <summary>
		/// Holds the path Load actually chose, which is the QSF sibling when one exists; IsCategory
		/// and IsNull read it.
		/// </summary>
		private string			fileName;
		private bool			loaded;

		/// <summary>
		/// Looks the file up in XmlStandards.StandardFolder.
		/// </summary>
		public XmlStandard(string standardFile)
		{
			Load(XmlStandards.StandardFolder, standardFile);
		}

		public XmlStandard(string path, string standardFile)
		{
			Load(path, standardFile);
		}

		/// <summary>
		/// Only the file name part of standardFile is used, so any directory in it is replaced by
		/// path.
		/// </summary>
		private void Load(string path, string standardFile)
		{
			string originalXMLFile = null;
			string origFileName = Path.GetFileName(standardFile);

			string encryptedFile = path;
			encryptedFile = Path.Combine(encryptedFile, origFileName);
			document = new XmlDocument();

			if (encryptedFile.ToUpper().EndsWith(".XML"))
			{
				string xmlFile = String.Empty;

				// Swaps the last three characters for QSF, so "ma_math.xml" becomes "ma_math.QSF",
				// and the encrypted sibling is preferred when it exists.
				xmlFile = origFileName.Substring(0, origFileName.Length - 3);
				xmlFile += "QSF";

				xmlFile = Path.Combine(Path.GetDirectoryName(encryptedFile),
										xmlFile);
				if (File.Exists(xmlFile))
				{
					if (File.Exists(encryptedFile))
					{
						// The plain XML copy is remembered so it can be deleted once the QSF
						// version has loaded.
						originalXMLFile = encryptedFile;
					}
					encryptedFile = xmlFile;
				}
			}

			this.fileName = encryptedFile;
			// A missing or unparsable XML file leaves loaded false; parse errors only reach the
			// trace output.
			if (this.fileName.ToUpper().EndsWith(".XML"))
			{
				if (File.Exists(this.fileName))
				{
					try
					{
						document.Load(this.fileName);
						loaded = true;
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine(ex.ToString());
					}
				}
			}
			else if (this.fileName.ToUpper().EndsWith(".QSF") || this.fileName.ToUpper().EndsWith(".QCF"))
			{
				// A missing encrypted file leaves loaded false and the document empty.
				if (!File.Exists(this.fileName))
				{
					return;
				}

				try
				{
					FileStream	stream;
					int			length;

					stream = new FileStream(this.fileName, FileMode.Open, FileAccess.Read);
					length = (int)stream.Length;
					byte[]	byteData;

					byteData = new byte[length];
					stream.Read(byteData, 0, length);
					stream.Close();

					string	xmlData;

					xmlData = Lorvator.IO.IO.DecryptQSF(byteData);

					//HACK: notes rendered to the xml string because of null charaters at the end
					//of the xml string.
					xmlData = xmlData.Replace("\0", "");
					// A decryption or parse failure jumps to the catch below, so loaded stays
					// false and the plain XML file is kept.
					document.LoadXml(xmlData);

					loaded = true;

					//converting to QSF, delete original file
					if (!string.IsNullOrEmpty(originalXMLFile))
					{
						// Runs only after LoadXml succeeded; if the delete throws, loaded is
						// already true and the error is only traced.
						File.Delete(originalXMLFile);
					}
				}
				catch (Exception ex)
				{
					// The file name is traced first so the exception can be tied to the file that
					// failed.
					System.Diagnostics.Trace.WriteLine("---" + fileName + "---");
					System.Diagnostics.Trace.WriteLine(ex.ToString());
				}
			}
		}

		/// <summary>
		/// Returns whether the document has been loaded successfully
		/// </summary>
		public bool Loaded
		{
			get { return loaded; }
		}

		/// <summary>
		/// Returns the State code from the standard
		/// </summary>
		public string State
		{
			// Returns null when there is no document, no STATE element anywhere, or no code
			// attribute on the first one found.
			get
			{
				XmlNode node;

				if (document.DocumentElement != null)
				{
					node = document.DocumentElement.SelectSingleNode("//STATE");
					if (node != null)
					{
						if (node.Attributes["code"] != null)
						{
							return node.Attributes["code"].Value;
						}
					}
				}
				return null;
			}
		}
		public DateTime TimeStamp
		{
			get
			{
				// Parses with a fixed en-US culture so day and month order does not depend on the
				// machine; a missing element or a failed parse gives DateTime.MinValue.
				DateTime timeStamp = DateTime.MinValue;
				if (document.DocumentElement != null)
				{
					XmlNode node;

					node = document.DocumentElement.SelectSingleNode("//TIMESTAMP");
					if (node != null)
					{
						DateTime.TryParse(node.InnerText,
										  System.Globalization.CultureInfo.CreateSpecificCulture("en-US"),
										  System.Globalization.DateTimeStyles.None,
										  out timeStamp);
						return timeStamp;
					}
				}

				return timeStamp;
			}
		}

		public int Year
		{
			get
			{
				// A missing element gives Int32.MinValue, but a present element that fails to
				// parse gives 0, because TryParse sets its out value to 0.
				int year = Int32.MinValue;
				if (document.DocumentElement != null)
				{
					XmlNode node;

					node = document.DocumentElement.SelectSingleNode("//YEAR");
					if (node != null)
					{
						Int32.TryParse(node.InnerText, out year);
						return year;
					}
				}

				return year;
			}
		}

		public bool IsCategory
		{
			get
			{
				// Decided by the path Load chose, so a QCF file counts as a category.
				return fileName.ToUpper().EndsWith(".QCF");
			}
		}
		/// <summary>
		/// Decrypts a QSF standards file
		/// </summary>
		/// <param name="PathToQSF">Path to the QSF to decrypt</param>
		/// <returns>XmlDocument of the decrypted file</returns>
		public static XmlDocument DecryptStandardsQSF(string PathToQSF)
		{
			XmlDocument xmlDoc = null;
			
			// Returns null for an empty path or a missing file; decryption and parse exceptions
			// are not caught here and reach the caller.
			if (String.IsNullOrEmpty(PathToQSF) || !File.Exists(PathToQSF)) return null;
			
			FileStream stream;
			int length;
			stream = new FileStream(PathToQSF, FileMode.Open, FileAccess.Read);
			length = (int)stream.Length;
			byte[] byteData;

			byteData = new byte[length];
			stream.Read(byteData, 0, length);
			stream.Close();

			string xmlData;
			xmlData = Lorvator.IO.IO.DecryptQSF(byteData);

			//HACK: notes rendered to the xml string because of null charaters at the end
			//of the xml string.
			xmlData = xmlData.Replace("\0", "");
			// An empty decrypted string also yields null instead of an empty document.
			if (!String.IsNullOrEmpty(xmlData))
			{
				xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(xmlData);
			}

			return xmlDoc;
		}

		/// <summary>
		/// Indexer for the XmlStandard
		/// </summary>
		public TopicNode this[Guid index]
		{
			get { return GetStandard(index); }
		}

		public TopicNode GetStandard(Guid standardID)
		{
			XmlNode node;

			// Guid.ToString gives lower case, so the id is upper-cased to match; unlike
			// GetStandardXmlElement, no lower-case retry is made here.
			node = document.DocumentElement.SelectSingleNode("//TOPIC[@id='" +
				standardID.ToString().ToUpper() + "']");

			if (node != null)
			{
				return new TopicNode(node);
			}

			return null;
		}

		public XmlNode GetStandardXmlElement(Guid standardID)
		{
			// Tries the upper-case id first, then the lower-case one.
			XmlNode node = document.DocumentElement.SelectSingleNode("//STANDARD[@id='" +
				standardID.ToString().ToUpper() + "']");
			if (node == null)
			{
				node = document.DocumentElement.SelectSingleNode("//STANDARD[@id='" +
				standardID.ToString().ToLower() + "']");
			}
			return node;
		}

		public StandardFile GetStandardFile()
		{
			StandardFile	file = new StandardFile();
			XmlNode			titleNode;
			XmlNode			stateNode;
			XmlNode			subjectNode;
			XmlNode			yearNode;

			// Text is built as "STATE SUBJECT - TITLE (YEAR)", skipping missing parts; for
			// example, STATE "MA", SUBJECT "Math" and TITLE "Core" give "MA Math - Core".
			file.FileName = Path.GetFileName(this.fileName);

			titleNode	= document.DocumentElement.SelectSingleNode("//TITLE");
			stateNode	= document.DocumentElement.SelectSingleNode("//STATE");
			subjectNode = document.DocumentElement.SelectSingleNode("//SUBJECT");
			yearNode	= document.DocumentElement.SelectSingleNode("//YEAR");

			file.Text = string.Empty;

			if (stateNode != null)
			{
				file.Text = stateNode.InnerText;
			}

			if (subjectNode != null)
			{
				if (file.Text.Length > 0)
				{
					file.Text += " " + subjectNode.InnerText;
				}
				else
				{
					file.Text = subjectNode.InnerText;
				}
			}

			if (titleNode != null)
			{
				if (file.Text.Length > 0)
				{
					file.Text += " - " + titleNode.InnerText;
				}
				else
				{
					file.Text = titleNode.InnerText;
				}
			}

			if (yearNode != null)
			{
				// The year is appended only when some other text is already present.
				if (file.Text.Length > 0)
				{
					file.Text += " (" + yearNode.InnerText + ")";
				}
			}

			return file;
		}

		/// <summary>
		/// Returns the ListViewItem representation of a standard. If the standard cannot be found
		/// null is returned.
		/// </summary>
		public ListViewItem GetListViewItem(Guid standardID)
		{
			ListViewItem	item;

			if (document.DocumentElement == null)
			{
				return null;
			}

			XmlNode topicNode = document.DocumentElement.SelectSingleNode("//TOPIC[@id='" +
				standardID.ToString().ToUpper() + "']");

			if (topicNode != null)
			{
				item = new ListViewItem();
				TreeNode[]	nodes;
				XmlNode		current = topicNode;
				int			index;
				int			depth;

				// For a TOPIC directly under a STANDARD under the root, depth is 2: slot 1 holds
				// the topic and slot 0 holds its STANDARD.
				depth = GetDepth(topicNode);
				nodes = new TreeNode[depth];

				index = depth - 1;
				nodes[index] = new TopicNode(topicNode);
				index--;
				current = topicNode.ParentNode;
				// Walks up through the ancestors, filling slots from right to left; it stops at an
				// element that is neither TOPIC nor STANDARD, and any slots left null become empty
				// sub-items.
				for (; current != null && index >= 0; current = current.ParentNode, index--)
				{
					if (current.Name == "TOPIC")
					{
						nodes[index] = new TopicNode(current);
					}
					else if (current.Name == "STANDARD")
					{
						// Requires an id attribute and a GRADE child on every STANDARD ancestor.
						string	stdID = current.Attributes["id"].Value;
						string	grade = current["GRADE"].InnerText;

						nodes[index] = new StandardNode(stdID, grade);
					}
					else
					{
						break;
					}
					
				}

				// Sub-item 0 is the state, followed by one sub-item per level, outermost first.
				item.SubItems[0].Text = State;
				for (int i = 0; i < nodes.Length; i++)
				{
					item.SubItems.Add(nodes[i] != null ? nodes[i].Text : String.Empty);
				}
				return item;
			}

			return null;
		}

		/// <summary>
		/// Counts the parent steps up to the XmlDocument, minus one, so the root element is 0, its
		/// children are 1, and so on.
		/// </summary>
		private int GetDepth(XmlNode standard)
		{
			int depth = 0;
			for (; standard.ParentNode != null; standard = standard.ParentNode)
			{
				depth++;
			}

			return depth - 1;
		}

		public void FillTreeNodeCollection(TreeNodeCollection nodes)
		{
			// Clears the collection first; an exception is traced and leaves the nodes already
			// added in place.
			nodes.Clear();
			try
			{
				XmlNodeList	std;

				std = document.DocumentElement.SelectNodes("//STANDARD");

				if (std != null)
				{
					foreach (XmlNode node in std)
					{
						string stdID = node.Attributes["id"].Value;
						string grade = node["GRADE"].InnerText;

						StandardNode stdNode = new StandardNode(stdID, grade);
						nodes.Add(stdNode);

						XmlNodeList	topics;

						//SelectNodes: only the immediate child nodes
						topics = node.SelectNodes("TOPIC");

						foreach (XmlNode topic in topics)
						{
							// depth first
							TopicNode topicNode = new TopicNode(topic);
							// Builds each topic's whole subtree depth first before moving on to
							// the next sibling.
							AddStandardNode(topicNode, stdNode.Nodes);
						}
					}
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.ToString());
			}
		}

		public string[] GetLabelNames()
		{
			// depth order and depth label
			System.Collections.Hashtable	depths = new System.Collections.Hashtable();
			int[]							order;
			int index;


			// Collects one heading per TOPIC depth, keyed by depth in a Hashtable.
			XmlNodeList nodes = document.SelectNodes("//TOPIC");

			foreach (XmlNode topic in nodes)
			{
				int		depth;
				String	lbl;
				
				depth = GetDepth(topic);
				lbl = String.Empty;
				XmlNode labelSearch;

				// Uses the nearest label attribute on the topic or an ancestor; the null check on
				// Attributes is needed because the XmlDocument node has none.
				labelSearch = topic;
				while (labelSearch != null && (labelSearch.Attributes == null ||
												labelSearch.Attributes["label"] == null))
				{
					labelSearch = labelSearch.ParentNode;
				}
				if (labelSearch != null && labelSearch.Attributes != null &&
					labelSearch.Attributes["label"] != null)
				{
					lbl = labelSearch.Attributes["label"].Value;
				}

				// Different labels at the same depth are joined, so "Strand" then "Domain" gives
				// "Strand / Domain"; the substring test skips a label already contained in the
				// stored text.
				if (lbl != String.Empty)
				{
					if (!depths.ContainsKey(depth))
					{
						depths.Add(depth, lbl);
					}
					else if (depths[depth] == String.Empty)
					{
						depths[depth] = lbl;
					}
					else
					{
						string storedLbl = depths[depth].ToString();
						
						if (!storedLbl.Contains(lbl))
						{
							storedLbl += " / " + lbl;
							depths[depth] = storedLbl;
						}
					}
				}
				else if (!depths.ContainsKey(depth))
				{
					// An unlabelled depth gets an empty placeholder, which is later replaced with
					// "Standard".
					depths[depth] = String.Empty;
				}
			}

			// Null means the document has no TOPIC elements.
			if (depths.Count == 0)
			{
				return null;
			}

			// Hashtable order is unspecified, so the keys are copied and sorted to put the
			// headings in ascending depth order.
			order = new int[depths.Keys.Count];
			index = 0;
			System.Collections.IDictionaryEnumerator	enumerator;

			enumerator = depths.GetEnumerator();
			while (enumerator.MoveNext())
			{
				order[index] = Convert.ToInt32(enumerator.Key);
				index++;
			}

			Array.Sort(order);


			foreach (int depth in order)
			{
				if (depths[depth] == String.Empty)
				{
					depths[depth] = "Standard";
				}
			}

			string[]	labels;
			int			labelIndex;

			// The two extra slots hold the fixed State and Grade headings; these line up with
			// GetListViewItem's sub-items when STANDARD elements sit directly under the root.
			labels = new string[depths.Keys.Count + 2];
			labels[0] = "State";
			labels[1] = "Grade";

			labelIndex = 2;
			foreach (int depth in order)
			{
				object key = depth;

				labels[labelIndex] = depths[key].ToString();
				labelIndex++;
			}

			return labels;
		}

		/// <summary>
		/// Adds the node before its children, so the tree keeps document order at every level.
		/// </summary>
		public void AddStandardNode(TopicNode node, TreeNodeCollection nodes)
		{
			nodes.Add(node);

			foreach(XmlNode child in node.GetTopics())
			{
				TopicNode	childNode;

				childNode	= new TopicNode(child);
				this.AddStandardNode(childNode, node.Nodes);
			}	
		}

		/// <summary>
		/// True when no file name was set or nothing was parsed.
		/// </summary>
		public bool IsNull()
		{
			if (fileName.Length == 0 || document.DocumentElement == null)
			{
				return true;
			}
			
			return false;
		}

		public string AuthorityID
		{
			get
			{
				// Reads the id attribute of the root element and needs a parsed document.
				if (document.DocumentElement.Attributes["id"] != null)
				{
					return document.DocumentElement.Attributes["id"].Value;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// The match ignores case and finds "_COMMON_" or "_COMBIN_" anywhere in the name.
		/// </summary>
		public static bool IsStateCommonCoreStandardFileName(string name)
		{
			name = name.ToUpper();
			return (name.Contains("_COMMON_") || name.Contains("_COMBIN_"));
		}

		/// <summary>
		/// The match ignores case and requires the name to begin with "CC_".
		/// </summary>
		public static bool IsNationalCommonCoreStandardFileName(string name)
		{
			name = name.ToUpper();
			return (name.StartsWith("CC_"));
		}
	}
}
