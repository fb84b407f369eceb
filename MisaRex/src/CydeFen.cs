namespace MisaRex
{
    using System;
    using System.Runtime.InteropServices;

    // The rest of the Message Capture ActiveX interop that the event provider uses: the coclass
    // interface, the event interface it looks up (the id in _DCydeFenEvents_EventProvider.Init),
    // the sink helper that holds one handler per advise, and the handler types. Nothing in the
    // suite subscribes to these events, so the handlers carry no arguments.
    public interface CydeFen : _DCydeFenEvents_Event
    {
    }

    [ComImport, Guid("68E14ECB-14D9-4C9D-9470-C05348FED4CC"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DCydeFenEvents
    {
    }

    [ComEventInterface(typeof(_DCydeFenEvents), typeof(_DCydeFenEvents_EventProvider))]
    public interface _DCydeFenEvents_Event
    {
    }

    public delegate void _DCydeFenEvents_ChangeDevmodeEventHandler();
    public delegate void _DCydeFenEvents_ChangeDevmodeExEventHandler();
    public delegate void _DCydeFenEvents_ErrorEventHandler();
    public delegate void _DCydeFenEvents_StarDocEventHandler();
    public delegate void _DCydeFenEvents_StartDocExEventHandler();
    public delegate void _DCydeFenEvents_StartPageEventHandler();
    public delegate void _DCydeFenEvents_StartPageExEventHandler();
    public delegate void _DCydeFenEvents_EndPageEventHandler();
    public delegate void _DCydeFenEvents_EndPageExEventHandler();
    public delegate void _DCydeFenEvents_EndDocEventHandler();
    public delegate void _DCydeFenEvents_EndDocExEventHandler();
    public delegate void _DCydeFenEvents_AbortEventHandler();
    public delegate void _DCydeFenEvents_AbortExEventHandler();
    public delegate void _DCydeFenEvents_OCRDataEventHandler();
    public delegate void _DCydeFenEvents_MemoryImageEventHandler();
    public delegate void _DCydeFenEvents_MemoryImageExEventHandler();
    public delegate void _DCydeFenEvents_TextDataEventHandler();

    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DCydeFenEvents_SinkHelper : _DCydeFenEvents
    {
        public int m_dwCookie;
        public _DCydeFenEvents_ChangeDevmodeEventHandler m_ChangeDevmodeDelegate;
        public _DCydeFenEvents_ChangeDevmodeExEventHandler m_ChangeDevmodeExDelegate;
        public _DCydeFenEvents_ErrorEventHandler m_ErrorDelegate;
        public _DCydeFenEvents_StarDocEventHandler m_StarDocDelegate;
        public _DCydeFenEvents_StartDocExEventHandler m_StartDocExDelegate;
        public _DCydeFenEvents_StartPageEventHandler m_StartPageDelegate;
        public _DCydeFenEvents_StartPageExEventHandler m_StartPageExDelegate;
        public _DCydeFenEvents_EndPageEventHandler m_EndPageDelegate;
        public _DCydeFenEvents_EndPageExEventHandler m_EndPageExDelegate;
        public _DCydeFenEvents_EndDocEventHandler m_EndDocDelegate;
        public _DCydeFenEvents_EndDocExEventHandler m_EndDocExDelegate;
        public _DCydeFenEvents_AbortEventHandler m_AbortDelegate;
        public _DCydeFenEvents_AbortExEventHandler m_AbortExDelegate;
        public _DCydeFenEvents_OCRDataEventHandler m_OCRDataDelegate;
        public _DCydeFenEvents_MemoryImageEventHandler m_MemoryImageDelegate;
        public _DCydeFenEvents_MemoryImageExEventHandler m_MemoryImageExDelegate;
        public _DCydeFenEvents_TextDataEventHandler m_TextDataDelegate;

        internal _DCydeFenEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }
}
