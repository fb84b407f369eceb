// Stands in for Adobe Acrobat Reader (AcroRd32.exe), which these machines lack: only its silent
// print, "AcroRd32.exe /p /h <file>", which prints the file to the default printer. There is no PDF
// renderer here, so each page ("/Type /Page" object, in file order) is printed blank, at 150 dpi,
// in the size of its /MediaBox (else the first /MediaBox of the file, else Letter). Only capture
// printers (stubs/QuateVioDriver) take the job. Exit code 0 when the job was printed.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using QuateVioDriver;
using Win32;

namespace AcroRd32
{
    internal static class Program
    {
        private const float Dpi = 150;

        private static int Main(string[] args)
        {
            string file = args.LastOrDefault(a => !a.StartsWith("/", StringComparison.Ordinal) || File.Exists(a));
            if (!args.Contains("/p") || file == null || !File.Exists(file))
            {
                return 1;
            }
            int length = 0;
            Winspool.GetDefaultPrinter(null, ref length);
            var printer = new StringBuilder(length);
            if (!Winspool.GetDefaultPrinter(printer, ref length))
            {
                return 2;
            }

            string pdf = File.ReadAllText(file, Encoding.GetEncoding(28591));
            SizeF fileSize = MediaBox(pdf) ?? new SizeF(612, 792);
            var pages = new List<byte[]>();
            foreach (Match page in Regex.Matches(pdf, @"/Type\s*/Page(?![A-Za-z])"))
            {
                int start = Math.Max(0, pdf.LastIndexOf(" obj", page.Index, StringComparison.Ordinal));
                int end = pdf.IndexOf("endobj", page.Index, StringComparison.Ordinal);
                SizeF size = MediaBox(pdf.Substring(start, (end < 0 ? pdf.Length : end) - start)) ?? fileSize;
                using (var bitmap = new Bitmap((int)(size.Width * Dpi / 72 + 0.5), (int)(size.Height * Dpi / 72 + 0.5)))
                using (var stream = new MemoryStream())
                {
                    bitmap.SetResolution(Dpi, Dpi);
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.Clear(Color.White);
                    }
                    bitmap.Save(stream, ImageFormat.Png);
                    pages.Add(stream.ToArray());
                }
            }
            return PrnPipe.Print(printer.ToString(), Path.GetFileName(file), pages) ? 0 : 3;
        }

        private static SizeF? MediaBox(string text)
        {
            Match box = Regex.Match(text, @"/MediaBox\s*\[\s*([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s+([-\d.]+)\s*\]");
            if (!box.Success)
            {
                return null;
            }
            float[] v = Enumerable.Range(1, 4).Select(i => float.Parse(box.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
            return new SizeF(v[2] - v[0], v[3] - v[1]);
        }
    }
}
