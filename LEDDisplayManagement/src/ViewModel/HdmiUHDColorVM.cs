/*
 * HDMI UHD colour dialog: one on/off value per input (HDMI1-4, DP). The block is read from the
 * current S-Box; on apply each input carries its source code and the block goes to every
 * selected S-Box.
 */
namespace LEDDisplayManagement.ViewModel
{
    using LEDDisplayManagement.Helpers;

    public class HdmiUHDColorVM : DeviceSettingsVM<ManagedHDMIUHDColorData>
    {
        public void ReadHDMI_UHDColor()
        {
            this.LoadData(DeviceInfoHelper.CurrentSBox);
        }

        public void ApplyHDMI_UHDColor()
        {
            this.Data.HDMI1 = HDMIUHDColorConst.HDMI1;
            this.Data.HDMI2 = HDMIUHDColorConst.HDMI2;
            this.Data.HDMI3 = HDMIUHDColorConst.HDMI3;
            this.Data.HDMI4 = HDMIUHDColorConst.HDMI4;
            this.Data.DP = HDMIUHDColorConst.DP;
            this.ApplyData(TreeViewVM.GetSelectedDeviceList(false), "HDMI UHD Color");
        }

        protected override ManagedHDMIUHDColorData Read(DeviceInfo device)
        {
            return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetHDMIUHDColorData(device.IPAddress);
        }

        protected override bool Write(DeviceInfo device, ManagedHDMIUHDColorData value)
        {
            return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetHDMIUHDColorData(device.IPAddress, value);
        }
    }
}
