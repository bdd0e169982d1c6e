/*
 * Common part of the LSC and LSB firmware update dialogs. The user picks the firmware file(s)
 * and ticks rows; UpdateFirmware hands each file to each ticked address through the firmware
 * update protocol on a worker thread. The protocol reports progress per address with a status
 * code (a FirmwareUpdateState value); while any address is transferring or updating, the
 * dialog cannot be closed and no new update can start.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.MessageBox;
    using MACProtocolCLIWrapper;

    /// <summary>
    /// Subclasses supply only the addresses. The chosen files, the per-address states and the
    /// progress subscription live here and are shared by every update started from the same
    /// instance.
    /// </summary>
    public abstract class FirmwareUpdateVM : ViewModelBase
    {
        /// <summary>
        /// Holds the last state seen for each IP address. It is written by the worker task and by
        /// the protocol's progress event and read by the dialog, so every access locks this
        /// dictionary. Success and Fail are final until UpdateFirmware marks the address
        /// Transferring again.
        /// </summary>
        private readonly Dictionary<string, FirmwareUpdateState> updateStates = new Dictionary<string, FirmwareUpdateState>();

        /// <summary>Chosen file, or several separated by ';'.</summary>
        private string firmwareFilePath = string.Empty;
        /// <summary>
        /// Keeps the progress handler attached once per instance, however many updates are started.
        /// UnIntialize detaches it and clears the flag.
        /// </summary>
        private bool isSubscribed;

        protected abstract IEnumerable<string> SelectedIPAddresses { get; }

        public void BrowseFirmwareFile(bool multipleFiles = false)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = multipleFiles, Filter = "Firmware File (*.*)|*.*" };
            // ShowDialog returns bool?, so a cancelled or closed dialog counts as no choice and
            // the earlier path is kept.
            if (dialog.ShowDialog() == true)
            {
                this.firmwareFilePath = string.Join(";", dialog.FileNames);
            }

            this.UpdateUI();
        }

        public void UpdateUI()
        {
            // An empty property name signals that every property changed, so all bound values are
            // read again.
            this.NotifyPropertyChanged(string.Empty);
        }

        public bool IsUpdateInProgress()
        {
            lock (this.updateStates)
            {
                // Entries at Success or Fail do not count, so a finished run allows a new one.
                return this.updateStates.Values.Any(x => x == FirmwareUpdateState.Transferring || x == FirmwareUpdateState.Updating);
            }
        }

        public void UpdateFirmware()
        {
            List<string> ipAddresses = this.SelectedIPAddresses.Distinct().ToList();
            // RemoveEmptyEntries makes an empty path yield zero files, and Distinct above keeps
            // one address from being updated twice in a run.
            string[] files = this.firmwareFilePath.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            // A running update is refused with the same message as a missing file or device.
            if (this.IsUpdateInProgress() || files.Length == 0 || ipAddresses.Count == 0)
            {
                LEDMessageBox.Show("Please select the firmware file and at least one device.");
                return;
            }

            MACProtocolWrapper protocol = MACProtocolWrapper.GetInstance();
            if (!this.isSubscribed)
            {
                protocol.OnShowFwUpdateProgress += this.OnFirmwareUpdateProgress;
                this.isSubscribed = true;
            }

            lock (this.updateStates)
            {
                // Every address is marked Transferring before the task starts. IsUpdateInProgress
                // is therefore already true when the next click arrives, and that second start is
                // refused.
                ipAddresses.ForEach(x => this.updateStates[x] = FirmwareUpdateState.Transferring);
            }

            this.UpdateUI();
            Task.Run(() =>
            {
                foreach (string ipAddress in ipAddresses)
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, ipAddress, "Firmware update start.", true);
                    // Addresses are handled one after another on one worker thread. All stops at
                    // the first file that fails, so later files are not sent to that address and
                    // it ends as Fail. For example, with files a and b, a failure on a skips b.
                    bool success = files.All(file => protocol.UpdateFirmware(ipAddress, file));
                    this.SetState(ipAddress, success ? FirmwareUpdateState.Success : FirmwareUpdateState.Fail);
                }
            });
        }

        public void UnIntialize()
        {
            if (this.isSubscribed)
            {
                MACProtocolWrapper.GetInstance().OnShowFwUpdateProgress -= this.OnFirmwareUpdateProgress;
                this.isSubscribed = false;
            }
        }

        private void OnFirmwareUpdateProgress(string ipAddress, int percentage, int statusCode)
        {
            // The status code is cast straight to FirmwareUpdateState; the percentage is not used.
            this.SetState(ipAddress, (FirmwareUpdateState)statusCode);
        }

        private void SetState(string ipAddress, FirmwareUpdateState state)
        {
            lock (this.updateStates)
            {
                // Once an address is Success or Fail, later reports are ignored. A late progress
                // event therefore cannot make IsUpdateInProgress true again, and each address logs
                // one end or failure line per run.
                if (this.updateStates.TryGetValue(ipAddress, out FirmwareUpdateState old) && (old == FirmwareUpdateState.Success || old == FirmwareUpdateState.Fail))
                {
                    return;
                }

                this.updateStates[ipAddress] = state;
            }

            if (state == FirmwareUpdateState.Success || state == FirmwareUpdateState.Fail)
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, ipAddress, state == FirmwareUpdateState.Success ? "Firmware update end." : "Firmware update failed.", true, state == FirmwareUpdateState.Fail);
            }

            this.UpdateUI();
        }
    }
}
