namespace BIAUTOPRINTLib {
    
    /// <summary>
    /// Coclass interface of BiAutoPrintClass: the dispatch methods of _DBiAutoPrint and its
    /// events.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("D6B4792B-73E8-47E0-ABAF-655AC9441562")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(BiAutoPrintClass))]
    public interface BiAutoPrint : _DBiAutoPrint, _DBiAutoPrintEvents_Event {
    }
    
    /// <summary>
    /// Event interface of BiAutoPrint; its id is the one the event provider looks up.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("4F8291B2-252A-4A2B-9DCB-0D4273AF970A")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DBiAutoPrintEvents {
    }
    
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_DBiAutoPrintEvents), typeof(_DBiAutoPrintEvents_EventProvider))]
    public interface _DBiAutoPrintEvents_Event {
    }
}
