using System;

namespace Interact.WebServices.VirtualPresentation
{
    /// <summary>
    /// A session key registered for a virtual presentation, as listed for a class.
    /// </summary>
    public class SessionKey
    {
        public string ClassName { get; set; }
        public DateTime ExpireDate { get; set; }
        public Guid ID { get; set; }
        public string Key { get; set; }
        public string Type { get; set; }
    }

    /// <summary>
    /// A class of a virtual presentation with its participant list as QPL data.
    /// </summary>
    public class Class
    {
        public string ClassQPLData { get; set; }
    }
}
