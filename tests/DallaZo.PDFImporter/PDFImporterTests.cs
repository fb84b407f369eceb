using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DallaZo;
using Microsoft.Win32;
using Xunit;

namespace Tests.DallaZo
{
    // The stand-ins are set up as an installer would: the capture printer and another default
    // printer installed, and the reader's registration pointing at stubs/AcroRd32.
    public class PDFImporterTests
    {
        private const string Devices = @"HKEY_CURRENT_USER\Software\Microsoft\Windows NT\CurrentVersion\Devices";
        private const string Windows = @"HKEY_CURRENT_USER\Software\Microsoft\Windows NT\CurrentVersion\Windows";

        static PDFImporterTests()
        {
            Registry.SetValue(Devices, "Lorvator Print Capture", "winspool,BiPipe:");
            Registry.SetValue(Devices, "Office Printer", "winspool,LPT1:");
            Flush(Devices);
            Registry.SetValue(@"HKEY_CLASSES_ROOT\AcroExch.Document\AcrobatVersion", "", "DC");
            string reader = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AcroRd32.exe");
            Registry.SetValue(@"HKEY_CLASSES_ROOT\AcroExch.Document\shell\open\command", "", "\"" + reader + "\" \"%1\"");
        }

        [Fact]
        public void ImportPDFSendsEachPageScaledInOrderThenConversionComplete()
        {
            Registry.SetValue(Windows, "Device", "Office Printer,winspool,LPT1:");
            Flush(Windows);
            string pdf = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            File.WriteAllText(pdf, "%PDF-1.4\n1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n2 0 obj << /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 >> endobj\n" +
                "3 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] >> endobj\n4 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 792 612] >> endobj\ntrailer << /Root 1 0 R >>\n%%EOF\n");
            var events = new List<KeyValuePair<string, string>>();
            using (var bridge = WithoutRegistrationBox(() => new PDFImporterANE()))
            {
                bridge.EventToFlash = (name, data) => events.Add(new KeyValuePair<string, string>(name, data));
                Assert.True(bridge.ImportPDF(pdf));
                Pump(() => events.Any(e => e.Key == "ConversionComplete"));
            }

            // The stand-in reader prints at 150 dpi, so the pages are 1275x1650 and 1650x1275.
            Size screen = Screen.PrimaryScreen.Bounds.Size;
            Assert.Equal(new[] { "ImageReady", "ImageReady", "ConversionComplete" }, events.Select(e => e.Key));
            Assert.Equal(new[] { PDFImporter.ResizeSizeProportionallyToSize(new Size(1275, 1650), screen), PDFImporter.ResizeSizeProportionallyToSize(new Size(1650, 1275), screen) },
                events.Take(2).Select(e => XElement.Parse(e.Value)).Select(x => new Size((int)x.Element("ImageWidth"), (int)x.Element("ImageHeight"))));
            using (var image = Image.FromStream(new MemoryStream(Convert.FromBase64String((string)XElement.Parse(events[0].Value).Element("Base64EncodedImage")))))
            {
                Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
            }
            Assert.StartsWith("Office Printer,", (string)Registry.GetValue(Windows, "Device", null));
        }

        [Fact]
        public void CaptureFormIgnoresUnknownAndImagelessBlocksAndReadsOldLayout()
        {
            byte[] page;
            using (var bitmap = new Bitmap(10, 20))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                page = stream.ToArray();
            }
            var sizes = new List<Size>();
            using (var importer = WithoutRegistrationBox(() => new PDFImporter()))
            {
                importer.ImageReady += (sender, e) => sizes.Add(new Size(e.ImageWidth, e.ImageHeight));
                QuateVioDriver.PrnPipe.Send(importer.szPipeName, new[]
                {
                    new KeyValuePair<byte[], byte[]>(Block(99, 2620), page),
                    new KeyValuePair<byte[], byte[]>(Block(8, 2620), null),
                    new KeyValuePair<byte[], byte[]>(Block(8, 1576), page)
                });
                Pump(() => sizes.Count > 0);
            }
            Assert.Equal(new[] { new Size(10, 20) }, sizes);
        }

        // A message block: the message number, then zeros; 2620 bytes is the current layout,
        // 1576 the old one.
        private static byte[] Block(int message, int size)
        {
            var block = new byte[size];
            BitConverter.GetBytes(message).CopyTo(block, 0);
            return block;
        }

        // Mono writes a changed key to disk about 3 s later; the reader stand-in, another process,
        // reads the printers from there.
        private static void Flush(string key)
        {
            using (RegistryKey written = Registry.CurrentUser.OpenSubKey(key.Substring(@"HKEY_CURRENT_USER\".Length)))
            {
                written.Flush();
            }
        }

        // The BiAutoPrint control cannot be created here, so the importer says so in a message
        // box, which is closed once shown.
        private static T WithoutRegistrationBox<T>(Func<T> create)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    form.Close();
            };
            timer.Start();
            try
            {
                return create();
            }
            finally
            {
                timer.Dispose();
            }
        }

        private static void Pump(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }
    }
}
