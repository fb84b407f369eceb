using Telerik.WinControls;
using Telerik.WinControls.Themes;
using Xunit;

namespace Tests.TelerikWinControlsThemes
{
    public class Office2010ThemeTests
    {
        [Fact]
        public void CreatingTheComponentRegistersTheOffice2010Package()
        {
            new Office2010Theme();

            Assert.Contains("Telerik.WinControls.Themes.Office2010.tssp", ThemeResolutionService.GetTheme("Office2010").Sources);
        }
    }
}
