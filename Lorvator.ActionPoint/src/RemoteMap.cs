using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Lorvator.Data;
using System.Globalization;
using Lorvator.IO;

namespace Lorvator.ActionPoint
{
    /// <summary>
    /// Keeps a serial-to-remote-number table, loaded from and saved to RemoteMap.xml, and adds
    /// participants for keypads it has not seen.
    /// </summary>
    public class RemoteMap
    {
        private Hashtable remoteMapping;
        private bool hasRemoteMap = false;
        private ParticipantList participants;
        private int remoteCounter;


        public RemoteMap(ParticipantList list)
        {
            participants = list;
        }

        /// <summary>
        /// Load remote Hash data from File
        /// </summary>
        public void LoadRemoteMapping()
        {
            Settings.Reload();
            // Reset before the mode checks, so an early return still leaves numbering starting at
            // 1.
            remoteCounter = 1;
            // Check for roaming mode
            if (Settings.NetworkMode == 8)
            {
                Trace.WriteLine("Roaming Mode - not loading RemoteMap");
                return;
            }
            else if (Settings.OldQ4s == false)
            {
                Trace.WriteLine("Not using Q4 <= version v1.34 - not loading RemoteMap");
                return;
            }

            // A fresh table replaces any earlier one; if the file is missing the table stays empty
            // and HasRemoteMap is not updated.
            remoteMapping = new Hashtable();
            try
            {
                String doc = Path.Combine(Lorvator.IO.IO.RemotesFolder, "RemoteMap.xml");
                if (!File.Exists(doc))
                {
                    Trace.WriteLine("RemoteMap.xml not found");
                    return;
                }
                XmlDocument mapDoc = new XmlDocument();
                mapDoc.Load(doc);
                XmlNodeList remotes = mapDoc.SelectNodes("descendant::Remote");
                Trace.WriteLine("------------RemoteMap--------------");
                for (int i = 0; i < remotes.Count; i++)
                {
                    if (remotes[i].Attributes["Serial"] == null || remotes[i].Attributes["ID"] == null)
                        continue;
                    int serial = Convert.ToInt32(remotes[i].Attributes["Serial"].Value);
                    int id = Convert.ToInt32(remotes[i].Attributes["ID"].Value);
                    // A repeated Serial keeps the last ID read for it.
                    remoteMapping[serial] = id;
                    // Tracks the highest ID read so new keypads are numbered past it, e.g. IDs 3
                    // and 7 leave the counter at 7, then 8 after the loop.
                    if (remoteCounter < id)
                        remoteCounter = id;
                    Trace.WriteLine("REMOTEMAP - Serial: " + remotes[i].Attributes["Serial"].Value + ", Remote: " + remotes[i].Attributes["ID"].Value);
                }
                Trace.WriteLine("-----------------------------------");
                hasRemoteMap = (remoteMapping.Count > 0);
            }
            catch (Exception exp)
            {
                if (ActionPoint.IsDebug())
                {
                    MessageBox.Show(exp.ToString(), "LoadRemoteMapping");
                }
                Trace.WriteLine(exp.ToString());
                remoteCounter++;
                return;
            }
            // Reached only after a full load; the early returns leave the counter at 1.
            remoteCounter++;
        }

        /// <summary>
        /// RemoteMap exists flag
        /// </summary>
        public bool HasRemoteMap
        {
            get
            {
                return hasRemoteMap;
            }
        }

        /// <summary>
        /// Maps a passed Serial number to an Integer based remote id
        /// </summary>
        /// <param name="serial">Current remote Serial Number</param>
        /// <param name="remoteID">Requested Integer based remote ID</param>
        /// <param name="addNew">Flag to add NPC List if reqested missing</param>
        /// <returns>Returns an integer based remote id, Returns -1 if not found</returns>
        public short TrackRemote(int serial, int remoteID, Boolean addNew)
        {
            // Set true when remoteID is already held by another serial, or when no participant
            // slot is free and addNew is set; either way a fresh number is taken.
            Boolean exists;
            // Loop through hash table (serial - remoteId) and find serial provided
            if (remoteMapping != null)
            {
                // Keys are compared through Convert because entries may hold int or short values.
                IDictionaryEnumerator remoteEnum = remoteMapping.GetEnumerator();
                while (remoteEnum.MoveNext())
                {
                    int key = Convert.ToInt32(remoteEnum.Key);
                    if (key == serial)
                    {
                        return Convert.ToInt16(remoteEnum.Value);
                    }
                }
            }

            //do not remap new remote to an already used Remote number.
            if (remoteMapping == null)
                remoteMapping = new Hashtable();

            exists = false;
            IDictionaryEnumerator remotesEnum = remoteMapping.GetEnumerator();
            while (remotesEnum.MoveNext())
            {
                // Convert.ToInt16 throws if a stored number is outside the short range.
                int value = Convert.ToInt16(remotesEnum.Value);
                if (value == remoteID)
                {
                    exists = true;
                    break;
                }
            }

            // If remote ID exists but Serial is new
            if (!exists && remoteID == 0) // if we couldn't find map then we need to find the next available remote mapping
            {
                Participant p = participants.GetParticipantWithNextAvailalbleRemoteNumber();// Find a Participant with a 0 or -1 Remote ID
                if (p != null)
                    remoteID = p.RemoteID; //Use set remote number from NPC List
                else if (addNew)
                    exists = true; // switch to adding remote if enabled
                else
                    return -1;
            }

            // if remoteID was passed as an parameter and not found (new remote button pushed in with changer) use the next one.
            if (exists)
            {
                if (addNew)
                {
                    // New numbers follow the participant list's highest remote, not the counter
                    // used by MapRemote.
                    short nextID = (short)(participants.GetHighestRemote() + 1);
                    if (!remoteMapping.ContainsKey(serial))
                        remoteMapping.Add(serial, nextID); // map new remote
                    else
                        remoteMapping[serial] = nextID;
                    // setup button in the NPC List
                    string strID = nextID.ToString();
                    ulong id = participants.GetHighestParticipantID();
                    // When participants already have IDs the new one continues that sequence;
                    // otherwise the remote number serves as the ID.
                    if (id != 0)
                    {
                        id++;
                        strID = id.ToString(CultureInfo.InvariantCulture);
                    }
                    participants.CreateParticipant(strID, serial, (int)nextID);
                    // When exists is true but addNew is false, control falls through to -1 without
                    // mapping the serial.
                    return nextID; // return remote ID
                }
            }
            else // if nothing was mapped, save remote id and serial
            {
                // A serial already in the table was returned above, so this Add cannot hit a
                // duplicate key.
                remoteMapping.Add(serial, remoteID); // map new remote
                return (short)remoteID;
            }

            return -1;
        }

        /// <summary>
        /// Maps a passed Serial number to an Integer based remote id
        /// </summary>
        /// <param name="serial">Current remote Serial Number</param>
        /// <param name="addNew">Flag to add NPC List if reqested missing</param>
        /// <returns>Returns an integer based remote id, Returns -1 if not found</returns>
        public short MapRemote(int serial, Boolean addNew)
        {
            // With no table and no permission to add, nothing can be found or created.
            if (remoteMapping == null && !addNew)
                return -1;

            if (remoteMapping != null)
            {
                // Loop through hash table (serial - remoteId) and find serial provided
                IDictionaryEnumerator rE = remoteMapping.GetEnumerator();
                while (rE.MoveNext())
                {
                    int key = Convert.ToInt32(rE.Key);
                    if (key == serial)
                    {
                        return Convert.ToInt16(rE.Value);
                    }
                }
            }

            if (addNew)
            {
                // Add new remote to map
                if (remoteCounter == 0)
                    remoteCounter = 1;
                // The counter is narrowed to short; values above 32767 wrap.
                short x = (short)remoteCounter;
                remoteCounter++;

                if (remoteMapping == null)
                    remoteMapping = new Hashtable();
                // This Add can only run for a serial not found above, so it does not collide.
                remoteMapping.Add(serial, x);// Don't reuse remote numbers if the Network has the same serial number with different remotes!!
                Participant p = participants.FindParticipantByRemoteID(x); // Find a Participant with this remote id
                // An existing participant with this number is reused as is, without its serial
                // being set here.
                if (p == null) // if we couldn't find the participant the map then we need to insert it at the bottom of the list
                {
                    //new remote id n, need new name and id for this remote, so need to fill in participant list
                    string strID = x.ToString(CultureInfo.InvariantCulture);
                    ulong id = participants.GetHighestParticipantID();
                    if (id != 0)
                    {
                        id++;
                        strID = id.ToString(CultureInfo.InvariantCulture);
                    }
                    participants.CreateParticipant(strID, serial, (int)x);
                }
                return x;
            }
            else
                return -1;
        }

        /// <summary>
        /// Clear the Current Hash table map
        /// </summary>
        public void ClearRemoteMap()
        {
            // Only clears entries; numbering continues from remoteCounter, so later numbers are
            // not reused.
            if (remoteMapping != null)
                remoteMapping.Clear();
        }

        /// <summary>
        /// Save the existing remote Map onto File
        /// </summary>
        public bool SaveRemoteMapping()
        {
            try
            {
                // Create XMLDocument
                XmlDocument masterDoc = new XmlDocument();
                XmlElement root = masterDoc.CreateElement("Remotes");
                masterDoc.AppendChild(root);

                // The file is rebuilt from the participant list, not from the in-memory table, so
                // mappings without a participant are not saved.
                foreach (Participant p in participants.Participants)
                {
                    // Skips participants whose serial is missing or 0, as 0 is treated as not set.
                    if (p.Serial != null && p.Serial != 0)
                    {
                        System.Xml.XmlNode remoteNode = masterDoc.CreateNode(XmlNodeType.Element, "Remote", "");
                        // Create Serial Attribute
                        XmlAttribute serialAtt = masterDoc.CreateAttribute("Serial");
                        serialAtt.Value = p.Serial.ToString();
                        remoteNode.Attributes.Append(serialAtt);
                        // Create Remote ID Attribute
                        XmlAttribute rIDAtt = masterDoc.CreateAttribute("ID");
                        rIDAtt.Value = p.RemoteID.ToString();
                        remoteNode.Attributes.Append(rIDAtt);

                        // Append node to END of Document
                        root.AppendChild(remoteNode);
                    }
                }

                // Create Path
                String doc = Path.Combine(Lorvator.IO.IO.RemotesFolder, "RemoteMap.xml");
                // Save Master Remote Doc
                try
                {
                    masterDoc.Save(doc);
                }
                catch (Exception e)
                {
                    Trace.WriteLine("REMOTEMAP ERROR: " + e.ToString());
                    // The user is told, then the save is tried once more; a second failure goes to
                    // the outer catch and returns false.
                    MessageBox.Show("An error occured trying to save the remote Map, please try again!");
                    masterDoc.Save(doc);
                }


                return true;
            }
            catch (Exception exp)
            {
                if (ActionPoint.IsDebug())
                {
                    MessageBox.Show(exp.ToString(), "SaveRemoteMap");
                }
                Trace.WriteLine(exp.ToString());
                return false;
            }
        }

    }
}
