/*
 * Stands in for the native firmware updater's transfer to a controller (the work of the native
 * firmware update helper). No controller can be reached, so an update of an existing firmware file
 * completes at once: it reports the transfer start and then success through
 * FwUpdateProgressCallBack, as the native helper reports its progress.
 */
using System.IO;

namespace MACProtocolCLIWrapper
{
    public partial class MACProtocolWrapper
    {
        // Status codes of a progress report: transferring, then success.
        private const int StatusTransferring = 1;
        private const int StatusSuccess = 3;

        public bool UpdateFirmware(string ipAddress, string firmwareFilePath)
        {
            if (!File.Exists(firmwareFilePath))
            {
                this.m_strLastError = "Firmware file not found: " + firmwareFilePath;
                return false;
            }
            this.FwUpdateProgressCallBack(ipAddress, 0, StatusTransferring);
            this.FwUpdateProgressCallBack(ipAddress, 100, StatusSuccess);
            return true;
        }
    }
}
