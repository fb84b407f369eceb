namespace QuaneTec {
    /// <summary>
    /// The capture printer's settings, opened by printer name. Load returns a handle above zero
    /// (zero when the printer has none); every other call takes that handle, and Release ends it.
    /// Changes reach the printer only through Save.
    /// </summary>
    public interface QuateVioDEVMODE {
        int LoadQuateVioDEVMODE(string szPrinterName);
        void ReleaseQuateVioDEVMODE(int hDevmode);
        bool SaveQuateVioDEVMODE(string szPrinterName, int hDevmode);
        string GetInterfaceName(int hDevmode);
        int GetSessionID(int hDevmode);
        void SetSessionID(int hDevmode, int nSessionId);
        void SetUseWindowsSessionID(int hDevmode, bool bUse);
        string GetFileExtension(int hDevmode);
    }
}
