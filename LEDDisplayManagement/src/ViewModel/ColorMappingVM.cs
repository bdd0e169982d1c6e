/*
 * Colour mapping dialog: the block is read from the current S-Box and written to every selected
 * S-Box, whose ColorMapping flag then follows the block's on/off value.
 */
namespace LEDDisplayManagement.ViewModel
{
    using LEDDisplayManagement.Helpers;

    /// <summary>
    /// Only the device access is supplied here: Read and Write call the wrapper for one S-Box
    /// address. Loading, importing, exporting and applying go through the base class methods, and
    /// SettingName is passed to them as the label of the setting.
    /// </summary>
    public class ColorMappingVM : DeviceSettingsVM<ManagedColorMappingData>
    {
        private const string SettingName = "Color Mapping";

        public void LoadColorMappingData()
        {
            this.LoadData(DeviceInfoHelper.CurrentSBox);
        }

        public void ImportColorMappingData()
        {
            this.ImportData();
        }

        public void ExportColorMappingData()
        {
            this.ExportData(SettingName);
        }

        public void ApplyColorMappingData()
        {
            // Every device that ApplyData hands back gets its flag from the block that was
            // applied. Any non-zero nColorMappingOn counts as on, so 0 clears the flag and 1 or 2
            // set it.
            foreach (DeviceInfo device in this.ApplyData(TreeViewVM.GetSelectedDeviceList(false), SettingName))
            {
                device.ColorMapping = this.Data.nColorMappingOn != 0;
            }
        }

        protected override ManagedColorMappingData Read(DeviceInfo device)
        {
            return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetColorMappingData(device.IPAddress);
        }

        protected override bool Write(DeviceInfo device, ManagedColorMappingData value)
        {
            return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetColorMappingData(device.IPAddress, value);
        }
    }
}
