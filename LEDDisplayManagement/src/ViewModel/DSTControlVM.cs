/*
 * Daylight saving time of the current S-Box. The dialog binds the clock fields by name, e.g.
 * {Binding [MonthStartDate]}; ReadDSTClock loads them from the device and ApplyDSTClock writes
 * them to the S-Box that was read. TunerModel tells whether the device has a tuner, which
 * decides the list of DST modes the dialog offers.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.Generic;

    public class DSTControlVM : DeviceSettingsVM<ManagedDSTClock>
    {
        private DeviceInfo deviceInfoSBox;

        public bool TunerModel
        {
            get { return this.Data.Tuner; }
        }

        public void ReadDSTClock(DeviceInfo deviceInfo)
        {
            this.deviceInfoSBox = deviceInfo;
            this.LoadData(deviceInfo);
            this.NotifyPropertyChanged(nameof(this.TunerModel));
        }

        public void ApplyDSTClock()
        {
            if (this.deviceInfoSBox != null)
            {
                this.ApplyData(new List<DeviceInfo> { this.deviceInfoSBox }, "DST");
            }
        }

        protected override ManagedDSTClock Read(DeviceInfo device)
        {
            return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetDSTClock(device.IPAddress);
        }

        protected override bool Write(DeviceInfo device, ManagedDSTClock value)
        {
            return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetDSTClock(device.IPAddress, value);
        }
    }
}
