/*
 * Declares a delegate for change notifications that carry only the sender.
 */
namespace LEDDisplayManagement.Controls
{
    public delegate void ClassChangedEventHandler(object sender);
}
