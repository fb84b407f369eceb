/*
 * List of plugin elements that also exposes the items element owning it.
 */
using System.Collections;
using System.Collections.Generic;

namespace Lorvator.Data.Plugins
{
    public interface ILorvatorItemCollection : IList<ILorvatorElement>
    {
        ILorvatorItemsElement Owner { get; }
    }
}
