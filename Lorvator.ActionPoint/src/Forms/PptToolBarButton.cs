using System;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// The buttons of the older presenter toolbar (ToolForm).
    /// </summary>
    public enum PptToolBarButton
    {
        None,
        PickStudent,
        Chart,
        RecordAnswers,
        Stop,
        ShowGame
    }

    public delegate void ToolBarEventHandler(object sender, ToolBarEventArgs e);
}
