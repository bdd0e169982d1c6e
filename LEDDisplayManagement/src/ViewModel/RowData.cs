/*
 * Rows of the schedule, holiday, multi-link HDR, firmware update and sunrise/sunset tables.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System.Linq;

    /// <summary>
    /// Every setter goes through SetProperty, so bound table cells follow each change; Hour,
    /// Minute, TimeZone and Brightness are stored as given, with no range check here.
    /// </summary>
    public class ManualScheduleRowData : ViewModelBase
    {
        private int hour;
        private int minute;
        private string timeZone = string.Empty;
        private int brightness;

        public int Hour { get => hour; set => SetProperty(ref hour, value); }

        public int Minute { get => minute; set => SetProperty(ref minute, value); }

        public string TimeZone { get => timeZone; set => SetProperty(ref timeZone, value); }

        public int Brightness { get => brightness; set => SetProperty(ref brightness, value); }
    }

    public class HolidayManagementRowData : ViewModelBase
    {
        /// <summary>
        /// Month and day are kept as text, not numbers or dates, so nothing here checks that a
        /// start comes before its end or that a day exists in its month.
        /// </summary>
        private string startMonth;
        private string startDate;
        private string endMonth;
        private string endDate;
        private bool isSelected;

        public string StartMonth { get => startMonth; set => SetProperty(ref startMonth, value); }

        public string StartDate { get => startDate; set => SetProperty(ref startDate, value); }

        public string EndMonth { get => endMonth; set => SetProperty(ref endMonth, value); }

        public string EndDate { get => endDate; set => SetProperty(ref endDate, value); }

        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }
    }

    public class MultiLinkHDRRowData : ViewModelBase
    {
        private int id;
        private bool isSelected;

        public int ID { get => id; set => SetProperty(ref id, value); }

        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }
    }

    public class LSCFirmwareUpdateRowData : ViewModelBase
    {
        private bool isSelected;

        /// <summary>
        /// IPAddress, RedunIPAddress and IsSelectEnabled are plain auto-properties that raise no
        /// change notification, so they must be set before the row is bound; only IsSelected
        /// updates a bound view later.
        /// </summary>
        public string IPAddress { get; set; }

        public string RedunIPAddress { get; set; }

        public bool IsSelectEnabled { get; set; }

        public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }
    }

    /// <summary>
    /// Takes every column of the LSC row unchanged; the separate type only tells the two firmware
    /// tables apart.
    /// </summary>
    public class LSBFirmwareUpdateRowData : LSCFirmwareUpdateRowData
    {
    }

    // One day of the sunrise/sunset table: for each of the twelve months from the current one,
    // the month name and the rise and set times, "---" where the month has no such day.
    public class SunriseSunsetRowData
    {
        public SunriseSunsetRowData(int day)
        {
            Day = day;
        }

        public int Day { get; set; }

        /// <summary>
        /// The three arrays are get-only but their elements are writable: callers fill entries in
        /// place. Because this class raises no change notification, entries should be filled before
        /// the row is shown.
        /// </summary>
        public string[] Month { get; } = Enumerable.Repeat("---", 12).ToArray();

        public string[] RiseTime { get; } = Enumerable.Repeat("---", 12).ToArray();

        public string[] SetTime { get; } = Enumerable.Repeat("---", 12).ToArray();
    }
}
