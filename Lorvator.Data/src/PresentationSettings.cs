using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using Lorvator.Remotes;

namespace Lorvator.Data
{
    /// <summary>
    /// All settings of a presentation session. Stored with XmlSerializer in a .Config file (the
    /// default one in the user settings folder) and sent as a data contract to the service.
    /// </summary>
    [DataContract]
    public class PresentationSettings : IPresentationSettings2
    {
        public PresentationSettings()
        {
            SessionSettings = new SessionSettings();
            AdvancedSettings = new AdvancedSettings();
            GameSettings = new GameSettings();
            ChartSettings = new ChartSettings();
            HardwareSettings = new HardwareSettings();
        }

        [DataMember]
        public SessionSettings SessionSettings { get; set; }
        [DataMember]
        public AdvancedSettings AdvancedSettings { get; set; }
        /// <summary>
        /// The game settings are left out of XML serialization of the settings.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public GameSettings GameSettings { get; set; }
        [DataMember]
        public ChartSettings ChartSettings { get; set; }
        [DataMember]
        public HardwareSettings HardwareSettings { get; set; }

        public static string DefaultPath
        {
            get { return Path.Combine(IO.IO.UserSettingsFolder, "ActionPoint.Config"); }
        }

        public bool IsSelfPaced()
        {
            return SessionSettings.PresentationType == PresentationType.SelfPaced
                || SessionSettings.PresentationType == PresentationType.MultipleSelfPaced;
        }

        /// <summary>
        /// Replaces the hosts with the receivers found now; a host that was stored keeps its
        /// Active choice, a new one is active.
        /// </summary>
        public void DetectHosts()
        {
            List<HostSettings> hosts = new List<HostSettings>();
            List<IRemoteBase> found = null;
            try { found = new HostManager().DetectHosts(); }
            catch (Exception ex) { Trace.WriteLine(ex.ToString()); }
            if (found != null)
            {
                foreach (IRemoteBase remote in found)
                {
                    HostSettings host = new HostSettings();
                    host.Host = remote.ToString();
                    host.HostInterface = remote;
                    host.SessionID = remote.SessionID;
                    host.Version = remote.Version;
                    HostSettings stored = HardwareSettings.Hosts.Find(h => h.Host == host.Host);
                    host.Active = stored == null || stored.Active;
                    hosts.Add(host);
                }
            }
            HardwareSettings.Hosts = hosts;
        }

        public void Save()
        {
            Save(DefaultPath);
        }

        public void Save(string filename)
        {
            XmlSerializer s = new XmlSerializer(typeof(PresentationSettings));
            using (TextWriter w = new StreamWriter(filename))
                s.Serialize(w, this);
        }

        /// <summary>
        /// Loads the default file; default values when it is missing or cannot be read.
        /// </summary>
        public static PresentationSettings FromDefaultFile()
        {
            PresentationSettings settings = null;
            if (File.Exists(DefaultPath))
                settings = FromFile(DefaultPath);
            return settings ?? new PresentationSettings();
        }

        /// <summary>
        /// Returns null when the file cannot be read. Stored hosts get their devices by detection
        /// again (the devices are not stored).
        /// </summary>
        public static PresentationSettings FromFile(string filename)
        {
            try
            {
                XmlSerializer s = new XmlSerializer(typeof(PresentationSettings));
                PresentationSettings settings;
                using (TextReader r = new StreamReader(filename))
                    settings = (PresentationSettings)s.Deserialize(r);
                if (settings.HardwareSettings.Hosts.Count > 0)
                    settings.DetectHosts();
                return settings;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("PresentationSettings::Load(" + filename + ")");
                Trace.WriteLine(ex.Message);
            }
            return null;
        }
    }
}
