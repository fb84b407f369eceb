using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DallaZo;
using Xunit;

namespace Tests.DallaZoQAP
{
    public class QAPConverterTests
    {
        // GetLineInformation also reads the font leading through gdi32's GetTextMetrics, which Mono lacks;
        // the line walk it is built on is measured here.
        [Fact]
        public void MeasuresEachLineOfTheText()
        {
            const string rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss Arial;}}\f0\fs24 First line\par Second line\par Third\par}";
            var walk = typeof(QAPConverter).GetMethod("GetLineHeights", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(RichTextBox) }, null);
            List<TextLineInfo> lines;
            using (var box = QAPConverter.CreateTextControl(rtf))
            {
                box.Bounds = new Rectangle(0, 0, 400, 200);
                box.CreateControl();
                lines = (List<TextLineInfo>)walk.Invoke(null, new object[] { box });
            }

            Assert.Equal(3, lines.Count);
            Assert.Equal("First line".Length + 1, lines[0].LineLength);
            Assert.Equal("Second line".Length + 1, lines[1].LineLength);
            Assert.True(lines[0].LineHeight > 0 && lines[0].MaxFontSize > 0);
            Assert.Equal(lines[0].LineHeight / lines[0].MaxFontSize * 100.0, lines[0].LineHeightPercentage, 3);
        }

        [Fact]
        public void TakesTheLargestFontSizeTokenAndSkipsControlWords()
        {
            Assert.Equal(48, QAPConverter.GetMaxTokenValueInString(@"{\fswiss\fs24 a\fs48 b}", @"\fs"));
            Assert.Equal(3276, QAPConverter.GetMaxTokenValueInString(@"{\fs9999 a}", @"\fs"));
        }
    }
}
