/*
 * Turns a document file into screen-sized JPEG images by printing it to a capture printer and
 * listening for the print driver's messages. The constructor builds a hidden capture form, creates
 * the COM objects, checks the printer and calls StartCapture. StartCapture derives the driver's
 * pipe name and asks native code to post that pipe's messages to the form's window as message
 * WM_USER + 1000. BeginPrinting then starts a QuateVioPrintConverter job, and each image message
 * comes back through the form's ImageReceived event, where it is decoded, shrunk to fit the
 * screen, encoded and raised as ImageReady. The end-of-document message ends and drops the
 * converter and raises PrintingComplete, so BeginPrinting must come first.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DallaZo
{
    /// <summary>
    /// Carries one page as a Base64 JPEG string together with the pixel size of that scaled JPEG.
    /// </summary>
    public class ImageReadyEventArgs : EventArgs
    {
        public string Base64EncodedImage { get; }
        public int ImageWidth { get; }
        public int ImageHeight { get; }

        public ImageReadyEventArgs(String base64EncodedImage, int imageWidth, int imageHeight)
        {
            Base64EncodedImage = base64EncodedImage;
            ImageWidth = imageWidth;
            ImageHeight = imageHeight;
        }
    }

    /// <summary>
    /// Carries no data; raising the event is itself the signal that the document finished and the
    /// job was closed.
    /// </summary>
    public class PrintingCompleteEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Owns the capture window, the QuateVio COM objects and the current print job. The
    /// constructor must run on a thread with a message loop, because driver messages arrive through
    /// the capture form's window procedure.
    /// </summary>
    public class PDFImporter : IDisposable
    {
        public delegate void ImageReadyEventHandler(object sender, ImageReadyEventArgs e);

        public delegate void PrintingCompleteEventHandler(object sender, PrintingCompleteEventArgs e);

        /// <summary>
        /// Raised from the capture form's window procedure, so handlers run on the thread that owns
        /// that window, once per image message.
        /// </summary>
        public event ImageReadyEventHandler ImageReady;
        public event PrintingCompleteEventHandler PrintingComplete;

        // step 1
        public BIAUTOPRINTLib.BiAutoPrint BiAutoPrint;
        /// <summary>
        /// Each use loads a handle for a printer's settings, reads or writes through it and
        /// releases it again; the field stays null if its COM class cannot be created.
        /// </summary>
        private QuaneTec.QuateVioDEVMODE QuateVioDEVMODE;
        private MisaRex.CydeFen CydeFen;

        // Name of the pipe the print driver sends its messages through
        public string szPipeName = string.Empty;

        /// <summary>
        /// The printer name is used both to find the driver pipe in StartCapture and as the print
        /// target given to each converter in BeginPrinting.
        /// </summary>
        public string m_szActualPrn;

        /// <summary>
        /// Holds the result of CheckPrinter; it stays false when the printer list cannot be read,
        /// and capture starts either way.
        /// </summary>
        private bool m_bPrinterIsGood;

        /// <summary>
        /// Null between jobs; BeginPrinting sets it, and it is ended, disposed and cleared when the
        /// driver reports the end of the document.
        /// </summary>
        private QuateVioPrintConverter quateVioPrintConverter;

        QuateVioPrintDriverMessageCaptureForm quateVioPrintDriverMessageCaptureForm;

        // user message
        public const int WM_USER = 1024;

        public const int THREAD_PRIORITY_TIME_CRITICAL = 15;

        #region IDisposable Support 
        private bool disposedValue = false; // To detect redundant calls
        #endregion

        public PDFImporter()
        {
            // step 1
            quateVioPrintDriverMessageCaptureForm = new QuateVioPrintDriverMessageCaptureForm(this);
            quateVioPrintDriverMessageCaptureForm.CreateControl();
            // The handlers are attached before StartCapture points the driver's messages at this
            // form.
            quateVioPrintDriverMessageCaptureForm.ImageReceived += new QuateVioPrintDriverMessageCaptureForm.ImageReceivedEventHandler(QuateVioPrintDriverMessageCaptureForm_ImageReceived);
            quateVioPrintDriverMessageCaptureForm.DocumentComplete += new QuateVioPrintDriverMessageCaptureForm.DocumentCompleteEventHandler(QuateVioPrintDriverMessageCaptureForm_DocumentComplete);

            try
            {
                // If the class is not registered, only a message box is shown, BiAutoPrint stays
                // null and construction continues.
                BiAutoPrint = new BIAUTOPRINTLib.BiAutoPrintClass();
            }
            catch
            {
                MessageBox.Show("The BiAutoPrint RTK ActiveX Control 64-bit is not registered on computer.", "AutoPrint C# Sample", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            try
            {
                QuateVioDEVMODE = new QuaneTec.QuateVioDEVMODEClass();
            }
            catch
            {
                MessageBox.Show("The QuateVioDEVMODE RTK ActiveX Control 64-bit is not registered on computer.", "AutoPrint C# Sample", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            try
            {
                CydeFen = new MisaRex.CydeFenClass();
            }
            catch
            {
                MessageBox.Show("The Message Capture ActiveX Control 64-bit is not registered on computer.", "Message Capture C# Sample", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Without CydeFen no driver messages can be captured, so the process exits. The
                // two earlier failures only show a message, although StartCapture still needs
                // QuateVioDEVMODE.
                Environment.Exit(1);
            }

            // step 3
            m_szActualPrn = "Lorvator Print Capture";
            try
            {
                // If the check throws, a message box reports it and m_bPrinterIsGood keeps its
                // default of false.
                m_bPrinterIsGood = CheckPrinter(m_szActualPrn);
            }
            catch
            {
                MessageBox.Show("Error loading installed printer list.\nPlease check if the Print Spooler service is running.", "Oktopus", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            StartCapture(m_szActualPrn);
        }

        /// <summary>
        /// Builds the pipe name from the printer's interface name and session id; for example,
        /// interface Abc with session 2 gives \\.\pipe\Abc2. That name is passed with the form's
        /// window handle and message id WM_USER + 1000, that is 2024, to native code. Reading
        /// Handle here creates the form's window if it does not exist yet.
        /// </summary>
        private void StartCapture(string szPrinterName)
        {

            // Retrieve the printer's interface name and session id
            // to build the name of the pipe the driver writes to
            int though = QuateVioDEVMODE.LoadQuateVioDEVMODE(szPrinterName);
            string szInterfaceName = QuateVioDEVMODE.GetInterfaceName(though);
            int nSessionId = QuateVioDEVMODE.GetSessionID(though);
            QuateVioDEVMODE.ReleaseQuateVioDEVMODE(Convert.ToInt32(though));

            szPipeName = "\\\\.\\pipe\\" + szInterfaceName + nSessionId.ToString();

            // This message id must match the one the capture form's WndProc tests for; changing
            // only one side leaves every driver message unhandled.
            UnsafeNativeMethods.WaitForPrnPipeWithPriority(szPipeName, quateVioPrintDriverMessageCaptureForm.Handle, WM_USER + 1000, THREAD_PRIORITY_TIME_CRITICAL);

        }

        /// <summary>
        /// Decodes the driver's image bytes, scales them to fit the screen that shows this
        /// process's main window, and encodes the result as a Base64 JPEG for ImageReady. Pages
        /// already smaller than that screen keep their own size, because
        /// GetProportionallyResizedImage never enlarges.
        /// </summary>
        private void QuateVioPrintDriverMessageCaptureForm_ImageReceived(object sender, ImageReceivedEventArgs imageReceivedEventArgs)
        {
            String base64Image = String.Empty;
            int imageWidth;
            int imageHeight = 0;
            using (Image image = ConvertFileBytesToImage(imageReceivedEventArgs.Buffer))
            {
                using (var process = Process.GetCurrentProcess())
                {
                    // Falls back to the primary screen when FromHandle returns null.
                    var currentScreen = Screen.FromHandle(process.MainWindowHandle) ?? Screen.PrimaryScreen;

                    using (Image scaledImage = GetProportionallyResizedImage(image, currentScreen.Bounds.Size))
                    {
                        imageWidth = scaledImage.Width;
                        imageHeight = scaledImage.Height;

                        base64Image = ConvertImageToBase64String(scaledImage, ImageFormat.Jpeg);
                    }
                }
            }

            // Only the string and the two sizes leave this method; every image object has been
            // disposed by this point.
            ImageReady?.Invoke(this, new ImageReadyEventArgs(base64Image, imageWidth, imageHeight));
        }

        /// <summary>
        /// EndPrinting restores the default printer and closes the viewer before the job is cleared
        /// and PrintingComplete is raised. The handler expects a converter created by
        /// BeginPrinting.
        /// </summary>
        void QuateVioPrintDriverMessageCaptureForm_DocumentComplete(object sender, DocumentCompleteEventArgs e)
        {
            quateVioPrintConverter.EndPrinting();
            quateVioPrintConverter.Dispose();
            quateVioPrintConverter = null;

            PrintingComplete?.Invoke(this, new PrintingCompleteEventArgs());
        }

        /// <summary>
        /// Decoding exceptions are written to Trace and not rethrown.
        /// </summary>
        public static Image ConvertFileBytesToImage(byte[] binaryData)
        {
            Image image = null;

            using (MemoryStream ms = new MemoryStream(binaryData))
            {
                try
                {
                    // Copies into a new Bitmap, because an image loaded from a stream needs that
                    // stream to stay open. Returns null if the bytes cannot be decoded. The copy
                    // takes the decoded resolution, which a new Bitmap lacks under Mono.
                    Image source = Image.FromStream(ms);
                    image = new Bitmap(source);
                    ((Bitmap)image).SetResolution(source.HorizontalResolution, source.VerticalResolution);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString());
                }
            }
            return (image);
        }


        /// <summary>
        /// Fits oldSize inside newSize without changing its aspect ratio. It first matches the
        /// width, and if the height then overflows, it matches the height instead; adding 0.5
        /// before truncating rounds to the nearest pixel. Example: 2480x3508 into 1920x1080 gives a
        /// height of 2715.9 at full width, which is too tall, so the height becomes 1080 and the
        /// width 1080 * 2480 / 3508 = 763.5, which rounds to 764. The result can be larger than
        /// oldSize.
        /// </summary>
        public static Size ResizeSizeProportionallyToSize(Size oldSize, Size newSize)
        {
            var sourceWidth = (double)oldSize.Width;
            var sourceHeight = (double)oldSize.Height;
            var desiredWidth = (double)newSize.Width;
            var desiredHeight = desiredWidth * sourceHeight / sourceWidth;

            if (desiredHeight > newSize.Height)
            {
                desiredHeight = newSize.Height;
                desiredWidth = desiredHeight * sourceWidth / sourceHeight;
            }

            return new Size((int)(desiredWidth + 0.5), (int)(desiredHeight + 0.5));
        }

        /// <summary>
        /// Returns the same Image instance, not a copy, when the fitted size is larger than the
        /// source in either direction. Example: an 800x600 image on a 1920x1080 screen fits as
        /// 1440x1080, which is larger, so the image is returned unchanged.
        /// </summary>
        private Image GetProportionallyResizedImage(Image imageToResize, Size desiredSize)
        {
            var imageSize = ResizeSizeProportionallyToSize(imageToResize.Size, desiredSize);

            if (imageSize.Width > imageToResize.Width || imageSize.Height > imageToResize.Height)
            {
                return imageToResize;
            }
            return ReSizeImage(imageSize.Height, imageSize.Width, imageToResize);
        }

        /// <summary>
        /// Returns an empty string for a null image. Otherwise it saves the image into a memory
        /// stream in the given format, copies every stream byte into an array and Base64-encodes
        /// the array; an encoding exception is traced and the empty string is returned.
        /// </summary>
        public static string ConvertImageToBase64String(Image pBitmap, ImageFormat format)
        {
            string pByteData = string.Empty;

            if (pBitmap == null)
                return pByteData;

            MemoryStream ms = new MemoryStream();

            pBitmap.Save(ms, format);

            byte[] arr = new byte[(int)ms.Length];
            ms.Seek(0, SeekOrigin.Begin);
            ms.Read(arr, 0, (System.Int32)ms.Length);
            ms.Close();
            try
            {
                pByteData = Convert.ToBase64String(arr, 0, arr.Length);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
            return pByteData;
        }

        /// <summary>
        /// Takes the height before the width. Draws the source onto a new bitmap of that size, with
        /// the source's pixel format and resolution, using bicubic interpolation; the caller owns
        /// the returned bitmap.
        /// </summary>
        public static Bitmap ReSizeImage(Int32 imageHeight, Int32 imageWidth,
                                         Image imgPhoto)
        {
            Bitmap bmPhoto = new Bitmap(imageWidth, imageHeight,
                                        imgPhoto.PixelFormat);
            bmPhoto.SetResolution(imgPhoto.HorizontalResolution,
                                  imgPhoto.VerticalResolution);

            Graphics grPhoto = Graphics.FromImage(bmPhoto);
            grPhoto.InterpolationMode = InterpolationMode.HighQualityBicubic;

            grPhoto.DrawImage(imgPhoto, 0, 0, imageWidth, imageHeight);
            grPhoto.Dispose();

            return bmPhoto;
        }

        // step 1: how to get the printing session ID of a selected printer on HWND system
        private int GetPrinterInterfaceID(string szPrinterName)
        {
            int nSessionId = 0;
            int hQuateVioDEVMODE = QuateVioDEVMODE.LoadQuateVioDEVMODE(szPrinterName);
            if (hQuateVioDEVMODE > 0)
            {
                nSessionId = QuateVioDEVMODE.GetSessionID(hQuateVioDEVMODE);
                QuateVioDEVMODE.ReleaseQuateVioDEVMODE(hQuateVioDEVMODE);
            }
            return nSessionId;
        }

        // step 2: how to bind the printer to a selected printing session ID on HWND system
        private bool SetPrinterInterfaceID(string szPrinterName, int iInterfaceID)
        {
            bool bRetVal = true;
            int hQuateVioDEVMODE = QuateVioDEVMODE.LoadQuateVioDEVMODE(szPrinterName);
            if (hQuateVioDEVMODE > 0)
            {
                QuateVioDEVMODE.SetUseWindowsSessionID(hQuateVioDEVMODE, false);
                QuateVioDEVMODE.SetSessionID(hQuateVioDEVMODE, iInterfaceID);
                if (!QuateVioDEVMODE.SaveQuateVioDEVMODE(szPrinterName, hQuateVioDEVMODE))
                {
                    bRetVal = false;
                }
                QuateVioDEVMODE.ReleaseQuateVioDEVMODE(hQuateVioDEVMODE);
            }
            else
            {
                return false;
            }

            return bRetVal;
        }

        // step 3: how to get the data file extension of a selected printer
        private string GetFileExtension(string szPrinterName)
        {
            var szExtStr = string.Empty;
            var hQuateVioDEVMODE = QuateVioDEVMODE.LoadQuateVioDEVMODE(szPrinterName);
            if (hQuateVioDEVMODE > 0)
            {
                szExtStr = QuateVioDEVMODE.GetFileExtension(hQuateVioDEVMODE);
                QuateVioDEVMODE.ReleaseQuateVioDEVMODE(hQuateVioDEVMODE);
            }

            return szExtStr;
        }

        // step 4: how to use Win32 API to check if a printer is installed
        private bool CheckPrinter(string PrinterName)
        {
            var nDC = UnsafeNativeMethods.CreateDC("WINSPOOL", PrinterName, null, IntPtr.Zero);
            // The last error is read straight after CreateDC, before another call can replace it;
            // the message is printed only on failure.
            var szErrMsg = new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error()).Message;
            if (nDC == IntPtr.Zero)
            {
                System.Console.WriteLine(szErrMsg);
                return false;
            }
            UnsafeNativeMethods.DeleteDC(nDC);

            return true;
        }

        /// <summary>
        /// Creates a fresh converter for each job and returns whether its print job started; the
        /// pages and the completion arrive later through the capture form's events.
        /// </summary>
        public bool BeginPrinting(string pdfFilePath)
        {
            quateVioPrintConverter = new QuateVioPrintConverter();
            quateVioPrintConverter.FileToConvertPath = pdfFilePath;
            quateVioPrintConverter.PrinterDriverName = m_szActualPrn;

            return quateVioPrintConverter.StartPrintJob();
        }

        /// <summary>
        /// The capture form's Dispose calls back into this Dispose, so the flag is set before Close
        /// to make that nested call return at once. The open converter is disposed too, which
        /// closes its viewer process.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
                if (disposing)
                {
                    quateVioPrintDriverMessageCaptureForm.ImageReceived -= new QuateVioPrintDriverMessageCaptureForm.ImageReceivedEventHandler(QuateVioPrintDriverMessageCaptureForm_ImageReceived);
                    quateVioPrintDriverMessageCaptureForm.DocumentComplete -= new QuateVioPrintDriverMessageCaptureForm.DocumentCompleteEventHandler(QuateVioPrintDriverMessageCaptureForm_DocumentComplete);
                    quateVioPrintDriverMessageCaptureForm.Close();

                    if(quateVioPrintConverter != null)
                    {
                        quateVioPrintConverter.Dispose();
                    }
                }
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(disposing: true);
        }
    }
}
