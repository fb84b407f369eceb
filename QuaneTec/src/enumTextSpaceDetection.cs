/*
 * Space insertion choices: never at zero, always, automatic, or automatic within records.
 */
namespace QuaneTec {
    public enum enumTextSpaceDetection {
        TEXTOUTPUT_ADDSPACE_NEVER = 0,
        TEXTOUTPUT_ADDSPACE_ALWAYS = 1,
        TEXTOUTPUT_ADDSPACE_AUTO = 2,
        TEXTOUTPUT_ADDSPACE_AUTO_IN_RECORDS = 3
    }
}
