/*
 * Builds two serial command frames and returns them as hex text via ConversionHelper.ByteToHex.
 * Byte 0 is 0xAA, followed by the command, the id argument cast to a byte (ids above 255 wrap), a
 * count of the data bytes that follow, the data, and a final checksum. Each method also records
 * its command and sub-command in ApplicationVM.Instance and clears the reply-received flag before
 * returning.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;

namespace LEDDisplayManagement
{
    class CommandBuilder
    {
        public string SetNetworkMode(int id)
        {
            byte[] arrCmd = new byte[7];
            string cmdString = string.Empty;

            arrCmd[0] = 0xAA;
            arrCmd[1] = 0x1B; // Command
            arrCmd[2] = (byte)id;
            arrCmd[3] = 0x02;
            arrCmd[4] = 0x85;
            arrCmd[5] = 0x01;

            arrCmd[6] = 0x00;

            // The checksum is the low byte of the sum of bytes 1 to 5, leaving out the 0xAA
            // header; e.g. id 1 gives 0x1B+0x01+0x02+0x85+0x01 = 0xA4.
            for (int nIndex = 1; nIndex < 6; nIndex++)
            {
                arrCmd[6] = (byte)(arrCmd[6] + arrCmd[nIndex]);
            }

            cmdString = ConversionHelper.ByteToHex(arrCmd);
            ApplicationVM.Instance.lastSentCmd = 0x1B;
            ApplicationVM.Instance.lastSentSubCmd = 0x85;
            ApplicationVM.Instance.lastSendReplyRecieved = false;

            return cmdString;
        }

        public string SetConnTypeToRJ45(int id)
        {
            byte[] arrCmd = new byte[6];
            string cmdString = string.Empty;

            arrCmd[0] = 0xAA;
            arrCmd[1] = 0x1D; // Command
            arrCmd[2] = (byte)id;
            arrCmd[3] = 0x01;
            arrCmd[4] = 0x01;

            arrCmd[5] = 0x00;

            for (int nIndex = 1; nIndex < 5; nIndex++)
            {
                arrCmd[5] = (byte)(arrCmd[5] + arrCmd[nIndex]);
            }

            cmdString = ConversionHelper.ByteToHex(arrCmd);
            ApplicationVM.Instance.lastSentCmd = 0x1d;
            // -1 records that this frame carries no sub-command byte.
            ApplicationVM.Instance.lastSentSubCmd = -1;
            ApplicationVM.Instance.lastSendReplyRecieved = false;
            return cmdString;
        }
    }
}
