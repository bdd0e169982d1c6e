/*
 * Message box results, numbered 0 to 6 in declaration order.
 */
namespace LEDDisplayManagement.MessageBox
{
    public enum LEDMessageBoxResult
    {
        OK,
        Yes,
        No,
        Cancel,
        Start,
        Close,
        Apply
    }
}
