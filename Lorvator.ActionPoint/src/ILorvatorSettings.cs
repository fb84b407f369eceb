/*
 * Groups the path, culture and root-path settings as read-write properties under one contract.
 */
using Lorvator.Data;

namespace Lorvator.ActionPoint
{
    public interface ILorvatorSettings
    {
        #region properties
        PathSettings PathSettings { get ; set ; }
        CultureSettings CultureSettings { get; set; }
        RootPaths RootPaths { get; set; }
        #endregion
    }
}
