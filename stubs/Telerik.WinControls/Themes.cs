// Stands in for Telerik UI for WinForms (not served by any registry): theme registration.
// Themes change no look here; the service records the names of the themes registered and applied.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace Telerik.WinControls
{
    public enum ThemeStorageType { File, Resource, Embedded }

    /// <summary>A registered theme: its name and the style sheets and packages registered for it.</summary>
    public class Theme
    {
        public Theme(string name) { Name = name; }
        public string Name { get; private set; }
        public List<string> Sources { get; } = new List<string>();
    }

    /// <summary>Keeps the registered themes and the application's current theme name.</summary>
    public static class ThemeResolutionService
    {
        private static readonly Dictionary<string, Theme> themes = new Dictionary<string, Theme>(StringComparer.OrdinalIgnoreCase);

        public static string ApplicationThemeName { get; set; } = string.Empty;

        /// <summary>The theme the style sheets registered next on this thread go to (set by a theme component).</summary>
        [ThreadStatic]
        private static string registeringThemeName;

        internal static string RegisteringThemeName
        {
            get { return registeringThemeName ?? "ControlDefault"; }
            set { registeringThemeName = value; }
        }

        public static Theme GetTheme(string themeName)
        {
            Theme theme;
            lock (themes) return themeName != null && themes.TryGetValue(themeName, out theme) ? theme : null;
        }

        internal static Theme Register(string themeName)
        {
            lock (themes)
            {
                Theme theme = GetTheme(themeName);
                if (theme == null) themes[themeName] = theme = new Theme(themeName);
                return theme;
            }
        }

        public static void RegisterThemeFromStorage(ThemeStorageType storageType, string location)
        {
            Register(RegisteringThemeName).Sources.Add(location);
        }

        /// <summary>Registers the theme package stored under the resource name; the theme is named after
        /// the package file ("X.Y.Name.tssp" gives "Name").</summary>
        public static bool LoadPackageResource(Assembly assembly, string resourcePath)
        {
            Register(Path.GetExtension(Path.GetFileNameWithoutExtension(resourcePath)).TrimStart('.')).Sources.Add(resourcePath);
            return true;
        }

        public static bool LoadPackageResource(string resourcePath)
        {
            return LoadPackageResource(Assembly.GetCallingAssembly(), resourcePath);
        }
    }

    /// <summary>A component that registers one theme when created; the name is the class name without "Theme".</summary>
    public class RadThemeComponentBase : Component
    {
        public RadThemeComponentBase()
        {
            ThemeResolutionService.RegisteringThemeName = ThemeName;
            ThemeResolutionService.Register(ThemeName);
        }

        public virtual string ThemeName
        {
            get
            {
                string name = GetType().Name;
                return name.EndsWith("Theme") ? name.Substring(0, name.Length - 5) : name;
            }
        }
    }

    /// <summary>The designer's theme list component.</summary>
    public class RadThemeManager : Component
    {
    }

    /// <summary>The base of control shapes.</summary>
    public class ElementShape
    {
    }
}

namespace Telerik.WinControls.UI
{
    public class TabIEShape : ElementShape
    {
    }
}

namespace Telerik.WinControls.Themes
{
    public class Office2007SilverTheme : RadThemeComponentBase { }

    public class Office2007BlackTheme : RadThemeComponentBase { }

    public class Office2010SilverTheme : RadThemeComponentBase { }

    public class Windows7Theme : RadThemeComponentBase { }
}
