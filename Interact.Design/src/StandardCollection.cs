using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Lorvator.Standards;
using Lorvator.Utility;

namespace Interact.Design
{
    /// <summary>
    /// This is a value type, so each assignment or pass-by-value copies Table and StandardID, and
    /// changing a copy leaves the original unchanged.
    /// </summary>
    public struct Standard
    {
        string table;
        string standardID;

        public string Table
        {
            get { return table; }
            set { table = value; }
        }

        public string StandardID
        {
            get { return standardID; }
            set { standardID = value; }
        }
    }

    /// <summary>
    /// Standard IDs are grouped by standards file name. The SortedDictionary keeps the names in
    /// order, so enumeration and serialized output follow key order.
    /// </summary>
    public class StandardCollection : ICloneable
    {
        SortedDictionary<string, List<string>> m_standardsCollection = new SortedDictionary<string, List<string>>();

        public StandardCollection()
        {
        }

        /// <summary>
        /// Merging into an empty collection with no table name copies every list into new lists, so
        /// the copy shares no list instances with the source.
        /// </summary>
        public StandardCollection(StandardCollection objectToCopy)
        {
            this.Merge(objectToCopy, null);
        }

        /// <summary>
        /// When a table name is given, that key is dropped first, so its list ends up exactly as in
        /// the source, or disappears if the source lacks it. All other keys become a union with
        /// duplicates skipped, keeping existing items first and appending new ones in source order.
        /// </summary>
        public void Merge(StandardCollection objectToCopy, string table)
        {
            if (table != null
                    && m_standardsCollection.ContainsKey(table))
            {
                m_standardsCollection.Remove(table);                
            }
            
            foreach (KeyValuePair<string, List<string>> kvp in objectToCopy.StandardsCollection)
            {
                if (m_standardsCollection.ContainsKey(kvp.Key))
                {
                    List<string> existingStandardList = m_standardsCollection[kvp.Key];
                    foreach (string standard in kvp.Value)
                    {
                        if (!existingStandardList.Contains(standard))
                            existingStandardList.Add(standard);
                    }
                    m_standardsCollection[kvp.Key] = existingStandardList;
                }
                else
                {
                    // A new list is built rather than reusing kvp.Value, so that later changes to
                    // either collection do not show up in the other.
                    List<string> newStandardList = new List<string>();
                    foreach (string standard in kvp.Value)
                    {
                        newStandardList.Add(standard);
                    }
                    m_standardsCollection.Add(kvp.Key, newStandardList);
                }
            }
        }

        #region ICloneable Members

        public object Clone()
        {
            return new StandardCollection(this);
        }

        #endregion

        /// <summary>
        /// Gets the standards lists keyed by collection name.
        /// </summary>
        public SortedDictionary<string, List<string>> StandardsCollection
        {
            get { return m_standardsCollection; }
        }

        /// <summary>
        /// This indexer takes a collection name and returns the list of standards associated with that
        /// collection.
        /// </summary>
        public List<string> this[string collectionName]
        {
            // An unknown collection name throws KeyNotFoundException; no empty list is created
            // here.
            get { return m_standardsCollection[collectionName]; }
        }

        /// <summary>
        /// This method adds Standard to a specified collection in the list.
        /// </summary>
        /// <param name="collectionName">The name of the Standards collection to Add the standard to.</param>
        /// <param name="standardID">The ID of the standard to be added.</param>
        public void Add(string collectionName, string standardID)
        {
            // The first Add for a name creates its list. Duplicate IDs are ignored using
            // List.Contains, which is a case-sensitive comparison.
            if (!m_standardsCollection.ContainsKey(collectionName))
            {
                m_standardsCollection.Add(collectionName, new List<string>());
            }
            List<string> standardsList = m_standardsCollection[collectionName];
            if (!standardsList.Contains(standardID))
                standardsList.Add(standardID);
        }

        /// <summary>
        /// Returns an enumerator that can be used to "foreach" over each of the collections.
        /// </summary>
        /// <returns>An enumerator, as above.</returns>
        public SortedDictionary<string, List<string>>.Enumerator GetEnumerator()
        {
            return m_standardsCollection.GetEnumerator();
        }

        public void Serialize(XmlWriter w)
        {
            w.WriteStartElement("Standards");

            foreach (KeyValuePair<string, List<string>> kvp in this)
            {
                w.WriteStartElement("StandardsFile");
                w.WriteAttributeString("Name", kvp.Key);

                foreach (string standard in kvp.Value)
                {
                    // Only IDs that pass the GUID check after upper-casing are written, and they
                    // are always written in upper case. A file with no valid IDs still gets an
                    // empty StandardsFile element.
                    if (Helpers.IsValidGuid(standard.ToUpper()))
                        w.WriteElementString("Standard", standard.ToUpper());
                }
                w.WriteEndElement();
            }

            w.WriteEndElement();
        }

        /// <summary>
        /// New method for deserializing the new style saved standards collection.
        /// </summary>
        /// <param name="standardsNode"></param>
        public void Deserialize(XmlNode standardsNode)
        {
            if (standardsNode != null)
            {
                // this is the new saving format. It has a "Standards" node which has
                // a list of "StandardsFile" nodes each with a list of about guids and one attribute
                // called "Name". The "Name" attribute is the same string that is used
                // as the key to m_standardsCollection.
                XmlNodeList standardsFileList = standardsNode.ChildNodes;
                foreach (XmlNode standardsFile in standardsFileList)
                {
                    // A StandardsFile element with no text content holds no IDs, so it is skipped
                    // and its name is not added as an empty entry.
                    if (standardsFile.InnerText.Length > 0)
                    {
                        XmlNodeList standardNodesForCollection = standardsFile.ChildNodes;
                        foreach (XmlNode standardNode in standardNodesForCollection)
                        {
                            if (standardNode.InnerText.Length > 0 && Helpers.IsValidGuid(standardNode.InnerText))
                            {
                                // Check for Name first, then Table (for backward compatibility).
                                XmlAttribute collectionNameNode = standardsFile.Attributes["Name"];
                                if (collectionNameNode == null)
                                    collectionNameNode = standardsFile.Attributes["Table"];

                                // IDs keep the case they have in the XML. Since Serialize writes
                                // upper case, a save and reload produces upper-case IDs.
                                this.Add(collectionNameNode.Value, standardNode.InnerText);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves all standard file names for a given state. The response includes both Common Core and
        /// non-Common Core files. All state abbreviations on the standard file name are checked with case
        /// insensitive comparisons.
        /// </summary>
        /// <param name="stateAbbreviation">The state abbreviation for the state whose files we want to retrieve.</param>
        /// <returns>An enumeration of the file names that match the state parameter.</returns>
        public IEnumerable<string> StandardFileNamesForStateAbbreviation(string stateAbbreviation)
        {
            // This is a case-insensitive prefix match, evaluated lazily, so "tx" matches "TX_Math"
            // and any other key beginning with those letters.
            return this.StandardsCollection.Keys.Where(
                kvpt => kvpt.StartsWith(stateAbbreviation, StringComparison.OrdinalIgnoreCase));
        }


        /// <summary>
        /// A convenience method to test whether a state has a Common Core standards file.
        /// </summary>
        /// <param name="stateAbbreviation"></param>
        /// <returns></returns>
        public bool HasStateCommonCoreFileForStateAbbreviation(string stateAbbreviation)
        {
            // An empty string is the "not found" result of
            // StateCommonCoreFileForStateAbbreviation.
            return this.StateCommonCoreFileForStateAbbreviation(stateAbbreviation).Length > 0;
        }

        /// <summary>
        /// Convenience method to retrieve the state's Common Core standard file name for a given
        /// state (if it has one).
        /// </summary>
        /// <param name="stateAbbreviation"></param>
        /// <returns>Standard file name or an empty string if the specified state does not have one.</returns>
        public string StateCommonCoreFileForStateAbbreviation(string stateAbbreviation)
        {
            string stateCommonCoreStandardFileName = string.Empty;

            IEnumerable<string> fileNamesForState = this.StandardFileNamesForStateAbbreviation(stateAbbreviation);
            // Keys come in sorted order, so when several files qualify, the first one in that
            // order is returned.
            foreach (string fileName in fileNamesForState)
            {
                if (XmlStandard.IsStateCommonCoreStandardFileName(fileName))
                {
                    stateCommonCoreStandardFileName = fileName;
                    break;
                }
            }

            return stateCommonCoreStandardFileName;
        }
    }
}
