/*
 * Groups the session, advanced, game, chart and hardware settings of a presentation; GameSettings
 * alone carries the XmlIgnore attribute.
 */
using System.Xml.Serialization;

namespace Lorvator.Data
{
    public interface IPresentationSettings2
    {
        SessionSettings SessionSettings { get; set; }
        AdvancedSettings AdvancedSettings { get; set; }

        [XmlIgnore]
        GameSettings GameSettings { get; set; }
        ChartSettings ChartSettings { get; set; }
        HardwareSettings HardwareSettings { get; set; }
    }
}
