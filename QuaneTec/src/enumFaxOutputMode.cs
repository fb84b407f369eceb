/*
 * Four fax output modes, each high or low, plain or compatible.
 */
namespace QuaneTec {
    public enum enumFaxOutputMode {
        FAXMODE_HIGH = 0,
        FAXMODE_HIGH_COMPATIBLE = 1,
        FAXMODE_LOW = 2,
        FAXMODE_LOW_COMPATIBLE = 3
    }
}
