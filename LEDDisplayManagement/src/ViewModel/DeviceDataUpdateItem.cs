using LEDDisplayManagement.Helpers;
using System.Net.Sockets;

namespace LEDDisplayManagement.ViewModel
{
    /// <summary>
    /// class that is used for Updating device data
    /// </summary>
    public class DeviceDataUpdateItem
    {
        #region Private fields

        private readonly string deviceAddress;
        private readonly string value = "";
        private readonly string deviceid;
        #endregion Private fields

        #region Public properties

        public string DeviceAddress { get { return deviceAddress; } }

        public string Value { get { return value.ToString(); } }

        public string DeviceID { get { return deviceid; }}

        #endregion Public properties

        #region Constructors

        /// <summary>
        /// Device data update constructor for updating device data items
        /// </summary>
        /// <param name="deviceAddress">Device address</param>
        /// <param name="value">Updated value</param>
        /// <param name="deviceid">Device id</param>
        public DeviceDataUpdateItem(string deviceAddress, string value, string deviceid)
        {
            this.deviceAddress = deviceAddress;
            this.value = value;
            this.deviceid = deviceid;
        }

        #endregion Constructors
    }
}
