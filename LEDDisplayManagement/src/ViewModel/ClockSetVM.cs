/*
 * Clock of an S-Box. ReadClock loads the device clock into the date fields (the hour as 1-12
 * with AM/PM); ApplyClock writes the edited date and time to the selected S-Boxes. The clock
 * sync paths write the PC's current time instead: ApplyCurrentClock to every S-Box,
 * ApplyGroupSyncClock to one S-Box joining a group. The device keeps 24-hour values.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using LEDDisplayManagement.Helpers;

    /// <summary>
    /// The date and time fields hold what the dialog edits. Only ReadClock fills them from a
    /// device, and ApplyClock is the only path that sends them back. Before sending, ApplyClock
    /// turns the 12-hour TimeHour and TimeAMPM pair into a 24-hour value.
    /// </summary>
    public class ClockSetVM : ViewModelBase
    {
        private string clockSetDate = string.Empty;
        private int timeYear;
        private int timeMonth;
        private int timeDate;
        /// <summary>
        /// The hour starts at 12 rather than 0 because TimeHour is kept in the 1-12 range, and
        /// IsValidDateTime rejects 0.
        /// </summary>
        private int timeHour = 12;
        private int timeMinute;
        private string timeAMPM = UIHelpers.DefaultAMPMName;

        public string ClockSetDate
        {
            get { return this.clockSetDate; }
            set { this.SetProperty(ref this.clockSetDate, value); }
        }

        public int TimeYear
        {
            get { return this.timeYear; }
            set { this.SetProperty(ref this.timeYear, value); }
        }

        public int TimeMonth
        {
            get { return this.timeMonth; }
            set { this.SetProperty(ref this.timeMonth, value); }
        }

        public int TimeDate
        {
            get { return this.timeDate; }
            set { this.SetProperty(ref this.timeDate, value); }
        }

        /// <summary>Hour on the 12-hour clock, 1-12.</summary>
        public int TimeHour
        {
            get { return this.timeHour; }
            set { this.SetProperty(ref this.timeHour, value); }
        }

        public int TimeMinute
        {
            get { return this.timeMinute; }
            set { this.SetProperty(ref this.timeMinute, value); }
        }

        /// <summary>One of UIHelpers.AMPMOptions.</summary>
        public string TimeAMPM
        {
            get { return this.timeAMPM; }
            set { this.SetProperty(ref this.timeAMPM, value); }
        }

        /// <summary>
        /// Loads the clock of the S-Box; false when the device did not report a clock.
        /// </summary>
        public bool ReadClock(DeviceInfo deviceInfoSBox)
        {
            if (deviceInfoSBox == null)
            {
                return false;
            }

            ManagedClockSet clock = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetClockSet(deviceInfoSBox.IPAddress);
            // Any of these readings counts as no clock: a null result, a year of 255, a month
            // outside 1-12 or a day outside 1-31. In that case the method returns false before any
            // field is touched, so the dialog keeps its previous values.
            if (clock == null || clock.Year == 255 || clock.Month < 1 || clock.Month > 12 || clock.Day < 1 || clock.Day > 31)
            {
                return false;
            }

            // Two-digit years are read as 2000 onwards: a year of 24 becomes 2024. A year of 100
            // or more is kept as it is.
            this.TimeYear = clock.Year < 100 ? 2000 + clock.Year : clock.Year;
            this.TimeMonth = clock.Month;
            this.TimeDate = clock.Day;
            this.TimeHour = CommonHelper.ConvertHour24To12(clock.Hour);
            this.TimeMinute = clock.Minute;
            // Device hours 0-11 map to AMPMOptions[0] and hours 12-23 map to AMPMOptions[1]. For
            // example, 15 selects AMPMOptions[1].
            this.TimeAMPM = clock.Hour < 12 ? UIHelpers.AMPMOptions[0] : UIHelpers.AMPMOptions[1];
            // The same fields are also kept as a zero-padded text date. Year 2024, month 3, day 7
            // gives "2024-03-07".
            this.ClockSetDate = string.Format(CultureInfo.InvariantCulture, "{0:D4}-{1:D2}-{2:D2}", this.TimeYear, this.TimeMonth, this.TimeDate);
            return true;
        }

        public bool IsValidDateTime()
        {
            // The day is checked against the real length of the month, so 29 passes for February
            // 2024 but not for February 2023. The year and month checks come first and
            // short-circuit, so DaysInMonth, which throws on arguments outside range, is only
            // reached with a valid month.
            return this.TimeYear >= 1 && this.TimeYear <= 9999
                && this.TimeMonth >= 1 && this.TimeMonth <= 12
                && this.TimeDate >= 1 && this.TimeDate <= DateTime.DaysInMonth(Math.Max(this.TimeYear, 1), Math.Min(Math.Max(this.TimeMonth, 1), 12))
                && this.TimeHour >= 1 && this.TimeHour <= 12
                && this.TimeMinute >= 0 && this.TimeMinute <= 59;
        }

        public void ApplyClock()
        {
            // The flag is true for every TimeAMPM value other than AMPMOptions[1]. An unexpected
            // text is therefore handled like the first option.
            int hour = CommonHelper.ConvertHour12To24(this.TimeHour, this.TimeAMPM != UIHelpers.AMPMOptions[1]);
            ManagedClockSet clock = new ManagedClockSet(this.TimeYear, this.TimeMonth, this.TimeDate, hour, this.TimeMinute, false);
            // Unlike the clock sync paths, this runs on the calling thread and sends the edited
            // clock to each device in turn.
            SetClock(TreeViewVM.GetSelectedDeviceList(false), clock);
        }

        public void ApplyCurrentClock()
        {
            // Only connected S-Boxes are listed. The list is built before Task.Run, so the worker
            // uses this fixed snapshot.
            List<DeviceInfo> devices = ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.Where(x => x.ConnectionStatus).ToList();
            Task.Run(() => SetClock(devices, NowClock()));
        }

        public void ApplyGroupSyncClock(DeviceInfo deviceInfoSBox)
        {
            // No connection check is made here; a failure only shows up in the log.
            Task.Run(() => SetClock(new List<DeviceInfo> { deviceInfoSBox }, NowClock()));
        }

        private static ManagedClockSet NowClock()
        {
            DateTime now = DateTime.Now;
            // Seconds are dropped, and the PC's local time is sent, not UTC.
            return new ManagedClockSet(now.Year, now.Month, now.Day, now.Hour, now.Minute, false);
        }

        private static void SetClock(IEnumerable<DeviceInfo> devices, ManagedClockSet clock)
        {
            foreach (DeviceInfo device in devices)
            {
                // A failure on one device is logged and the loop goes on to the next. No overall
                // result is returned to the caller.
                if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetClockSet(device.IPAddress, clock))
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, "Failed to set Clock.", true, true);
                }
            }
        }
    }
}
