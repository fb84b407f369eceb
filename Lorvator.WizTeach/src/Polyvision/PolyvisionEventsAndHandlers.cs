namespace Lorvator.WizTeach.Polyvision
{
    /// <summary>Possible Polyvision board types</summary>
    public enum BoardType
    {
        /// <summary>
        /// Members take implicit values 0 to 7 in order, so inserting a member shifts every later
        /// value.
        /// </summary>
        TS,
        TSL,
        WNT,
        WNTL,
        ENO,
        IP15,
        IP17,
        /// <summary>
        /// NONE is last and holds value 7, not 0, so a default BoardType is TS rather than NONE.
        /// </summary>
        NONE
    }

    /// <summary>Possible Polyvision response data event types</summary>
    public enum ResponseEventType
    {
        /// <summary> A request has completed and the response data is delivered </summary>
        RESPONSE,

        /// <summary> Fired (only) when a button hook is triggered on a Polyvision pen/eraser. 
        /// You must be hooked to a board (see OpenBoard(), OpenGlobally()) to see these messages </summary>
        HOOKEDBTN,

        /// <summary> A request to close your board will fire this event. Unless you do some clean up and 
        /// close the board, Polyvision will not close your connection. </summary>
        BOARDCHANGE,

        /// <summary> The user exited Polyvision (not your app). </summary>
        PVDEXITING,

        /// <summary> A Polyvision menu event has occurred. Not used in WizTeach.</summary>
        MENUEVENT,

        /// <summary> Polyvision has come into focus (foreground), go into annotation </summary>
        INKEVENT,

        /// <summary> Polyvision runtime started, receive Polyvision version as it boots up. </summary>
        VERSION
    }

    /// <summary>All possible error codes returned by calls to Open*</summary>
    public enum ErrorCode
    {
        /// <summary>
        /// OK is 0, so a default or unset ErrorCode reads as success.
        /// </summary>
        OK,

        /// <summary> The board you're trying to open is locked </summary>
        LOCKED,

        /// <summary> The board you're trying to open is shared </summary>
        SHARED,

        /// <summary> No boards are available to open </summary>
        NOBOARDS,

        /// <summary> The requested board doesn't exist </summary>
        NOSUCHBOARD,

        /// <summary> The requested board can't be opened at the moment </summary>
        BOARDNOTOPEN,

        /// <summary>
        /// These codes have no summary; their meaning rests on what the board calls return, and
        /// ERROR is the last, catch-all code.
        /// </summary>
        NOSUCHBTN,

        BTNNOTHOOKED,

        ALREADYOPEN,

        LIMIT_REACHED,

        ERROR
    }

    /// <summary>Polyvision response</summary>
    public delegate void ResponseEventHandler(object sender, ResponseEventArgs e);

    /// <summary>Point clicked event handler</summary>
    public delegate void PointEventHandler(object sender, PointEventArgs e);
}
