/*
 * Dynamic peaking dialog: the block is read from the current S-Box and written to every selected
 * S-Box, whose DynamicPeaking flag then follows the block's on/off value.
 */
namespace LEDDisplayManagement.ViewModel
{
    using LEDDisplayManagement.Helpers;

    /// <summary>
    /// The block is addressed by the S-Box's IP address alone, with no zone or cabinet id, for both
    /// reading and writing.
    /// </summary>
    public class DynamicPeakingVM : DeviceSettingsVM<ManagedDynamicPeakingData>
    {
        private const string SettingName = "Dynamic Peaking";

        public void LoadDynamicPeakingData()
        {
            // With no current S-Box, LoadData receives null.
            this.LoadData(DeviceInfoHelper.CurrentSBox);
        }

        public void ImportDynamicPeakingData()
        {
            this.ImportData();
        }

        public void ExportDynamicPeakingData()
        {
            this.ExportData(SettingName);
        }

        public void ApplyDynamicPeakingData()
        {
            // Each device that ApplyData returns gets nDpOn from this.Data, the block that was
            // just sent, so its DynamicPeaking flag matches the written on/off value.
            foreach (DeviceInfo device in this.ApplyData(TreeViewVM.GetSelectedDeviceList(false), SettingName))
            {
                device.DynamicPeaking = this.Data.nDpOn;
            }
        }

        protected override ManagedDynamicPeakingData Read(DeviceInfo device)
        {
            return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetDynamicPeakingData(device.IPAddress);
        }

        protected override bool Write(DeviceInfo device, ManagedDynamicPeakingData value)
        {
            return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetDynamicPeakingData(device.IPAddress, value);
        }
    }
}
