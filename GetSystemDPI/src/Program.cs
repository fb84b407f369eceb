/*
 * Prints one screen's bounds and DPI to the console as semicolon-separated key=value pairs. Main
 * takes an optional "ScreenIndex=n" argument, defaulting to the primary screen, and GetScale reads
 * DPI from a Graphics made for a zero-size control at that screen's top-left corner.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace GetSystemDPI
{
	public class Program
	{
		private static void Main(string[] args)
		{
			var screenIndex = Screen.AllScreens.ToList().IndexOf(Screen.PrimaryScreen);

			foreach (var arg in args)
				if (arg.StartsWith("ScreenIndex"))
				{
					var strs = arg.Split('=');
					if (strs.Length > 1)
					{
						var index = 0;
						// A negative number passes this check and GetScale then falls back to the
						// primary screen; a later matching argument overrides an earlier one.
						if (int.TryParse(strs[1], out index))
							if (index < Screen.AllScreens.Count())
								screenIndex = index;
					}
				}

			GetScale(screenIndex);
		}

		public static void GetScale(int screenIndex)
		{
			if (screenIndex < 0 || screenIndex >= Screen.AllScreens.Count())
				screenIndex = Screen.AllScreens.ToList().IndexOf(Screen.PrimaryScreen);

			var screen = Screen.AllScreens[screenIndex];
			var dpiX = 96f;
			var dpiY = 96f;

			using (var ctl = new Control("", screen.Bounds.Left, screen.Bounds.Top, 0, 0))
				using (var g = ctl.CreateGraphics())
				{
					dpiX = g.DpiX;
					dpiY = g.DpiY;
				}

			Console.Write($"X={screen.Bounds.X};Y={screen.Bounds.Y};Width={screen.Bounds.Width};Height={screen.Bounds.Height};dpiX={dpiX};dpiY={dpiY}");
		}
	}
}
