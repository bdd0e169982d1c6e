/*
 * Firmware update states, numbered 0 to 4 in declaration order.
 */
namespace LEDDisplayManagement.Helpers
{
    public enum FirmwareUpdateState
    {
        Idle,
        Transferring,
        Updating,
        Success,
        Fail
    }
}
