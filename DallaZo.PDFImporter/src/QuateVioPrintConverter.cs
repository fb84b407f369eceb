/*
 * Prints a file to a chosen printer by making that printer the Windows default and launching the
 * viewer registered under AcroExch.Document with its print flags. StartPrintJob records the
 * current default printer, switches the default if it differs, and starts the viewer. EndPrinting
 * later switches back to the recorded printer and closes the viewer. The two calls share
 * originalPrinter and acrobatProcess, so EndPrinting must run on the same instance after
 * StartPrintJob. Dispose only closes the viewer and leaves the default printer as it is.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DallaZo
{
    internal class QuateVioPrintConverter : IDisposable
    {
        private string _fileToConvertPath;

        private string _printerDriverName;

        /// <summary>
        /// Set only once the viewer has been started and cleared when it is closed; null means
        /// there is nothing to close.
        /// </summary>
        private Process acrobatProcess;

        private const int ERROR_FILE_NOT_FOUND = 2;

        private const int ERROR_INSUFFICIENT_BUFFER = 122;

        private bool disposedValue;

        /// <summary>
        /// Holds the default printer at the start of the job; when it is null or empty, the default
        /// is neither switched nor restored.
        /// </summary>
        private string originalPrinter = string.Empty;

        public string FileToConvertPath
        {
            get
            {
                return _fileToConvertPath;
            }
            set
            {
                _fileToConvertPath = value;
            }
        }

        public string PrinterDriverName
        {
            get
            {
                return _printerDriverName;
            }
            set
            {
                _printerDriverName = value;
            }
        }

        /// <summary>
        /// A true result means the viewer process started, not that any page has printed.
        /// </summary>
        public bool StartPrintJob()
        {
            originalPrinter = GetDefaultPrinter();

            if (!string.IsNullOrEmpty(originalPrinter) && originalPrinter != PrinterDriverName)
            {
                SetDefaultPrinter(PrinterDriverName);
            }
            return PrintAcrobatDocument();
        }

        /// <summary>
        /// Uses the two-call pattern: a first call with no buffer should fail with
        /// ERROR_INSUFFICIENT_BUFFER and report the needed length in characters, which sizes the
        /// buffer for the second call. ERROR_FILE_NOT_FOUND, which means no default printer is set,
        /// gives null, as does success on the first call. Any other error is thrown as a
        /// Win32Exception.
        /// </summary>
        public static string GetDefaultPrinter()
        {
            int pcchBuffer = 0;
            if (UnsafeNativeMethods.GetDefaultPrinter(null, ref pcchBuffer))
            {
                return null;
            }
            var error = Marshal.GetLastWin32Error();
            if (error == ERROR_INSUFFICIENT_BUFFER)
            {
                var pszBuffer = new StringBuilder(pcchBuffer);
                if (UnsafeNativeMethods.GetDefaultPrinter(pszBuffer, ref pcchBuffer))
                {
                    return pszBuffer.ToString();
                }
                error = Marshal.GetLastWin32Error();
            }
            if (error == ERROR_FILE_NOT_FOUND)
            {
                return null;
            }
            throw new Win32Exception(Marshal.GetLastWin32Error());
        }

        /// <summary>
        /// Returns only the result of setting the default. After a success, unless
        /// notifyRunningPrograms is false, it sends message 26 to window handle 65535 with a 1000
        /// ms timeout and discards that send's result.
        /// </summary>
        public static bool SetDefaultPrinter(string printerName, bool notifyRunningPrograms = true)
        {
            bool result = UnsafeNativeMethods.SetDefaultPrinter(printerName);
            if (result)
            {
                if (notifyRunningPrograms)
                {
                    UIntPtr uIntPtr;
                    UnsafeNativeMethods.SendMessageTimeout(new IntPtr(65535), 26u, UIntPtr.Zero, IntPtr.Zero, UnsafeNativeMethods.SendMessageTimeoutFlags.SMTO_NORMAL, 1000u, out uIntPtr);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false, with a trace line, when no version is found, the version is too old or
        /// the executable path cannot be read. It returns true as soon as the process starts and
        /// does not wait for it to finish.
        /// </summary>
        private bool PrintAcrobatDocument()
        {
            // Check to see if Acrobat is installed
            string acrobatVersion = null;
            if ((acrobatVersion = (string)Registry.GetValue("HKEY_CLASSES_ROOT\\AcroExch.Document\\AcrobatVersion", null, null)) != null)
            {
                // A value of DC skips the number check; otherwise only the text after the last dot
                // counts, and a value with no dot or a non-numeric tail passes.
                if (!string.Equals(acrobatVersion, "DC"))
                {
                    var versionPosition = acrobatVersion.LastIndexOf(".", StringComparison.InvariantCulture);
                    if (versionPosition != -1)
                    {
                        string version = acrobatVersion.Substring(versionPosition + 1);
                        int versionNumber = 0;
                        if (int.TryParse(version, out versionNumber))
                        {
                            // any version earlier than Acrobat Reader 5 can't handle the /h flag for printing
                            if (versionNumber <= 4)
                            {
                                Trace.WriteLine("Acrobat version is too old.");
                                return false;
                            }
                        }
                    }
                }
            }

            // Reached only when there is no AcrobatVersion value. For example, CurVer
            // AcroExch.Document.11 gives 11, which passes, and AcroExch.Document.DC skips the
            // check.
            if (string.IsNullOrEmpty(acrobatVersion))
            {
                if ((acrobatVersion = (string)Registry.GetValue("HKEY_CLASSES_ROOT\\AcroExch.Document\\CurVer", null, null)) != null)
                {
                    var versionPosition = acrobatVersion.LastIndexOf(".", StringComparison.InvariantCulture);
                    if (versionPosition != -1)
                    {
                        string version = acrobatVersion.Substring(versionPosition + 1);

                        if (!string.Equals(version, "DC"))
                        {
                            int versionNumber = 0;

                            if (int.TryParse(version, out versionNumber))
                            {
                                // versions earlier than 7 are treated as too old
                                if (versionNumber < 7)
                                {
                                    Trace.WriteLine("Acrobat version is too old.");
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(acrobatVersion))
            {
                // Localized text 947 is shown from after its first dot when that dot is not the
                // last character, so Abc.Def shows as Def.
                string message = Lorvator.Languages.ReadCsv.SharedLocalizer.GetStringID(947);

                int sepratorPosition = message.IndexOf(".", StringComparison.InvariantCulture);
                if (sepratorPosition != -1 && sepratorPosition < message.Length - 1)
                {
                    message = message.Substring(sepratorPosition + 1);
                }

                MessageBox.Show(message, "Oktopus");

                Trace.WriteLine("Acrobat is not installed.");
                return false;
            }

            // get the path to the Acrobat or Acrobat Reader executable
            string acrobatExePath = string.Empty;
            if (!GetAcrobatExeFileName(ref acrobatExePath))
            {
                Trace.WriteLine("Could not find Acrobat EXE.");
                return false;
            }

            // the formatting flags are passed to Acrobat or Acrobat reader to perform the print operation
            string formattingFlags = string.Format(CultureInfo.InvariantCulture, "/p /h \"{0}\" ", FileToConvertPath);

            // build the process start information
            ProcessStartInfo processStartInfo = new ProcessStartInfo(acrobatExePath, formattingFlags);
            processStartInfo.Verb = "open";
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            processStartInfo.CreateNoWindow = true;


            acrobatProcess = new Process();
            acrobatProcess.StartInfo = processStartInfo;

            // start the printing process of acrobat reader.
            acrobatProcess.Start();
            return true;
        }

        /// <summary>
        /// Reads the open command's default value, drops its first character and keeps the text up
        /// to the next quote: "X:\Dir\Viewer.exe" "%1" gives X:\Dir\Viewer.exe. Returns false when
        /// the value is missing or no closing quote follows.
        /// </summary>
        private static bool GetAcrobatExeFileName(ref string szFileName)
        {
            // read the registry to find the name of Acrobat Reader's EXE
            if ((szFileName = (string)Registry.GetValue("HKEY_CLASSES_ROOT\\AcroExch.Document\\shell\\open\\command", null, null)) != null)
            {
                // strip the leading quote
                szFileName = szFileName.Substring(1);
                // should be terminated by a second quote, followed by a space then a arg substitution mark (%)
                var sepratorPosition = szFileName.IndexOf("\"", StringComparison.InvariantCulture);
                if (sepratorPosition != -1)
                {
                    szFileName = szFileName.Substring(0, sepratorPosition);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same test as StartPrintJob, so only a default it switched is switched back;
        /// returns whether there was a viewer process to close.
        /// </summary>
        public bool EndPrinting()
        {
            //reinstate the original printer
            if (!string.IsNullOrEmpty(originalPrinter) && originalPrinter != PrinterDriverName)
            {
                SetDefaultPrinter(originalPrinter);
            }

            return CloseAcrobatReader();
        }

        /// <summary>
        /// Asks the viewer to close its main window, waits 100 ms, kills it if it is still running,
        /// then releases the Process object. Clearing the field makes a second call return false.
        /// </summary>
        private bool CloseAcrobatReader()
        {
            if (acrobatProcess == null)
            {
                return false;
            }

            // close the acrobat reader since we don't care about what it might do now
            if (!acrobatProcess.HasExited)
            {
                acrobatProcess.CloseMainWindow();
            }
            Thread.Sleep(100);
            if (!acrobatProcess.HasExited)
            {
                acrobatProcess.Kill();
            }

            acrobatProcess.Close();
            acrobatProcess = null;

            return true;
        }

        /// <summary>
        /// A second call does nothing because disposedValue is already set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    CloseAcrobatReader();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }
    }
}
