using System;
using System.IO;
using DallaZo;
using Lorvator.Standards;
using Xunit;

namespace Tests.DallaZoSlideText
{
    public class DynamicSlideTextGeneratorTests
    {
        [Fact]
        public void GivesTheTextOfAStandardInAStandardsFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string previousFolder = XmlStandards.StandardFolder;
            Guid id = Guid.NewGuid();
            File.WriteAllText(Path.Combine(folder, "test.xml"),
                "<STANDARDS><STATE>NY</STATE><TOPIC id=\"" + id.ToString().ToUpper() + "\" state_num=\"3\">Add fractions</TOPIC></STANDARDS>");
            try
            {
                XmlStandards.StandardFolder = folder;
                var generator = new DynamicSlideTextGenerator();
                Assert.Equal("3. Add fractions", generator.GetStandardsTextForID("test.xml", id.ToString()));
                Assert.Equal(string.Empty, generator.GetStandardsTextForID("test.xml", Guid.NewGuid().ToString()));
                Assert.Equal(string.Empty, generator.GetStandardsTextForID("test.xml", "not a guid"));
            }
            finally
            {
                XmlStandards.StandardFolder = previousFolder;
                Directory.Delete(folder, true);
            }
        }
    }
}
