/*
 * "Connect to server" settings of the current S-Box: server address, SSL mode (one of
 * UIHelpers.SSLOptions) and port. LoadData reads them from the device; ApplyData checks them and
 * writes them to every selected S-Box.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Globalization;
    using System.Linq;
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.MessageBox;

    /// <summary>
    /// The port is kept as text for the dialog's text box. It is parsed and range-checked only when
    /// the settings are applied.
    /// </summary>
    public class ConnectToServerVM : ViewModelBase
    {
        private string ssl = UIHelpers.DefaultSSL;
        /// <summary>
        /// "0" lies outside 1-65535, so ApplyData refuses to send until a real port is entered.
        /// </summary>
        private string port = "0";

        /// <summary>The server address as the dialog's IP control edits it.</summary>
        public IPControlHelper ServerIPAddressHelper { get; } = new IPControlHelper();

        public string SSL
        {
            get { return this.ssl; }
            set { this.SetProperty(ref this.ssl, value); }
        }

        public string Port
        {
            get { return this.port; }
            set { this.SetProperty(ref this.port, value); }
        }

        public void Clear()
        {
            this.ServerIPAddressHelper.IPAddress = string.Empty;
            this.SSL = UIHelpers.DefaultSSL;
            this.Port = "0";
        }

        public void LoadData()
        {
            // With no current S-Box the method returns at once, and the fields keep whatever they
            // held.
            if (DeviceInfoHelper.CurrentSBox == null)
            {
                return;
            }

            string serverIP = string.Empty;
            int sslValue = 0;
            int portValue = 0;
            // If the read fails, the fields are not cleared; they keep their previous values.
            if (LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetConnectToServer(DeviceInfoHelper.CurrentSBox.IPAddress, ref serverIP, ref sslValue, ref portValue))
            {
                this.ServerIPAddressHelper.IPAddress = serverIP;
                // This is a reverse lookup from device code to option name. When no entry matches,
                // FirstOrDefault yields a default pair whose key is null, so the ?? falls back to
                // DefaultSSL.
                this.SSL = UIHelpers.SSLDictionary.FirstOrDefault(x => x.Value == sslValue).Key ?? UIHelpers.DefaultSSL;
                this.Port = portValue.ToString(CultureInfo.InvariantCulture);
            }
        }

        public void ApplyData()
        {
            int portValue;
            // The address and the port are both checked before any device is touched. Text such as
            // "abc" fails to parse, while "-1" and "70000" parse but fail the range check; all
            // three show the message and stop.
            if (!CommonHelper.IsIPValid(this.ServerIPAddressHelper.IPAddress) || !int.TryParse(this.Port, NumberStyles.Integer, CultureInfo.InvariantCulture, out portValue) || portValue < 1 || portValue > 65535)
            {
                LEDMessageBox.Show("Please enter a valid server IP address and port (1-65535).");
                return;
            }

            // A null SSL is swapped for an empty string because ContainsKey throws on a null key.
            // An option name that is not in the dictionary is sent as 0.
            int sslValue = UIHelpers.SSLDictionary.ContainsKey(this.SSL ?? string.Empty) ? UIHelpers.SSLDictionary[this.SSL] : 0;
            // Every selected device gets the same server, SSL code and port. A failure is logged
            // and the loop carries on.
            foreach (DeviceInfo device in TreeViewVM.GetSelectedDeviceList(false))
            {
                if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetConnectToServer(device.IPAddress, this.ServerIPAddressHelper.IPAddress, sslValue, portValue))
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, "Failed to set Connect to Server.", true, true);
                }
            }
        }
    }
}
