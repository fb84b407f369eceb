/*
 * Plugin element that adds a checked state to the common element properties.
 */
namespace Lorvator.Data.Plugins
{
    public interface ILorvatorCheckedElement : ILorvatorElement
    {
        bool Checked { get; set; }
    }
}
