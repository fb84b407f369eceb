/*
 * Builds and parses a license key XML document, and reads topic flags from a second XML layout.
 * Each public method first compares its pCheckSum argument with ExpectedCheckSumValue; on a
 * mismatch it returns an empty string, the untouched KeyInformation, or null. CreateXml_PrimaryKey
 * writes elements in a fixed order under lorvator/wizteach/KeyInformation, and ReadXML must read
 * them back in exactly that order because it walks the stream forward one element at a time.
 */
using System;

namespace Lorvator.WizTeach.Licensing {
	public class Xml {
		private const string ExpectedCheckSumValue = "YOUR_CHECKSUM_HERE";

		public string CreateXml_PrimaryKey ( string pPrimaryKey, string pCustomerAccNo,
			string pIsOnHold, string pOptionDate, string pExpiryDate, string pToolsXML, string pTopicsXML,
			string pProductKey, string pSerialNumber, string pActivationCode, string pCheckSum)

		{
			if (pCheckSum != ExpectedCheckSumValue) { return ""; }

			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			// With default settings XmlTextWriter writes no XML declaration and no indentation, so
			// the result is a single line of markup.
			System.Xml.XmlTextWriter XR = new System.Xml.XmlTextWriter( new System.IO.StringWriter( sb ) );
			
			XR.WriteStartElement("lorvator");
			XR.WriteStartElement("wizteach");
			// ReadXML skips past this attribute without checking it.
			XR.WriteAttributeString("version", "2.0");

			//write key information
			XR.WriteStartElement("KeyInformation");

			// Day and year are unpadded, the month is the current culture's abbreviated name, and
			// the time uses the culture's long time format, all separated by spaces.
			string SignatureNow = DateTime.Now.Day + " " + DateTime.Now.ToString("MMM") + " " + DateTime.Now.Year + " " + DateTime.Now.ToLongTimeString();
			XR.WriteElementString("DateTimeStamp", SignatureNow);
			
			XR.WriteElementString("PrimaryKey", pPrimaryKey);
			XR.WriteElementString("CustomerAccNo", pCustomerAccNo);
			XR.WriteElementString("IsOnHold", pIsOnHold);
			XR.WriteElementString("OptionDate", pOptionDate);
			XR.WriteElementString("ExpiryDate", pExpiryDate);
			// The tools and topics strings are written as text, so any markup in them is escaped
			// rather than nested, and ReadXML gets them back as plain strings.
			XR.WriteElementString("Tools", pToolsXML);
			XR.WriteElementString("Topics", pTopicsXML);
			XR.WriteElementString("ProductKey", pProductKey);
			XR.WriteElementString("SerialNumber", pSerialNumber);
			XR.WriteElementString("ActivationCode", pActivationCode);
			XR.WriteEndElement();

			XR.WriteEndElement();
			XR.WriteEndElement();

			XR.Flush();
			XR.Close();

			return sb.ToString();
		}

		public KeyInformation ReadXML(KeyInformation keyv, string pXML, string pCheckSum)
		{
			// On a checksum mismatch the passed object comes back unchanged, with no ErrorMessage
			// set.
			if (pCheckSum != ExpectedCheckSumValue) { return keyv; }

			try
			{
				// The string is parsed as a whole document; with XmlResolver null, external
				// resources it refers to are not resolved.
				System.Xml.XmlTextReader XR = new System.Xml.XmlTextReader(pXML, System.Xml.XmlNodeType.Document, null);
				XR.XmlResolver = null;
				XR.Read();

				XR.ReadStartElement("lorvator");
				XR.ReadStartElement("wizteach");
				XR.ReadStartElement("KeyInformation");

				XR.ReadStartElement("DateTimeStamp");
				// A field is assigned only when the node after its start tag is text; otherwise it
				// keeps whatever value keyv already had, and the same pattern repeats for each
				// element below.
				if (XR.NodeType.ToString() == "Text")
				{
					keyv.DateTimeStamp = XR.ReadString();
					XR.ReadEndElement();
				}

				XR.ReadStartElement("PrimaryKey");
				if (XR.NodeType.ToString() == "Text")
				{
					keyv.PrimaryKey = XR.ReadString();
					XR.ReadEndElement();
				}

				XR.ReadStartElement("CustomerAccNo");
				if (XR.NodeType.ToString() == "Text")
				{
					keyv.CustomerAccNo = XR.ReadString();
					XR.ReadEndElement();
				}

				XR.ReadStartElement("IsOnHold");
				if (XR.NodeType.ToString() == "Text")
				{
					// IsOnHold must hold "True" or "False" in any letter case, and OptionDate must
					// hold a whole number; anything else throws into the outer catch, leaving the
					// earlier fields already filled.
					keyv.IsOnHold = Convert.ToBoolean(XR.ReadString());
					XR.ReadEndElement();
				}

				XR.ReadStartElement("OptionDate");
				if (XR.NodeType.ToString() == "Text")
				{
					keyv.OptionDate = Convert.ToInt32(XR.ReadString());
					XR.ReadEndElement();
				}

				XR.ReadStartElement("ExpiryDate");
				if (XR.NodeType.ToString() == "Text")
				{
					keyv.ExpiryDate = XR.ReadString();
					XR.ReadEndElement();
				}

				XR.ReadStartElement("Tools");
                if (XR.NodeType.ToString() == "Text")
                {
                    keyv.Tools = XR.ReadString();
                    XR.ReadEndElement();
                }

                // A failure while reading Topics is swallowed and sets Topics to empty, and
                // reading then continues with ProductKey from wherever the reader stopped.
                try
                {
                    XR.ReadStartElement("Topics");
                    if (XR.NodeType.ToString() == "Text")
                    {
                        keyv.Topics = XR.ReadString();
                        XR.ReadEndElement();
                    }
                }
                catch
                {
                    keyv.Topics = "";
                }

                XR.ReadStartElement("ProductKey");
                if (XR.NodeType.ToString() == "Text")
                {
                    keyv.ProductKey = XR.ReadString();
                    XR.ReadEndElement();
                }

                XR.ReadStartElement("SerialNumber");
                if (XR.NodeType.ToString() == "Text")
                {
                    keyv.SerialNumber = XR.ReadString();
                    XR.ReadEndElement();
                }

                XR.ReadStartElement("ActivationCode");
                if (XR.NodeType.ToString() == "Text")
                {
                    keyv.ActivationCode = XR.ReadString();
                    XR.ReadEndElement();
                }
				
				XR.Close();
				// Only a complete pass clears ErrorMessage and marks the key file as present; an
				// exception sets the fixed corruption message plus the exception text and leaves
				// IsLicKeyFileExist as it was.
				keyv.ErrorMessage = "";
                keyv.IsLicKeyFileExist = true;
			}
			catch (Exception ex)
			{
				keyv.ErrorMessage = "File Is Corruption!";
				keyv.ErrorMessageExtra = ex.Message.ToString();
			}
			return keyv;
		}

        public System.Collections.ArrayList GetTopicsXml(string pXML, string pCheckSum)
        {
            // Unlike the other readers, a checksum mismatch yields null here rather than an empty
            // result.
            if (pCheckSum != ExpectedCheckSumValue) { return null; }
            
            System.Collections.ArrayList topicList = new System.Collections.ArrayList();

            try
            {
                System.Xml.XmlTextReader XR = new System.Xml.XmlTextReader(pXML, System.Xml.XmlNodeType.Document, null);
                XR.XmlResolver = null;
                XR.Read();

                XR.ReadStartElement("lorvator");
                // This expects a different path, lorvator/flashplayer/event/Topics, from the one
                // the key document uses.
                XR.ReadStartElement("flashplayer");
                XR.ReadStartElement("event");
                
                XR.ReadStartElement("Topics");
                // Reads at most 40 Topic elements by attribute index on the current node: the
                // fourth attribute, read as a boolean, decides whether the third, read as an
                // integer, is added. Any exception, including running out of Topic elements before
                // 40, ends the loop and keeps the IDs gathered so far.
                for (int i = 0; i < 40; i++)
                {
                    if (Convert.ToBoolean(XR[3]))
                    {
                        topicList.Add(Convert.ToInt32(XR[2]));
                    }
                    XR.ReadStartElement("Topic");
                }
            }            
            catch {}

            return topicList;
        }
	}
}
