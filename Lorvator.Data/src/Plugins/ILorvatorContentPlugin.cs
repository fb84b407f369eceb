/*
 * Plugin contract that loads a presentation from a file name and saves one back.
 */
using Lorvator.Remotes;
using Lorvator.Shared;

namespace Lorvator.Data.Plugins
{
    public interface ILorvatorContentPlugin
    {
        IPresentation Load(string filename);
        bool Save(IPresentation presentation);
    }
}
