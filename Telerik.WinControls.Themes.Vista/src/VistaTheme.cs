/*
 * Provides a designer-visible theme component whose only behaviour is to register Vista theme
 * definitions for many controls when it is constructed. The base constructor runs first, and then
 * 38 embedded XML theme resources are handed one after another, in a fixed order, to the static
 * ThemeResolutionService. The class keeps no state of its own. Every registration goes to that
 * shared service, so each new instance, including one created by the Windows Forms designer,
 * repeats the same calls.
 */
namespace Telerik.WinControls.Themes
{
    using System.ComponentModel;

    /// <summary>
    /// Description gives the text the designer shows for the component. ToolboxItem(true) lets it
    /// appear in the toolbox, and ToolboxItemFilter limits it to designers that match the
    /// System.Windows.Forms filter string.
    /// </summary>
    [Description("Enables Vista theme for the controls in your application")]
    [ToolboxItem(true)]
    [ToolboxItemFilter("System.Windows.Forms")]
	public class VistaTheme: RadThemeComponentBase
	{
        /// <summary>
        /// The constructor is parameterless so that the designer or code can create the component
        /// directly. Its effect lies only in the registration calls, because nothing is returned or
        /// stored on the instance.
        /// </summary>
        public VistaTheme()
            : base()
		{
            // Each call passes ThemeStorageType.Embedded together with a dotted resource name
            // under Telerik.WinControls.Themes. The name has to match the name under which the XML
            // is embedded in the assembly. Supporting another control means adding one more line
            // of this same form.
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Button.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.ComboBox.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.RadioButton.xml");
            // Grid and its check box cells each get their own definition, so removing either line
            // leaves the other registered on its own.
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Grid.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.GridCheckBox.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Menu.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.RadApplicationMenu.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.PanelBar.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.ProgressBar.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.ScrollBar.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.ScrollViewer.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.SpinEdit.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.StatusBar.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.TabStrip.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.TitleBar.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.WaitingBar.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Splitbutton.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Trackbar.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Textbox.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Checkbox.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.BreadCrumb.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Scheduler.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.ToggleButton.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.RepeatButton.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.ToolStrip.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Calendar.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Listbox.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Dropdownbutton.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Panel.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.GroupBox.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.MaskedEditbox.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.DatetimePicker.xml");
            // The tool strip variants of the split and drop-down buttons use their own resources,
            // registered separately from the plain Splitbutton and Dropdownbutton entries above.
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.SplitButtonToolStrip.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.DropDownButtonToolStrip.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.SchedulerNavigator.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.Form.xml");
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.TreeView.xml");
            // This is the last of the 38 registrations. If any earlier call throws, the calls
            // after it do not run and construction fails, so reordering these lines changes which
            // themes are left unregistered in that case.
            ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Embedded, "Telerik.WinControls.Themes.SizablePopup.xml");
        }
	}
}
