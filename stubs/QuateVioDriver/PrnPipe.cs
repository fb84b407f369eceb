// Stands in for the capture printer driver and its pipe DLL, which these machines lack.
// Driver side (Print): a document printed to a capture printer goes down the printer's pipe
// \\.\pipe\<interface name><session ID> as the driver's messages: STARTDOC, then STARTPAGE,
// MEMIMAGE (with the page's encoded image) and ENDPAGE for each page, then ENDDOC. Each message is
// a TSPrnMessage block; on the pipe it travels as the block's length and bytes, then the image's
// length and bytes (length 0 when there is none).
// DLL side (WaitForPrnPipeWithPriority): listens on that pipe and hands each message to the window
// as the DLL does: block and image are copied into global memory blocks (stubs/Win32 Kernel32) and
// posted to the window (stubs/Win32 WindowMessages) as (message number, block, image). The window
// frees both. One listener serves a pipe; a later call for the same pipe points it at the new window.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Threading;
using QuaneTec;
using Win32;

namespace QuateVioDriver
{
    public static class PrnPipe
    {
        public const int STARTDOC = 1;
        public const int STARTPAGE = 2;
        public const int ENDPAGE = 3;
        public const int ENDDOC = 4;
        public const int MEMIMAGE = 8;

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
        }

        private static readonly Dictionary<string, KeyValuePair<IntPtr, int>> windows = new Dictionary<string, KeyValuePair<IntPtr, int>>();

        private static int lastJobID;

        /// <summary>
        /// Prints pages (encoded images) as one job to a capture printer. False when the printer
        /// has no capture settings or nobody listens on its pipe.
        /// </summary>
        public static bool Print(string printerName, string docName, IList<byte[]> pages)
        {
            var devmode = new QuateVioDEVMODEClass();
            int hDevmode = devmode.LoadQuateVioDEVMODE(printerName);
            if (hDevmode <= 0)
            {
                return false;
            }
            string pipeName = devmode.GetInterfaceName(hDevmode) + devmode.GetSessionID(hDevmode);
            devmode.ReleaseQuateVioDEVMODE(hDevmode);

            var job = new TSPrnMessage { szDocName = docName, szPrinterName = printerName, dwJobID = (uint)Interlocked.Increment(ref lastJobID) };
            var messages = new List<KeyValuePair<byte[], byte[]>> { Message(job, STARTDOC, 0, null) };
            for (int i = 0; i < pages.Count; i++)
            {
                messages.Add(Message(job, STARTPAGE, i + 1, null));
                messages.Add(Message(job, MEMIMAGE, i + 1, pages[i]));
                messages.Add(Message(job, ENDPAGE, i + 1, null));
            }
            messages.Add(Message(job, ENDDOC, pages.Count, null));
            return Send(pipeName, messages);
        }

        /// <summary>
        /// Writes message blocks, each with its image or null, to the pipe in one connection.
        /// </summary>
        public static bool Send(string pipeName, IEnumerable<KeyValuePair<byte[], byte[]>> messages)
        {
            using (var pipe = new NamedPipeClientStream(".", ShortName(pipeName), PipeDirection.Out))
            {
                try
                {
                    pipe.Connect(5000);
                }
                catch (TimeoutException)
                {
                    return false;
                }
                var writer = new BinaryWriter(pipe);
                foreach (var message in messages)
                {
                    writer.Write(message.Key.Length);
                    writer.Write(message.Key);
                    writer.Write(message.Value?.Length ?? 0);
                    writer.Write(message.Value ?? new byte[0]);
                }
                writer.Flush();
            }
            return true;
        }

        public static bool WaitForPrnPipeWithPriority(string szPipeName, IntPtr hWnd, int nMsg, int nPriority)
        {
            string pipeName = ShortName(szPipeName);
            lock (windows)
            {
                bool listening = windows.ContainsKey(pipeName);
                windows[pipeName] = new KeyValuePair<IntPtr, int>(hWnd, nMsg);
                if (!listening)
                {
                    // 15 is THREAD_PRIORITY_TIME_CRITICAL.
                    var listener = new Thread(() => Listen(pipeName)) { IsBackground = true, Priority = nPriority >= 15 ? ThreadPriority.Highest : ThreadPriority.Normal };
                    listener.Start();
                }
            }
            return true;
        }

        private static void Listen(string pipeName)
        {
            while (true)
            {
                using (var pipe = new NamedPipeServerStream(pipeName, PipeDirection.In))
                {
                    pipe.WaitForConnection();
                    var reader = new BinaryReader(pipe);
                    byte[] block;
                    while ((block = ReadChunk(reader)) != null)
                    {
                        byte[] image = ReadChunk(reader);
                        IntPtr hBlock = ToGlobal(block);
                        IntPtr hImage = image != null && image.Length > 0 ? ToGlobal(image) : IntPtr.Zero;
                        KeyValuePair<IntPtr, int> window;
                        lock (windows) window = windows[pipeName];
                        if (!WindowMessages.Post(window.Key, window.Value, hBlock, hImage))
                        {
                            Kernel32.GlobalFree(hBlock);
                            Kernel32.GlobalFree(hImage);
                        }
                    }
                }
            }
        }

        private static byte[] ReadChunk(BinaryReader reader)
        {
            try
            {
                return reader.ReadBytes(reader.ReadInt32());
            }
            catch (EndOfStreamException)
            {
                return null;
            }
        }

        private static IntPtr ToGlobal(byte[] bytes)
        {
            IntPtr hMem = Kernel32.GlobalAlloc(bytes.Length);
            Marshal.Copy(bytes, 0, hMem, bytes.Length);
            return hMem;
        }

        private static KeyValuePair<byte[], byte[]> Message(TSPrnMessage job, int message, int page, byte[] image)
        {
            job.dwMessage = (uint)message;
            job.nPageNumber = page;
            var block = new byte[Marshal.SizeOf(typeof(TSPrnMessage))];
            IntPtr buffer = Marshal.AllocHGlobal(block.Length);
            Marshal.StructureToPtr(job, buffer, false);
            Marshal.Copy(buffer, block, 0, block.Length);
            Marshal.FreeHGlobal(buffer);
            return new KeyValuePair<byte[], byte[]>(block, image);
        }

        // Pipe names are given as \\.\pipe\<name> or as <name>.
        private static string ShortName(string pipeName)
        {
            const string prefix = @"\\.\pipe\";
            return pipeName.StartsWith(prefix, StringComparison.Ordinal) ? pipeName.Substring(prefix.Length) : pipeName;
        }
    }
}
