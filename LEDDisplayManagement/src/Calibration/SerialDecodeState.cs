/*
 * Steps of a decoder reading a framed serial message, from signature through checksum.
 */
namespace LEDDisplayManagement.Calibration
{
    public enum SerialDecodeState
    {
        WaitingForSignature,
        WaitingForCommand,
        WaitingForLength,
        WaitingForData,
        WaitingForChecksum,
    }
}
