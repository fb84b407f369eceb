/*
 * The same three existing-file actions and numbers as enumExistingFileAction, here for text
 * output.
 */
namespace QuaneTec {
    public enum enumTextExistingFileAction {
        TEXTOUTPUT_EXISTING_APPEND = 0,
        TEXTOUTPUT_EXISTING_OVERWRITE = 1,
        TEXTOUTPUT_EXISTING_RENAME = 2
    }
}
