using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests.GetSystemDPI
{
    public class GetSystemDPITests
    {
        private static string Run(params string[] args)
        {
            var main = typeof(global::GetSystemDPI.Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            var output = new StringWriter();
            var old = Console.Out;
            Console.SetOut(output);
            try { main.Invoke(null, new object[] { args }); }
            finally { Console.SetOut(old); }
            return output.ToString();
        }

        [Fact]
        public void PrintsTheChosenScreenAndFallsBackToThePrimaryOne()
        {
            var b = Screen.AllScreens[0].Bounds;
            string line = Run("ScreenIndex=0");
            Assert.Matches($"^X={b.X};Y={b.Y};Width={b.Width};Height={b.Height};dpiX=[0-9.]+;dpiY=[0-9.]+$", line);

            string primary = Run();
            Assert.StartsWith($"X={Screen.PrimaryScreen.Bounds.X};Y={Screen.PrimaryScreen.Bounds.Y};", primary);
            Assert.Equal(primary, Run("ScreenIndex=" + Screen.AllScreens.Length));
            Assert.Equal(primary, Run("ScreenIndex=-1"));
            Assert.Equal(primary, Run("ScreenIndex=abc"));
        }
    }
}
