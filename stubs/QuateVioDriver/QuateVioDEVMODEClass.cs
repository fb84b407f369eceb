// Stands in for the settings COM server of the capture printer driver ("Lorvator Print Capture"),
// which these machines lack. Every installed printer (see stubs/Win32 Winspool) has settings; they
// are kept under HKCU\Software\QuaneTec\QuateVioDEVMODE\<printer>. Unset values: interface name
// "BiPipe", the Windows session ID (here the process that first asks for it starts a session, and
// the processes it starts share it), data files "png" (the format the stand-in driver writes).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;

namespace QuaneTec
{
    public class QuateVioDEVMODEClass : QuateVioDEVMODE
    {
        private const string SettingsKey = @"HKEY_CURRENT_USER\Software\QuaneTec\QuateVioDEVMODE\";

        private class Settings
        {
            public string InterfaceName;
            public int SessionID;
            public bool UseWindowsSessionID;
        }

        private static readonly Dictionary<int, Settings> loaded = new Dictionary<int, Settings>();
        private static int lastHandle;

        public int LoadQuateVioDEVMODE(string szPrinterName)
        {
            if (!Win32.Winspool.IsInstalled(szPrinterName))
            {
                return 0;
            }
            string key = SettingsKey + szPrinterName;
            var settings = new Settings
            {
                InterfaceName = (string)Registry.GetValue(key, "InterfaceName", null) ?? "BiPipe",
                SessionID = (int)(Registry.GetValue(key, "SessionID", null) ?? 0),
                UseWindowsSessionID = (int)(Registry.GetValue(key, "UseWindowsSessionID", null) ?? 1) != 0
            };
            lock (loaded)
            {
                loaded[++lastHandle] = settings;
                return lastHandle;
            }
        }

        public void ReleaseQuateVioDEVMODE(int hDevmode)
        {
            lock (loaded) loaded.Remove(hDevmode);
        }

        public bool SaveQuateVioDEVMODE(string szPrinterName, int hDevmode)
        {
            Settings settings = Get(hDevmode);
            if (settings == null || !Win32.Winspool.IsInstalled(szPrinterName))
            {
                return false;
            }
            string key = SettingsKey + szPrinterName;
            Registry.SetValue(key, "InterfaceName", settings.InterfaceName);
            Registry.SetValue(key, "SessionID", settings.SessionID);
            Registry.SetValue(key, "UseWindowsSessionID", settings.UseWindowsSessionID ? 1 : 0);
            // Mono writes a changed key to disk about 3 s later; the printing process reads it there.
            using (RegistryKey written = Registry.CurrentUser.OpenSubKey(@"Software\QuaneTec\QuateVioDEVMODE\" + szPrinterName))
            {
                written.Flush();
            }
            return true;
        }

        public string GetInterfaceName(int hDevmode)
        {
            return Get(hDevmode)?.InterfaceName;
        }

        public int GetSessionID(int hDevmode)
        {
            Settings settings = Get(hDevmode);
            if (settings == null) return 0;
            return settings.UseWindowsSessionID ? WindowsSessionID() : settings.SessionID;
        }

        // A session is the process's own ID, passed through the environment to the processes it
        // starts (the reader printing for it), so two importers in one Unix session do not share a pipe.
        private static int WindowsSessionID()
        {
            if (Environment.GetEnvironmentVariable("QUATEVIO_SESSION_ID") == null)
            {
                Environment.SetEnvironmentVariable("QUATEVIO_SESSION_ID", Process.GetCurrentProcess().Id.ToString());
            }
            return int.Parse(Environment.GetEnvironmentVariable("QUATEVIO_SESSION_ID"));
        }

        public void SetSessionID(int hDevmode, int nSessionId)
        {
            Settings settings = Get(hDevmode);
            if (settings != null) settings.SessionID = nSessionId;
        }

        public void SetUseWindowsSessionID(int hDevmode, bool bUse)
        {
            Settings settings = Get(hDevmode);
            if (settings != null) settings.UseWindowsSessionID = bUse;
        }

        public string GetFileExtension(int hDevmode)
        {
            return Get(hDevmode) == null ? string.Empty : "png";
        }

        private static Settings Get(int hDevmode)
        {
            lock (loaded) return loaded.TryGetValue(hDevmode, out Settings settings) ? settings : null;
        }
    }
}
