/*
 * Inverse tone mapping dialog: the block is read from the current S-Box and written to every
 * selected S-Box, whose InverseToneMapping flag then follows the block's on/off value.
 */
namespace LEDDisplayManagement.ViewModel
{
    using LEDDisplayManagement.Helpers;

    public class InverseToneMappingVM : DeviceSettingsVM<ManagedInverseToneMappingData>
    {
        /// <summary>
        /// Passed to ExportData and ApplyData as the setting's display name.
        /// </summary>
        private const string SettingName = "Inverse Tone Mapping";

        public void LoadInverseToneMappingData()
        {
            this.LoadData(DeviceInfoHelper.CurrentSBox);
        }

        public void ImportInverseToneMappingData()
        {
            this.ImportData();
        }

        public void ExportInverseToneMappingData()
        {
            this.ExportData(SettingName);
        }

        public void ApplyInverseToneMappingData()
        {
            // Only the devices returned by ApplyData get their flag updated.
            foreach (DeviceInfo device in this.ApplyData(TreeViewVM.GetSelectedDeviceList(false), SettingName))
            {
                // The same Data block went to every device, so each one gets the same flag: nItmON
                // 1 gives true and 0 gives false.
                device.InverseToneMapping = this.Data.nItmON != 0;
            }
        }

        /// <summary>
        /// Read and Write go through the wrapper singleton using only the device's IP address.
        /// </summary>
        protected override ManagedInverseToneMappingData Read(DeviceInfo device)
        {
            return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetInverseToneMappingData(device.IPAddress);
        }

        protected override bool Write(DeviceInfo device, ManagedInverseToneMappingData value)
        {
            return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetInverseToneMappingData(device.IPAddress, value);
        }
    }
}
