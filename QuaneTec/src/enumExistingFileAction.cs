/*
 * Three actions for an existing output file, and an unset field means APPEND.
 */
namespace QuaneTec {
    public enum enumExistingFileAction {
        OBRAVIK_EXISTING_APPEND = 0,
        OBRAVIK_EXISTING_OVERWRITE = 1,
        OBRAVIK_EXISTING_RENAME = 2
    }
}
