/*
 * Receives the print driver's notifications on a hidden form as window messages with id WM_USER +
 * 1000, that is 2024. For each one, WParam holds a global memory block with a message record,
 * which is read in the short layout when the block is smaller than the full one. For image
 * messages, LParam holds a second block with the encoded image bytes. An end-of-document record
 * raises DocumentComplete, an image record raises ImageReceived with a managed copy of the bytes,
 * errors are traced and the other kinds are ignored. Both blocks are unlocked and freed here once
 * the events have returned.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace DallaZo
{
    /// <summary>
    /// Buffer is a managed copy, so it stays valid after the driver's memory block has been freed.
    /// </summary>
    internal class ImageReceivedEventArgs : EventArgs
    {
        public byte[] Buffer { get; }

        public ImageReceivedEventArgs(byte[] buffer)
        {
            Buffer = buffer;
        }
    }

    internal class DocumentCompleteEventArgs : EventArgs
    {
    }

    public class QuateVioPrintDriverMessageCaptureForm : Form
    {
        internal delegate void ImageReceivedEventHandler(object sender, ImageReceivedEventArgs e);

        internal delegate void DocumentCompleteEventHandler(object sender, DocumentCompleteEventArgs e);

        /// <summary>
        /// Full record layout with fixed 260-character Unicode strings; it adds a job id and output
        /// and group file names to the short layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct TSPrnMessage
        {
            public uint dwMessage;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDocName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPrinterName;
            public int nPageNumber;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fAppendPage;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fPortrait;
            public uint dwJobID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szOutputFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szGroupFileName;

            /// <summary>
            /// Lifts a short record into the full layout. The job id becomes 0, and the single file
            /// name moves to the group name for document messages, to the output name for page
            /// messages, and is dropped for any other kind.
            /// </summary>
            public TSPrnMessage(TSPrnMessageV1 v1)
            {
                dwMessage = v1.dwMessage;
                szDocName = v1.szDocName;
                szFileName = v1.szFileName;
                szPrinterName = v1.szPrinterName;
                nPageNumber = v1.nPageNumber;
                fAppendPage = v1.fAppendPage;
                fPortrait = v1.fPortrait;
                dwJobID = 0;
                if (dwMessage == QUATEVIO_MESSAGE_STARTDOC || dwMessage == QUATEVIO_MESSAGE_ENDDOC)
                {
                    szOutputFileName = "";
                    szGroupFileName = v1.szFileName;
                }
                else if (dwMessage == QUATEVIO_MESSAGE_STARTPAGE || dwMessage == QUATEVIO_MESSAGE_ENDPAGE)
                {
                    szOutputFileName = v1.szFileName;
                    szGroupFileName = "";
                }
                else
                {
                    szOutputFileName = "";
                    szGroupFileName = "";
                }
            }
        }

        /// <summary>
        /// Short record layout, matching the leading fields of TSPrnMessage.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct TSPrnMessageV1
        {
            public uint dwMessage;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDocName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPrinterName;
            public int nPageNumber;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fAppendPage;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fPortrait;
        }

        internal event ImageReceivedEventHandler ImageReceived;

        internal event DocumentCompleteEventHandler DocumentComplete;

        /// <summary>
        /// Kept only so that Dispose can dispose the owning importer.
        /// </summary>
        private PDFImporter pdfImporter;

        public const int WM_USER = 1024;

        /// <summary>
        /// These are the values of dwMessage; WndProc acts only on ENDDOC, ERROR and MEMIMAGE.
        /// </summary>
        public const int QUATEVIO_MESSAGE_STARTDOC = 1;

        public const int QUATEVIO_MESSAGE_STARTPAGE = 2;

        public const int QUATEVIO_MESSAGE_ENDPAGE = 3;

        public const int QUATEVIO_MESSAGE_ENDDOC = 4;

        public const int QUATEVIO_MESSAGE_ABORT = 5;

        public const int QUATEVIO_MESSAGE_ERROR = 6;

        public const int QUATEVIO_MESSAGE_DEVMODE = 7;

        public const int QUATEVIO_MESSAGE_MEMIMAGE = 8;

        private System.ComponentModel.IContainer components;

        public QuateVioPrintDriverMessageCaptureForm(PDFImporter pdfImporter)
        {
            this.pdfImporter = pdfImporter;
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the owning PDFImporter as well. InitializeComponent always sets components, so
        /// this runs on every disposing call, and PDFImporter's own flag stops the call from
        /// looping back.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                pdfImporter.Dispose();
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Every message still reaches base.WndProc after any driver handling, so ordinary form
        /// messages work as usual.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message message)
        {
            if (message.Msg == WM_USER + 1000)
            {
                IntPtr bufferPtr = UnsafeNativeMethods.GlobalLock(message.WParam);

                TSPrnMessage tSPrnMessage;
                // A block smaller than the full record is read in the short layout and converted,
                // so both layouts yield the same fields.
                if ((int)UnsafeNativeMethods.GlobalSize(message.WParam) < Marshal.SizeOf(typeof(TSPrnMessage)))
                {
                    var structV1 = (TSPrnMessageV1)(Marshal.PtrToStructure(bufferPtr, typeof(TSPrnMessageV1)));
                    tSPrnMessage = new TSPrnMessage(structV1);
                }
                else
                {
                    tSPrnMessage = (TSPrnMessage)Marshal.PtrToStructure(bufferPtr, typeof(TSPrnMessage));
                }
                switch (tSPrnMessage.dwMessage)
                {
                    case QUATEVIO_MESSAGE_ENDDOC:
                        {
                            DocumentComplete?.Invoke(this, new DocumentCompleteEventArgs());
                            break;
                        }
                    case QUATEVIO_MESSAGE_DEVMODE:
                        break;
                    case QUATEVIO_MESSAGE_ERROR:
                        Trace.WriteLine("Error message was received.");
                        // The error code comes from LParam, not from the record.
                        Trace.WriteLine("    Error Code: " + message.LParam.ToString());
                        break;
                    case QUATEVIO_MESSAGE_MEMIMAGE:
                        // Both handles must be positive. The image block is sized with GlobalSize,
                        // copied, handed to ImageReceived and freed only after the handlers
                        // return.
                        if (message.LParam.ToInt64() > 0 && bufferPtr.ToInt64() > 0)
                        {
                            IntPtr imagePtr = UnsafeNativeMethods.GlobalLock(message.LParam);
                            int imageSize = (int)UnsafeNativeMethods.GlobalSize(message.LParam);

                            byte[] buffer = new byte[imageSize];
                            Marshal.Copy(imagePtr, buffer, 0, imageSize);


                            ImageReceived?.Invoke(this, new ImageReceivedEventArgs(buffer));

                            UnsafeNativeMethods.GlobalUnlock(message.LParam);
                            UnsafeNativeMethods.GlobalFree(message.LParam);
                        }
                        break;

                    case QUATEVIO_MESSAGE_STARTDOC:
                    case QUATEVIO_MESSAGE_STARTPAGE:
                    case QUATEVIO_MESSAGE_ENDPAGE:
                    default:
                        break;
                }

                // The record block is freed for every message with this id, whatever its kind, so
                // this form takes ownership of it.
                UnsafeNativeMethods.GlobalUnlock(message.WParam);
                UnsafeNativeMethods.GlobalFree(message.WParam);
            }
            base.WndProc(ref message);
        }

        /// <summary>
        /// Creates the components container that Dispose tests before it disposes the importer.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 450);
            Text = "QuateVioPrintDriverMessageCaptureForm";
        }
    }
}
