using System;
using System.Xml;
using System.Windows.Forms;

namespace Lorvator.Flash.ExternalInterface
{
    public class ReadReturnValue
    {
        /// <summary>
        /// Expects lorvator, then flashplayer, then event with a name attribute, then one child
        /// element holding text. EventName takes the attribute, Element the child's tag and Value
        /// its text. Any parse error is swallowed, keeping what was read and empty strings for the
        /// rest.
        /// </summary>
        public FlashReturnValue ReadArguments(string pXML)
        {
            FlashReturnValue objFlashReturnValue = new FlashReturnValue();

            objFlashReturnValue.EventName = "";
            objFlashReturnValue.Element = "";
            objFlashReturnValue.Value = "";
            //// CREATE THE XML READER OBJECT
            try
            {
                XmlTextReader metadataReader = new XmlTextReader(pXML, XmlNodeType.Document, null);
                // With no resolver, external entities and DTDs are not fetched.
                metadataReader.XmlResolver = null;

                //// READ THE DOCUMENT
                metadataReader.Read();
                metadataReader.ReadStartElement("lorvator");

                //// FIND THE FILE ENTRY
                metadataReader.ReadStartElement("flashplayer");
                objFlashReturnValue.EventName = metadataReader.GetAttribute("name");
                metadataReader.ReadStartElement("event");
                objFlashReturnValue.Element = metadataReader.Name.ToString();

                // An empty event element leaves the reader on the closing flashplayer tag, so
                // Element is "flashplayer" and Value stays empty.
                if (objFlashReturnValue.Element.ToLower() != "flashplayer")
                {
                    metadataReader.ReadStartElement(objFlashReturnValue.Element);
                    objFlashReturnValue.Value = metadataReader.ReadString();
                }
                //// CLOSE THE READER
                metadataReader.Close();

            }
            catch { }
            return objFlashReturnValue;
        }
    }
}
