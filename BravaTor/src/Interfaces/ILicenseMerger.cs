namespace BravaTor.Interfaces
{
    using System.Collections.Generic;

    using DTO;

    /// <summary>
    /// This interface is responsible for coming up with a new license from a list of individual licenses.
    /// </summary>
    public interface ILicenseMerger
    {
        /// <summary>
        /// Merges the specified licenses.
        /// </summary>
        /// <param name="licenses">The licenses.</param>
        /// <returns></returns>
        LicenseMergerResult Merge(IList<License> licenses);
    }
}
