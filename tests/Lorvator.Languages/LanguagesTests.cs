using Lorvator.Languages;
using Xunit;

namespace Tests.Languages
{
    public class LanguagesTests
    {
        [Fact]
        public void TextComesFromShippedCsvByIdAndByStringsValue()
        {
            ReadCsv localizer = ReadCsv.SharedLocalizer;
            Assert.Equal("Yes", localizer.GetStringID(366));
            Assert.Equal("Yes", localizer[Strings.Label.Yes]);
            Assert.Equal("Yes", localizer["Label.Yes"]);
            // A quoted field keeps its comma.
            Assert.Equal("If you cannot activate over the Internet, choose another method.", localizer.GetStringID(1061));
        }

        [Fact]
        public void AbsentCultureColumnFallsBackToEnglish()
        {
            ReadCsv localizer = new ReadCsv();
            localizer.ReadFile("xx-YY");
            Assert.Equal("No", localizer.GetStringID(367));
            Assert.Equal("xx", localizer.GetCultureName());
        }

        [Fact]
        public void UnknownIdGivesNotFoundText()
        {
            Assert.Equal("Err: ID 99999 - Not Found", ReadCsv.SharedLocalizer.GetStringID(99999));
            Assert.Null(ReadCsv.SharedLocalizer[99999]);
        }
    }
}
