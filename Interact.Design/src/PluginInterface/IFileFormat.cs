namespace Interact.PluginInterface
{
    /// <summary>
    /// A file-format plug-in (a QI*Format.dll beside the program): it imports files of its
    /// extension into the editor, exports to them, or both; its ToString is its menu text.
    /// </summary>
    public interface IFileFormat
    {
        string FileExtension { get; }
        bool HasImport { get; }
        bool HasExport { get; }
        void Import();
        void Export();
    }
}
