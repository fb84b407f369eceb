/*
 * Registers the Office2010 theme: each time the component is constructed, it loads a theme package
 * embedded in this assembly through ThemeResolutionService.
 */
using Telerik.WinControls;
using System.ComponentModel;
using Telerik.WinControls.UI;
using System.Reflection;

namespace Telerik.WinControls.Themes
{
    [ToolboxItem(true)]
    [ToolboxItemFilter("System.Windows.Forms")]
    [Description("Enables Office2010 theme for the controls in your application")]
    public class Office2010Theme : RadThemeComponentBase
    {
        public Office2010Theme()
        {
            LoadTheme();
        }

        private void LoadTheme()
        {
            TabIEShape tso = new TabIEShape();
            Assembly assembly = typeof(Office2010Theme).Assembly;
            // The package is found by this resource name in this type's assembly, so the string
            // must match the embedded file's resource name.
            ThemeResolutionService.LoadPackageResource(assembly, "Telerik.WinControls.Themes.Office2010.tssp");
        }
    }
}
