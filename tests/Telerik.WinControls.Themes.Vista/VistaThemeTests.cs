using Telerik.WinControls;
using Telerik.WinControls.Themes;
using Xunit;

namespace Tests.TelerikWinControlsThemes
{
    public class VistaThemeTests
    {
        [Fact]
        public void CreatingTheComponentRegistersTheVistaStyleSheets()
        {
            new VistaTheme();

            Theme theme = ThemeResolutionService.GetTheme("Vista");
            Assert.Contains("Telerik.WinControls.Themes.TreeView.xml", theme.Sources);
        }
    }
}
