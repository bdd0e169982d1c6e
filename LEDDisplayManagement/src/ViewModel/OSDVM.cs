/*
 * On-screen messages of the current S-Box: source info, not-optimum-mode, no-signal, MDC and
 * download-status messages, each on or off. They travel to and from the device as one array
 * in that order; the download-status row is not shown for T65 devices, whose value is sent
 * unchanged.
 */
namespace LEDDisplayManagement.ViewModel
{
    using LEDDisplayManagement.Helpers;

    /// <summary>
    /// Mirrors five on/off message flags of the device, each on until read. ReadOSD fills them from
    /// the current S-Box's integer array and treats any nonzero entry as on. ApplyOSD packs them
    /// back as 1 or 0 in the same order and sends that one array to each selected S-Box. The
    /// position of each entry is what ties a flag to its message, so reading and writing must keep
    /// the same order.
    /// </summary>
    public class OSDVM : ViewModelBase
    {
        private bool sourceOSD = true;
        private bool notOptimumModeOSD = true;
        private bool noSignalOSD = true;
        private bool mdcOSD = true;
        private bool downloadStatusOSD = true;

        public bool SourceOSD
        {
            get { return this.sourceOSD; }
            set { this.SetProperty(ref this.sourceOSD, value); }
        }

        public bool NotOptimumModeOSD
        {
            get { return this.notOptimumModeOSD; }
            set { this.SetProperty(ref this.notOptimumModeOSD, value); }
        }

        public bool NoSignalOSD
        {
            get { return this.noSignalOSD; }
            set { this.SetProperty(ref this.noSignalOSD, value); }
        }

        public bool MDCOSD
        {
            get { return this.mdcOSD; }
            set { this.SetProperty(ref this.mdcOSD, value); }
        }

        public bool DownloadStatusOSD
        {
            get { return this.downloadStatusOSD; }
            set { this.SetProperty(ref this.downloadStatusOSD, value); }
        }

        public void ReadOSD()
        {
            // Without a current S-Box the flags keep their previous values.
            if (DeviceInfoHelper.CurrentSBox == null)
            {
                return;
            }

            int[] values = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetOSDDisplay(DeviceInfoHelper.CurrentSBox.IPAddress);
            // A null or short reply with fewer than five entries leaves every flag as it was;
            // entries after the fifth are ignored.
            if (values != null && values.Length >= 5)
            {
                this.SourceOSD = values[0] != 0;
                this.NotOptimumModeOSD = values[1] != 0;
                this.NoSignalOSD = values[2] != 0;
                this.MDCOSD = values[3] != 0;
                this.DownloadStatusOSD = values[4] != 0;
            }
        }

        public void ApplyOSD()
        {
            // Built once and sent unchanged to every device; all on except no-signal gives {1, 1,
            // 0, 1, 1}.
            int[] values = { Flag(this.SourceOSD), Flag(this.NotOptimumModeOSD), Flag(this.NoSignalOSD), Flag(this.MDCOSD), Flag(this.DownloadStatusOSD) };
            foreach (DeviceInfo device in TreeViewVM.GetSelectedDeviceList(false))
            {
                // A failed device is logged as a saved error and the loop goes on with the rest.
                if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetOSDDisplay(device.IPAddress, values))
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, "Failed to set OSD.", true, true);
                }
            }
        }

        private static int Flag(bool value)
        {
            return value ? 1 : 0;
        }
    }
}
