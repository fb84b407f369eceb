/*
 * Common properties of plugin elements: enabled state, name, display text and a free-form tag.
 */
namespace Lorvator.Data.Plugins
{
    public interface ILorvatorElement
    {
        bool Enabled { get; set; }
        string Name { get; set; }
        string Text { get; set; }
        object Tag { get; set; }
    }
}
