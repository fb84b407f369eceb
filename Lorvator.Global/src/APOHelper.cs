using System;
using System.Windows.Forms;
using Interact.WebServices;

namespace Lorvator.Global
{
    /// <summary>
    /// Delegate for the AutoUploadComplete event.
    /// </summary>
    public delegate void AutoUploadComplete();

    /// <summary>
    /// Delegate for raising QPLFileManager data change events.
    /// </summary>
    /// <param name="placeholder">Not used.</param>
    public delegate void QPLFileManagerDataChange(object placeholder);

    /// <summary>
    /// Delegate for raising ResultsFileManager data change events.
    /// </summary>
    /// <param name="placeholder">Not used.</param>
    public delegate void ResultsFileDataChange(object placeholder);
}
