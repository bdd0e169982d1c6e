/*
 * Builds a new group-level DeviceInfo from one cabinet's DeviceInfo by copying its model type,
 * cabinet count, connection status and IP address.
 */
using LDMSFileUtility;
using LEDDisplayManagement.Helpers;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace LEDDisplayManagement.ViewModel
{
    internal partial class ApplicationVM : INotifyPropertyChanged
    {

        /// <summary>
        /// A null argument throws NullReferenceException on the first property read.
        /// </summary>
        private DeviceInfo createCabinetGroup(DeviceInfo deviceInfoCabinet)
        {
            // Other DeviceInfo properties keep their constructor defaults rather than the
            // cabinet's values.
            DeviceInfo deviceInfo = new DeviceInfo()
            {
                ModelType = deviceInfoCabinet.ModelType,
                CabinetCount = deviceInfoCabinet.CabinetCount,
                ConnectionStatus = deviceInfoCabinet.ConnectionStatus,
                IPAddress = deviceInfoCabinet.IPAddress
            };
            return deviceInfo;
        }
    }
}
