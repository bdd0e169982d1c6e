/*
 * Holiday list of the current S-Box (at most 20 entries, each a start and end month/day). The
 * dialog fills the list from the device, adds and deletes rows, and SubmitHolidays writes the
 * whole list back. A 29 February entry is ticked for deletion when the device clock's year is
 * not a leap year.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using LEDDisplayManagement.Helpers;

    /// <summary>
    /// Rows keep month and day as text. DeleteHoliday and UpdateChkBoxForLeapDay compare that text
    /// as it stands, and SubmitHolidays parses it back into numbers.
    /// </summary>
    public class HolidayManagementVM : ViewModelBase
    {
        private bool deleteAll;
        private bool isOKEnabled;

        public ObservableCollection<HolidayManagementRowData> HolidayCollection { get; } = new ObservableCollection<HolidayManagementRowData>();

        public bool DeleteAll
        {
            get { return this.deleteAll; }
            set { this.SetProperty(ref this.deleteAll, value); }
        }

        public bool IsOKEnabled
        {
            get { return this.isOKEnabled; }
            set { this.SetProperty(ref this.isOKEnabled, value); }
        }

        public void ClearHolidays()
        {
            this.HolidayCollection.Clear();
            this.DeleteAll = false;
        }

        public void AddExistingHoliday(int startMonth, int startDate, int endMonth, int endDate)
        {
            // Device values become the same plain digits the leap-day check expects; month 2 and
            // day 29 become "2" and "29".
            this.AddNewHoliday(Text(startMonth), Text(startDate), Text(endMonth), Text(endDate));
        }

        public void AddNewHoliday(string startMonth, string startDate, string endMonth, string endDate)
        {
            this.HolidayCollection.Add(new HolidayManagementRowData
            {
                StartMonth = startMonth,
                StartDate = startDate,
                EndMonth = endMonth,
                EndDate = endDate
            });
        }

        /// <summary>
        /// Removes the first row with these dates; false when there is none.
        /// </summary>
        public bool DeleteHoliday(string startMonth, string startDate, string endMonth, string endDate)
        {
            // Matching is by exact text, so "02" does not match "2". When rows are duplicated,
            // only the first is removed.
            HolidayManagementRowData row = this.HolidayCollection.FirstOrDefault(x => x.StartMonth == startMonth && x.StartDate == startDate && x.EndMonth == endMonth && x.EndDate == endDate);
            return row != null && this.HolidayCollection.Remove(row);
        }

        public void UpdateChkBoxForLeapDay()
        {
            // Uses the year of the device clock held by ClockSetVM when it is above zero,
            // otherwise the PC's year.
            int year = ApplicationVM.Instance.ClockSetVM.TimeYear > 0 ? ApplicationVM.Instance.ClockSetVM.TimeYear : DateTime.Now.Year;
            if (DateTime.IsLeapYear(year))
            {
                return;
            }

            foreach (HolidayManagementRowData row in this.HolidayCollection)
            {
                if ((row.StartMonth == "2" && row.StartDate == "29") || (row.EndMonth == "2" && row.EndDate == "29"))
                {
                    // The row is only ticked; it stays in the list until it is deleted.
                    row.IsSelected = true;
                }
            }
        }

        public void SubmitHolidays()
        {
            DeviceInfo deviceInfoSBox = DeviceInfoHelper.CurrentSBox;
            if (deviceInfoSBox == null)
            {
                // With no S-Box nothing is sent and DeleteAll is left as it was.
                return;
            }

            Collection<ManagedHolidayData> holidays = new Collection<ManagedHolidayData>();
            foreach (HolidayManagementRowData row in this.HolidayCollection)
            {
                // int.Parse throws on text that is not a whole number, so one bad row stops the
                // submit before SetHolidays runs. HolidayEntry rebuilds the row in the form
                // M/D-M/D.
                holidays.Add(new ManagedHolidayData
                {
                    StartMonth = int.Parse(row.StartMonth, CultureInfo.InvariantCulture),
                    StartDate = int.Parse(row.StartDate, CultureInfo.InvariantCulture),
                    EndMonth = int.Parse(row.EndMonth, CultureInfo.InvariantCulture),
                    EndDate = int.Parse(row.EndDate, CultureInfo.InvariantCulture),
                    HolidayEntry = row.StartMonth + "/" + row.StartDate + "-" + row.EndMonth + "/" + row.EndDate
                });
            }

            // An empty collection is still sent when the list has no rows.
            if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetHolidays(deviceInfoSBox.IPAddress, holidays))
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to set Holidays.", true, true);
            }

            // Cleared even when the write failed.
            this.DeleteAll = false;
        }

        private static string Text(int value)
        {
            // Invariant culture gives plain digits, matching the text the comparisons above look
            // for.
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
