/*
 * Wraps a PDFImporter and passes its results on through SendEventToFlash. ImportPDF starts the
 * importer printing a PDF. Each ImageReady event is packed into an XML string and sent as an
 * "ImageReady" event, and PrintingComplete is sent as "ConversionComplete". The constructor
 * creates the importer and subscribes both handlers, and Dispose unsubscribes them and disposes
 * the importer.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace DallaZo
{
    public partial class PDFImporterANE: IDisposable
    {
        #region Variables
        PDFImporter pdfImporter;
        #endregion Variables

        #region Constructors
        public PDFImporterANE()
        {
            pdfImporter = new PDFImporter();
            pdfImporter.ImageReady += new PDFImporter.ImageReadyEventHandler(OnImageReady);
            pdfImporter.PrintingComplete += new PDFImporter.PrintingCompleteEventHandler(OnPrintingComplete);
        }
        #endregion Constructors

        /// <summary>
        /// The bool result is marshalled as a single byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ImportPDF(string pdfFilePath)
        {
            return pdfImporter.BeginPrinting(pdfFilePath);
        }

        #region Event Handling Functions

        private void OnImageReady(object sender, ImageReadyEventArgs e)
        {
            // Width, height and the Base64 image text become child elements, and ToString turns
            // them into the XML text sent as the event payload.
            XElement pdfImportImage = new XElement("PDFImportImage",
                new XElement("ImageWidth", e.ImageWidth),
                new XElement("ImageHeight", e.ImageHeight),
                new XElement("Base64EncodedImage", e.Base64EncodedImage)
            );

            SendEventToFlash("ImageReady", pdfImportImage.ToString());
        }

        private void OnPrintingComplete(object sender, PrintingCompleteEventArgs e)
        {
            // Completion carries no data, so the payload is an empty string.
            SendEventToFlash("ConversionComplete", string.Empty);
        }
        #endregion Event Handling Functions

        #region Cleanup
        private void ReleaseImporter()
        {
            if (pdfImporter != null)
            {
                // Handlers are removed before disposal so the importer keeps no reference back to
                // this object.
                pdfImporter.ImageReady -= new PDFImporter.ImageReadyEventHandler(OnImageReady);
                pdfImporter.PrintingComplete -= new PDFImporter.PrintingCompleteEventHandler(OnPrintingComplete);

                pdfImporter.Dispose();
            }

            // Clearing the field makes a second Dispose skip the release.
            pdfImporter = null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The importer is released only when disposing is true, which is the public Dispose
            // path.
            if (disposing)
            {
                this.ReleaseImporter();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion Cleanup
    }
}
