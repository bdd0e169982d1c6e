/*
 * Manual brightness schedule of the current S-Box: rows of hour (1-12), minute, AM/PM and
 * brightness. LoadSchedules reads the device's schedule (24-hour hours); SubmitSchedules writes
 * the rows to every selected S-Box. Two rows may not share the same time.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using LEDDisplayManagement.Helpers;

    /// <summary>
    /// Holds the manual brightness rows shown in 12-hour form and converts them to and from the
    /// device's 24-hour hours. LoadSchedules replaces the rows with what the wrapper returns for
    /// the current S-Box. AddSchedule appends rows, and callers can check a new time with
    /// IsOverlappingSchedule before adding it. SubmitSchedules sorts the rows by time of day and
    /// sends one shared list to each selected device, logging any device that fails.
    /// </summary>
    public class ManualSettingsVM : ViewModelBase
    {
        public ObservableCollection<ManualScheduleRowData> ManualScheduleCollection { get; } = new ObservableCollection<ManualScheduleRowData>();

        public void LoadSchedules()
        {
            this.ManualScheduleCollection.Clear();
            if (DeviceInfoHelper.CurrentSBox == null)
            {
                return;
            }

            foreach (ManagedScheduleData schedule in LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetSchedules(DeviceInfoHelper.CurrentSBox.IPAddress))
            {
                // Hours below 12 take the first AM/PM option and all others the second, so a
                // stored hour of 13 gets the second option and the 12-hour value from
                // ConvertHour24To12.
                this.AddSchedule(CommonHelper.ConvertHour24To12(schedule.Hour), schedule.Min, schedule.Hour < 12 ? UIHelpers.AMPMOptions[0] : UIHelpers.AMPMOptions[1], schedule.Brightness);
            }
        }

        public void AddSchedule(int hour, int minute, string timeZone, int brightness)
        {
            this.ManualScheduleCollection.Add(new ManualScheduleRowData { Hour = hour, Minute = minute, TimeZone = timeZone, Brightness = brightness });
        }

        public void DeleteSchedules()
        {
            this.ManualScheduleCollection.Clear();
        }

        public bool IsOverlappingSchedule(int hour, int minute, string timeZone)
        {
            // Both times are compared in 24-hour form, so the same hour with a different AM/PM
            // choice is not a clash; the minute must also match exactly.
            int newHour = ToHour24(hour, timeZone);
            return this.ManualScheduleCollection.Any(x => ToHour24(x.Hour, x.TimeZone) == newHour && x.Minute == minute);
        }

        public void SubmitSchedules()
        {
            Collection<ManagedScheduleData> schedules = new Collection<ManagedScheduleData>();
            // Sorted by minutes since midnight: a row at 24-hour 13:30 gets key 810 and comes
            // before 14:05 at 845.
            foreach (ManualScheduleRowData row in this.ManualScheduleCollection.OrderBy(x => ToHour24(x.Hour, x.TimeZone) * 60 + x.Minute))
            {
                schedules.Add(new ManagedScheduleData { Hour = ToHour24(row.Hour, row.TimeZone), Min = row.Minute, Brightness = row.Brightness });
            }

            foreach (DeviceInfo device in TreeViewVM.GetSelectedDeviceList(false))
            {
                // A failed device is logged as a saved error and the loop goes on with the rest.
                if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetSchedules(device.IPAddress, schedules))
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, "Failed to set Manual Schedule.", true, true);
                }
            }
        }

        private static int ToHour24(int hour, string timeZone)
        {
            // Any value other than the second AM/PM option, null included, passes true and is
            // handled like the first option.
            return CommonHelper.ConvertHour12To24(hour, timeZone != UIHelpers.AMPMOptions[1]);
        }
    }
}
