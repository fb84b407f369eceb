#pragma warning disable 1591

namespace BIAUTOPRINTLib {
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DBiAutoPrintEvents_SinkHelper : _DBiAutoPrintEvents {
        
        /// <summary>
        /// Connection point cookie for this sink. Zero means it is not advised. A nonzero value
        /// must be kept until the sink is unadvised, or the native side keeps calling into a
        /// released sink.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Internal, so only this interop assembly creates sinks. Callers attach through the
        /// _DBiAutoPrintEvents_Event members instead.
        /// </summary>
        internal _DBiAutoPrintEvents_SinkHelper() {
            // Zero is the not-connected state, so a sink that never advised is not unadvised by
            // mistake.
            this.m_dwCookie = 0;
        }
    }
    
    /// <summary>
    /// BiAutoPrint Class
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("76D1789F-52DA-4A19-A7F1-DF3B12C7E725")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(38)))]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(((short)(0)))]
    [System.Runtime.InteropServices.ComSourceInterfaces("BIAUTOPRINTLib._DBiAutoPrintEvents\0\0")]
    public class BiAutoPrintClass : _DBiAutoPrint, BiAutoPrint, _DBiAutoPrintEvents_Event {
        
        /// <summary>
        /// The DispId values on this class must match those on _DBiAutoPrint one for one. The
        /// interface is IDispatch based, so a mismatch calls the wrong native method without any
        /// compile error. A false return means failure; the cause is not carried in the result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern bool BIAPInitialize();
        
        /// <summary>
        /// Counterpart of BIAPInitialize. The other calls report BIAP_NOT_INITIALIZE when they run
        /// before initialization, so call this last.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern bool BIAPUnInitialize();
        
        /// <summary>
        /// iError is a short, so an enumBiAutoPrintErrors value needs an explicit cast, for example
        /// (short)enumBiAutoPrintErrors.BIAP_INVALID_PRINTER gives 6. Every defined code (0 to 48)
        /// fits in a short.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string BIAPGetErrorString(short iError);
        
        /// <summary>
        /// The printer name comes back as a BSTR and is marshaled to a managed string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        public virtual extern string BIAPGetDefaultPrinter();
        
        /// <summary>
        /// A false return covers cases such as BIAP_INVALID_PRINTER or BIAP_ERROR_SET_PRINTER. The
        /// bool alone does not say which one happened.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern bool BIAPSetDefaultPrinter([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PrinterName);
        
        /// <summary>
        /// Ends a run begun by BIAPStartPrinting.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual extern bool BIAPEndPrinting();
        
        /// <summary>
        /// The argument order is printer first, then file; both are strings, so swapping them still
        /// compiles. The file type is detected from the file, and unsupported or undetectable types
        /// map to BIAP_ILLEGAL_FILETYPE.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        public virtual extern bool BIAPStartPrinting([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PrinterName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// DispId -552 is the standard OLE about box dispatch id, so hosts that look for it by id
        /// find this method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(-552)]
        public virtual extern void AboutBox();
    }
    
    /// <summary>
    /// _DBiAutoPrint Interface
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4112)))]
    [System.Runtime.InteropServices.GuidAttribute("D6B4792B-73E8-47E0-ABAF-655AC9441562")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DBiAutoPrint {
        
        /// <summary>
        /// Order and DispIds here define the dispatch contract. Adding or renumbering members
        /// breaks late-bound calls, so keep them in sync with BiAutoPrintClass.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        bool BIAPInitialize();
        
        /// <summary>
        /// Should be paired with a successful BIAPInitialize on the same object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        bool BIAPUnInitialize();
        
        /// <summary>
        /// Translates a numeric code into text. Codes outside enumBiAutoPrintErrors may still be
        /// passed, since the parameter is a plain short.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string BIAPGetErrorString(short iError);
        
        /// <summary>
        /// Returns a BSTR that is marshaled to a managed string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string BIAPGetDefaultPrinter();
        
        /// <summary>
        /// The name travels as a BSTR and must match a printer name as the system knows it,
        /// otherwise BIAP_INVALID_PRINTER can result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        bool BIAPSetDefaultPrinter([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PrinterName);
        
        /// <summary>
        /// Same dispatch id (7) as on BiAutoPrintClass.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        bool BIAPEndPrinting();
        
        /// <summary>
        /// Printer name first, file name second. BIAP_FILE_DOES_NOT_EXIST and
        /// BIAP_START_PRINTING_TIMEOUT are among the failures this call can report.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        bool BIAPStartPrinting([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string PrinterName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string FileName);
        
        /// <summary>
        /// -552 is the standard about box dispatch id and must stay so.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall, MethodCodeType=System.Runtime.CompilerServices.MethodCodeType.Runtime)]
        [System.Runtime.InteropServices.DispIdAttribute(-552)]
        void AboutBox();
    }
    
    /// <summary>
    /// Errors
    /// </summary>
    public enum enumBiAutoPrintErrors {
        
        /// <remarks>
        /// Function successfully executed
        /// </remarks>
        BIAP_OK = 0,
        
        /// <remarks>
        /// Internal error occured
        /// </remarks>
        BIAP_INTERNAL_ERROR = 1,
        
        /// <remarks>
        /// Initialize error, maybe no enough free memory available
        /// </remarks>
        BIAP_INITIALIZE_ERROR = 2,
        
        /// <remarks>
        /// <seealso cref="BiAutoPrint.BIAPInitialize"/> has not been called
        /// </remarks>
        BIAP_NOT_INITIALIZE = 3,
        
        /// <remarks>
        /// One of passed parameters is illegal
        /// </remarks>
        BIAP_ILLEGAL_PARAMETER = 4,
        
        /// <remarks>
        /// No enough memory available
        /// </remarks>
        BIAP_NOT_ENOUGH_MEMORY = 5,
        
        /// <remarks>
        /// Invalid printer
        /// </remarks>
        BIAP_INVALID_PRINTER = 6,
        
        /// <remarks>
        /// MS Word Automation error, DCOM problem
        /// </remarks>
        BIAP_WORD_AUTOMATION_ERROR = 7,
        
        /// <remarks>
        /// MS Word not exist
        /// </remarks>
        BIAP_WORD_NOT_EXIST = 8,
        
        /// <remarks>
        /// Wrong MS Word version
        /// </remarks>
        BIAP_WRONG_WORD_VERSION = 9,
        
        /// <remarks>
        /// Wrong Adobe Acrobat version
        /// </remarks>
        BIAP_WRONG_ACROBAT_VERSION = 10,
        
        /// <remarks>
        /// Error executing adobe reader exe(AcrobatSE/AcroRd32.exe)
        /// Adobe Acrobat not properly installed
        /// </remarks>
        BIAP_ERROR_READER_EXE = 11,
        
        /// <remarks>
        /// FileType detection error
        /// </remarks>
        BIAP_ILLEGAL_FILETYPE = 12,

        /// <remarks>
        /// Adobe Acrobat not exist
        /// </remarks>
        BIAP_ACROBAT_NOT_EXIST = 13,

        /// <remarks>
        /// Error trying to set printer
        /// </remarks>
        BIAP_ERROR_SET_PRINTER = 14,

        /// <remarks>
        /// MS Excel not exist
        /// </remarks>
        BIAP_EXCEL_NOT_EXIST = 15,

        /// <remarks>
        /// MS Excel Automation error, DCOM problem
        /// </remarks>
        BIAP_EXCEL_AUTOMATION_ERROR = 16,

        /// <remarks>
        /// Wrong MS Excel version
        /// </remarks>
        BIAP_WRONG_EXCEL_VERSION = 17,

        /// <remarks>
        /// Error while trying to get com port name
        /// </remarks>
        BIAP_ERROR_GET_PORTNAME = 18,

        /// <remarks>
        /// MS PowerPoint not exist
        /// </remarks>
        BIAP_POWERPOINT_NOT_EXIST = 19,

        /// <remarks>
        /// MS PowerPoint Automation error, DCOM problem
        /// </remarks>
        BIAP_POWERPOINT_AUTOMATION_ERROR = 20,

        /// <remarks>
        /// Wrong MS PowerPoint version
        /// </remarks>
        BIAP_WRONG_POWERPOINT_VERSION = 21,

        /// <summary>
        /// The file does not exist
        /// </summary>
        BIAP_FILE_DOES_NOT_EXIST = 22,

        /// <summary>
        /// MS Visio not exist
        /// </summary>
        BIAP_VISIO_NOT_EXIST = 23,

        /// <summary>
        /// MS Visio Automation error, DCOM problem
        /// </summary>
        BIAP_VISIO_AUTOMATION_ERROR = 24,

        /// <summary>
        /// Wrong MS Visio version
        /// </summary>
        BIAP_WRONG_VISIO_VERSION = 25,

        /// <summary>
        /// AutoCAD not exist
        /// </summary>
        BIAP_AUTOCAD_NOT_EXIST = 26,

        /// <summary>
        /// AutoCAD Automation error, DCOM problem
        /// </summary>
        BIAP_AUTOCAD_AUTOMATION_ERROR = 27,

        /// <summary>
        /// Wrong AutoCAD version
        /// </summary>
        BIAP_WRONG_AUTOCAD_VERSION = 28,

        /// <summary>
        /// Error while trying to print HTML
        /// </summary>
        BIAP_ERROR_PRINTING_HTML = 29,

        /// <summary>
        /// Error while trying to print text
        /// </summary>
        BIAP_ERROR_PRINTING_TXT = 30,

        /// <summary>
        /// Error while trying to print PDF
        /// </summary>
        BIAP_ERROR_PRINTING_PDF = 31,

        /// <summary>
        /// Error while trying to print XPS
        /// </summary>
        BIAP_ERROR_PRINTING_XPS = 32,

        /// <summary>
        /// Error while trying to print Image
        /// </summary>
        BIAP_ERROR_PRINTING_IMAGE = 33,

        /// <summary>
        /// .NET missing
        /// </summary>
        BIAP_DOTNET_MISSING = 34,

        /// <summary>
        /// Error while trying to print RTF
        /// </summary>
        BIAP_ERROR_PRINTING_RTF = 35,

        ///<summary>
        ///QuateVioDEVMODE dll missing
        ///</summary>
        BIAP_QUATEVIODEVMODE_DLL_MISSING = 36,

        ///<summary>
        ///Password Protected Pdf Reader
        ///</summary>
        BIAP_ERROR_PASSWORD_PROTECTED = 37,

        ///<summary>
        ///Office helper does not exists
        ///</summary>
        BIAP_ERROR_OFFICE_HELPER_NOT_EXISTS = 38,

        ///<summary>
        ///Error while starting office helper
        ///</summary>
        BIAP_ERROR_START_OFFICE_HELPER = 39,

        ///<summary>
        ///Error while trying to get office helper exit code
        ///</summary>
        BIAP_ERROR_GET_OFFICE_HELPER_EXIT_CODE = 40,

        ///<summary>
        ///Error while trying to get office helper error info
        ///</summary>
        BIAP_ERROR_GET_OFFICE_HELPER_ERROR_INFO = 41,

        ///<summary>
        ///Office helper exit code indicates an error
        ///</summary>
        BIAP_ERROR_OFFICE_HELPER_EXIT_CODE = 42,

        /// <summary>
        /// BIAutoPdf.dll missing
        /// </summary>
        BIAP_ERROR_BIAUTOPDF_DLL_MISSING = 43,

        /// <summary>
        /// PDF Helper not exists
        /// </summary>
        BIAP_ERROR_PDF_HELPER_NOT_EXISTS = 44,

        /// <summary>
        /// XPS Helper not exists
        /// </summary>
        BIAP_ERROR_XPS_HELPER_NOT_EXISTS = 45,

        /// <summary>
        /// Html Helper not exists
        /// </summary>
        BIAP_ERROR_HTML_HELPER_NOT_EXISTS = 46,

        /// <summary>
        /// Invalid license
        /// </summary>
        BIAP_INVALID_LICENSE = 47,

       /// <summary>
       /// Start printing timed out.
       /// </summary>
       BIAP_START_PRINTING_TIMEOUT = 48,
    }
}
#pragma warning restore 1591
