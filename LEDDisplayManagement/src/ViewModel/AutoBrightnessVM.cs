/*
 * Brightness sensor settings: ten backlight levels, from the darkest to the brightest ambient
 * light, and the groups and S-Boxes that follow their sensor. Applying stores both in the
 * database and sets each ticked S-Box to the level of its current sensor reading; closing the
 * dialog without applying restores the levels and ticks it opened with. While the brightness
 * sensor mode is on, the support view-model's refresh thread calls ApplyAutoBrightness for the
 * ticked S-Boxes after each refresh.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using LEDDisplayManagement.Helpers;

    public class AutoBrightnessVM : SelectionListVM
    {
        /// <summary>
        /// Sensor reading (lux) covered by one level: level n spans n * LuxPerLevel up to the
        /// next level, and the last level takes everything above.
        /// </summary>
        private const int LuxPerLevel = 100;

        private readonly SynchronizationContext uiContext = SynchronizationContext.Current;
        private List<int> previousBrightnessValues = new List<int>();

        public ObservableCollection<int> BrightnessValues { get; } = new ObservableCollection<int>();

        public bool IsDialogOpen { get; set; }

        public bool IsApplyClicked { get; set; }

        public void KeepPrevStateOfBrightnessControl()
        {
            this.previousBrightnessValues = this.BrightnessValues.ToList();
        }

        /// <summary>
        /// Drops unapplied changes: levels as kept on opening, ticks as stored on the S-Boxes.
        /// </summary>
        public void RefreshAutoBrightnessVM()
        {
            this.BrightnessValues.Clear();
            this.previousBrightnessValues.ForEach(this.BrightnessValues.Add);
            this.Initialize();
        }

        public void ApplyAutoBrightnessAsync()
        {
            List<int> levels = this.BrightnessValues.ToList();
            List<SelectionItem> items = this.GroupCollection.Concat(this.SBoxCollection).ToList();
            Task.Run(() =>
            {
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                if (levels.Count >= 10)
                {
                    wrapper.UpdateAutoBrightnessDataDB(new ManagedAutoBrightnessData
                    {
                        m_L1 = levels[0], m_L2 = levels[1], m_L3 = levels[2], m_L4 = levels[3], m_L5 = levels[4],
                        m_L6 = levels[5], m_L7 = levels[6], m_L8 = levels[7], m_L9 = levels[8], m_L10 = levels[9]
                    });
                }

                this.StoreTicks(items, (device, selected) =>
                {
                    device.IsSelectedForAutoBrightness = selected;
                    wrapper.UpdateAutoBrightnessDB(device.IPAddress, selected);
                });

                if (ApplicationVM.Instance.SupportVM.AutoBrightness == AutoBrightnessPref.BrightnessSensor)
                {
                    items.Where(x => x.IsSelected).SelectMany(x => x.Devices).ToList().ForEach(this.ApplyAutoBrightness);
                }

                if (this.uiContext != null)
                {
                    this.uiContext.Post(_ => this.CloseDialog?.Invoke(), null);
                }
            });
        }

        protected override bool IsTicked(DeviceInfo device)
        {
            return device.IsSelectedForAutoBrightness;
        }

        /// <summary>
        /// Sets the S-Box's backlight to the level of its current light sensor reading; nothing
        /// happens without a reading.
        /// </summary>
        public void ApplyAutoBrightness(DeviceInfo deviceInfoSBox)
        {
            List<int> levels = this.BrightnessValues.ToList();
            if (levels.Count == 0 || deviceInfoSBox.LightSensorLuxValue < 0 || !deviceInfoSBox.ConnectionStatus)
            {
                return;
            }

            int value = levels[Math.Min(levels.Count - 1, deviceInfoSBox.LightSensorLuxValue / LuxPerLevel)];
            int[] args = { value };
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            List<DeviceInfo> cabinets = deviceInfoSBox.IsTizenSBox ? deviceInfoSBox.SubDevices.SelectMany(x => x.SubDevices).ToList() : deviceInfoSBox.SubDevices.ToList();
            DeviceInfo firstCabinet = cabinets.FirstOrDefault(x => x.ConnectionStatus);
            bool result = deviceInfoSBox.IsTizenSBox
                ? wrapper.SetPictureSetting(ManagedPictureSettingCommand.eSET_PICTURESETTING_BACKLIGHT, deviceInfoSBox.IPAddress, false, args)
                : firstCabinet != null && wrapper.SetCabinetSetting(ManagedCabinetSettingCommand.eSET_PREVIOUS_BACKLIGHT, deviceInfoSBox.IPAddress, firstCabinet.IPAddress, firstCabinet.ZoneId, firstCabinet.SetId, args);
            if (!result)
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to set Auto Brightness.", true, true);
                return;
            }

            foreach (DeviceInfo cabinet in cabinets)
            {
                cabinet.Backlight = value;
                wrapper.UpdateCabinetBacklightDB(cabinet.SetId, cabinet.ZoneId, cabinet.IPAddress, value);
            }
        }
    }
}
