using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Lorvator.Utility
{
    public static class Helpers
    {
        private static readonly List<GeographicalState> states = CreateStates();

        /// <summary>
        /// The US states and DC, by name and postal abbreviation. Alaska, Nebraska, Texas and
        /// Virginia did not take up the common core standards.
        /// </summary>
        private static List<GeographicalState> CreateStates()
        {
            const string table = "Alabama,AL;Alaska,AK;Arizona,AZ;Arkansas,AR;California,CA;Colorado,CO;Connecticut,CT;Delaware,DE;" +
                "District of Columbia,DC;Florida,FL;Georgia,GA;Hawaii,HI;Idaho,ID;Illinois,IL;Indiana,IN;Iowa,IA;Kansas,KS;" +
                "Kentucky,KY;Louisiana,LA;Maine,ME;Maryland,MD;Massachusetts,MA;Michigan,MI;Minnesota,MN;Mississippi,MS;" +
                "Missouri,MO;Montana,MT;Nebraska,NE;Nevada,NV;New Hampshire,NH;New Jersey,NJ;New Mexico,NM;New York,NY;" +
                "North Carolina,NC;North Dakota,ND;Ohio,OH;Oklahoma,OK;Oregon,OR;Pennsylvania,PA;Rhode Island,RI;" +
                "South Carolina,SC;South Dakota,SD;Tennessee,TN;Texas,TX;Utah,UT;Vermont,VT;Virginia,VA;Washington,WA;" +
                "West Virginia,WV;Wisconsin,WI;Wyoming,WY";
            string[] noCommonCore = { "AK", "NE", "TX", "VA" };
            return table.Split(';').Select(s => s.Split(',')).Select(p => new GeographicalState
            {
                Name = p[0],
                Abbreviation = p[1],
                CommonCoreAllowed = !noCommonCore.Contains(p[1])
            }).ToList();
        }

        /// <summary>
        /// The state names, in alphabetical order.
        /// </summary>
        public static List<string> States
        {
            get { return states.Select(s => s.Name).ToList(); }
        }

        /// <summary>
        /// The postal abbreviation of a state name, any case; empty for an unknown name.
        /// </summary>
        public static string GetStatesAbbreviation(string state)
        {
            GeographicalState found = states.FirstOrDefault(s => string.Equals(s.Name, state, StringComparison.OrdinalIgnoreCase));
            return found == null ? string.Empty : found.Abbreviation;
        }

        public static bool IsValidGuid(string value)
        {
            Guid guid;
            return Guid.TryParse(value, out guid);
        }

        /// <summary>
        /// Reads a date written by ToShortDateUSEnglishString, whatever the current culture.
        /// </summary>
        public static DateTime ParseDateTime(string value)
        {
            return DateTime.Parse(value, CultureInfo.GetCultureInfo("en-US"));
        }

        /// <summary>
        /// The folder the product is installed in (HKLM\SOFTWARE\Lorvator\Connect, InstallPath),
        /// or the folder of the running program when that is not set.
        /// </summary>
        public static string GetInstallPath()
        {
            string path = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Lorvator\Connect", "InstallPath", null) as string;
            return string.IsNullOrEmpty(path) ? AppDomain.CurrentDomain.BaseDirectory : path;
        }

        /// <summary>
        /// Starts a program with the given arguments. Returns false when it could not be started,
        /// after telling the user if showError is set.
        /// </summary>
        public static bool StartProcess(string fileName, string[] arguments, bool showError)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(fileName);
                if (arguments != null)
                    psi.Arguments = string.Join(" ", arguments);
                using (Process.Start(psi))
                {
                }
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("StartProcess({0}): {1}", fileName, ex.Message));
                if (showError)
                    MessageBox.Show(string.Format("{0} could not be started.", fileName));
                return false;
            }
        }

        /// <summary>
        /// Centres a form over its parent, or over the given screen (by default the one under the
        /// mouse), before it is shown: Telerik RadForms do not honour CenterParent.
        /// </summary>
        public static void CenterRadForm(Form form)
        {
            CenterRadForm(form, null, null);
        }

        public static void CenterRadForm(Form form, Control parent)
        {
            CenterRadForm(form, parent, null);
        }

        public static void CenterRadForm(Form form, Control parent, Screen screen)
        {
            Rectangle area = parent != null
                ? parent.RectangleToScreen(parent.ClientRectangle)
                : (screen ?? Screen.FromPoint(Cursor.Position)).WorkingArea;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(area.X + (area.Width - form.Width) / 2, area.Y + (area.Height - form.Height) / 2);
        }
    }
}
