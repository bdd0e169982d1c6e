/*
 * FPGA driver settings of a cabinet. The registers are read from the cabinet selected in the
 * viewport; OK writes them back to that cabinet only, "apply to all" to every connected cabinet
 * of its cabinet group. The ten custom registers are an address (typed in hex) and a value: a
 * typed address takes the value the cabinet reports for it, and an all-zero address zeroes the
 * value.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using LEDDisplayManagement.Helpers;

    public class FPGASettingsVM : DeviceSettingsVM<ManagedFPGASettingsData>
    {
        private const string SettingName = "FPGA Settings";

        public void LoadFPGASettingsData()
        {
            this.LoadData(DeviceInfoHelper.CurrentCabinet);
        }

        public void ImportFPGASettingsData()
        {
            this.ImportData();
        }

        public void ExportFPGASettingsData()
        {
            this.ExportData(SettingName);
        }

        /// <param name="currentCabinetOnly">True for the selected cabinet, false for all cabinets of its group.</param>
        public void ApplyFPGASettingsData(bool currentCabinetOnly)
        {
            List<DeviceInfo> cabinets = new List<DeviceInfo>();
            if (currentCabinetOnly)
            {
                cabinets.Add(DeviceInfoHelper.CurrentCabinet);
            }
            else if (DeviceInfoHelper.CurrentCabinetGroup != null)
            {
                cabinets.AddRange(DeviceInfoHelper.CurrentCabinetGroup.SubDevices.Where(x => x.ConnectionStatus));
            }

            this.ApplyData(cabinets.Where(x => x != null), SettingName);
        }

        /// <param name="index">Custom register number, 1 to 10.</param>
        public void SetCustomValue(int index, int value)
        {
            this["nReg_Custom_Value_" + index] = value;
        }

        /// <param name="hexAddress">Register address as typed, in hex.</param>
        /// <param name="index">Custom register number, 1 to 10.</param>
        public void LoadFPGASettingsCustomData(string hexAddress, int index)
        {
            int address;
            if (!int.TryParse(hexAddress, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out address))
            {
                return;
            }

            this["nReg_Custom_Address_" + index] = address;
            DeviceInfo cabinet = DeviceInfoHelper.CurrentCabinet;
            if (cabinet == null)
            {
                return;
            }

            ManagedFPGASettingsData deviceData = this.Read(cabinet);
            for (int slot = 1; slot <= 10; slot++)
            {
                if (deviceData != null && Convert.ToInt32(typeof(ManagedFPGASettingsData).GetField("nReg_Custom_Address_" + slot).GetValue(deviceData), CultureInfo.InvariantCulture) == address)
                {
                    this["nReg_Custom_Value_" + index] = typeof(ManagedFPGASettingsData).GetField("nReg_Custom_Value_" + slot).GetValue(deviceData);
                    break;
                }
            }
        }

        protected override ManagedFPGASettingsData Read(DeviceInfo device)
        {
            return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetFPGASettingsData(DeviceInfoHelper.CurrentSBox.IPAddress, device.IPAddress, device.ZoneId, device.SetId);
        }

        protected override bool Write(DeviceInfo device, ManagedFPGASettingsData value)
        {
            return LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetFPGASettingsData(DeviceInfoHelper.CurrentSBox.IPAddress, device.IPAddress, device.ZoneId, device.SetId, value);
        }
    }
}
