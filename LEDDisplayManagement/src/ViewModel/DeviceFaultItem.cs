using LEDDisplayManagement.Helpers;
using System.Net.Sockets;

namespace LEDDisplayManagement.ViewModel
{
    /// <summary>
    /// class that is used for DeviceFault
    /// </summary>
    public class DeviceFaultItem
    {
        #region Private fields

        private readonly string deviceAddress;
        private readonly string errType;
        private readonly string value = "";
        private readonly string ipAddress;
        private readonly int linkId;

        #endregion Private fields

        #region Public properties

        public string ID { get { return deviceAddress; } }

        public string ErrType { get { return errType; } }

        public string Value { get { return value.ToString(); } }

        public string IPAddress { get { return ipAddress; } }

        public bool IsLinked { get { if (linkId == 0) { return false; } return true; } }

        public int LinkID { get { return linkId; } }

        #endregion Public properties

        #region Constructors

        /// <summary>
        /// Device Fault constructor
        /// </summary>
        /// <param name="deviceAddress">Device address</param>
        /// <param name="errType">Error type</param>
        /// <param name="ipAddress">IP address</param>
        /// <param name="linkId">Link id</param>
        public DeviceFaultItem(string deviceAddress, string errType, string ipAddress, int linkId)
        {
            this.deviceAddress = deviceAddress;
            this.errType = errType;
            this.ipAddress = ipAddress;
            this.linkId = linkId;
        }

        /// <summary>
        /// Device Fault constructor
        /// </summary>
        /// <param name="deviceAddress">Device address</param>
        /// <param name="errType">Error type</param>
        /// <param name="errValue">Error value</param>
        /// <param name="ipAddress">IP address</param>
        /// <param name="linkId">Link id</param>
        public DeviceFaultItem(string deviceAddress, string errType, string errValue, string ipAddress, int linkId )
        {
            this.deviceAddress = deviceAddress;
            this.errType = errType;
            this.value = errValue;
            this.ipAddress = ipAddress;
            this.linkId = linkId;
        }

        #endregion
    }
}
