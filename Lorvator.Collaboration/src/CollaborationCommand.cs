namespace Lorvator.Collaboration
{
    /// <summary>
    /// Defines the commands valid between two collaboration clients
    /// </summary>
    public enum CollaborationCommand
    {
        #region Client Connection Commands
        /// <summary>
        /// A slave has signed on and is ready to accept commands
        /// </summary>
        Ready = 0,
        #endregion

        #region Slideshow State Control Commands
        /// <summary>
        /// Change the current viewing slide to match the master's
        /// </summary>
        SetQuestion = 1,

        /// <summary>
        /// Respond to a beginning of a question
        /// </summary>
        PoseQuestion = 2,

        /// <summary>
        /// Update the screenshot of the presentation
        /// </summary>
        UpdateScreenShot = 3,
        /// <summary>
        /// Carries an annotation object as the Value of CollaborationEventArgs.
        /// </summary>
        AnnotationReceived = 4,
        #endregion

        #region Client/Slave Specific Commands
        /// <summary>
        /// Commands 5 to 9 come from participant devices. The numbers are fixed explicitly so both
        /// ends agree on them; renumbering breaks devices that are already deployed.
        /// </summary>
        ClientAnswer = 5,
        ClientJoin = 6,
        /// <summary>
        /// RequestHelp and ClearHelp set and clear the same help state.
        /// </summary>
        RequestHelp = 7,
        ClearHelp = 8,

        /// <summary>
        /// Asks for the message after the one numbered in NextClientMessage.
        /// </summary>
        NextMessage = 9,

        #endregion
    }
}
