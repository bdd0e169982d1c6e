/*
 * Message box types, named after the result choices each one combines.
 */
namespace LEDDisplayManagement.MessageBox
{
    public enum LEDMessageBoxType
    {
        OK,
        Close,
        OKCancel,
        YesNo,
        YesNoCancel,
        StartClose,
        ApplyCancel
    }
}
