/*
 * Modal dialog where the user picks a holiday with start and end month and day spinners. The year
 * is never entered: every check and the February leap-year limit take it from the clock settings
 * view model, so a holiday cannot cross a year end. The month handlers cap the matching day
 * spinner. Ok_Click runs the range, length and overlap checks in that order. ShowHolidayDialog
 * turns an accepted dialog into a row holding only month and day strings.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System;
using System.Globalization;
using System.Windows;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for AddHoliday.xaml
    /// </summary>
    public partial class AddHoliday : BasePopupWindow
    {
        #region "Construtor"
        /// <summary>
        /// Interaction logic for AddHoliday.xaml
        /// </summary>
        public AddHoliday()
        {
            InitializeComponent();
        }
        #endregion

        #region"Events"
        /// <summary>
        /// The success flag stops later checks once one fails, so the user sees only the first
        /// failing message. The range check must run before the length check, because a reversed
        /// range gives a negative difference that would pass the 14-day test.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            bool success = true;

            // Both ends use this same year, so December 20 to January 3 is read as a reversed
            // range and rejected.
            var year = ApplicationVM.Instance.ClockSetVM.TimeYear.ToString(CultureInfo.InvariantCulture);
            if (success && !IsDateRangeValid(year, spnStartMonth.SpinnerValue, spnStartDate.SpinnerValue, year, spnEndMonth.SpinnerValue, spnEndDate.SpinnerValue))
            {
                success = false;
                LEDMessageBox.Show(LanguageHelper.GetString(1485));
            }
            if (success && !IsDatePeriodValid(year, spnStartMonth.SpinnerValue, spnStartDate.SpinnerValue, year, spnEndMonth.SpinnerValue,spnEndDate.SpinnerValue))
            {
                success = false;
                LEDMessageBox.Show(LanguageHelper.GetString(1486));
            }
            if (success && IsDateOverlapping(year, spnStartMonth.SpinnerValue, spnStartDate.SpinnerValue, year, spnEndMonth.SpinnerValue, spnEndDate.SpinnerValue))
            {
                success = false;
                LEDMessageBox.Show(LanguageHelper.GetString(1484));
            }

            if (success)
            {
                DialogResult = true;
                Close();
            }
        }
        #endregion

        #region"Method"

        /// <summary>
        /// Validates if date is valid format
        /// </summary>
        /// <param name="year"></param>
        /// <param name="month"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        private static bool IsDateValid(string year, string month, string date)
        {
            // Parses with the current culture, unlike the other checks, which pass the invariant
            // culture. It returns false rather than throwing on an impossible date such as
            // 2023-2-29.
            bool isValid = true;
            DateTime result;

            if (!DateTime.TryParse(year + "-" + month + "-" + date, out result))
            {
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Validates that start date is before end date
        /// </summary>
        /// <param name="startMonth"></param>
        /// <param name="startDate"></param>
        /// <param name="endMonth"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        private static bool IsDateRangeValid(string startYear, string startMonth, string startDate, string endYear, string endMonth, string endDate)
        {
            // Equal start and end dates pass, so a one-day holiday is allowed. DateTime.Parse
            // throws on an impossible day such as 4-31; the month handlers below cap the day
            // spinners to keep such dates out. Example: 2024-3-5 to 2024-3-1 makes dtStart later
            // than dtEnd and returns false.
            bool dateRange = true;

            var start = startYear + '-' + startMonth + '-' + startDate;
            var end = endYear + '-' + endMonth + '-' + endDate;

            DateTime dtStart = DateTime.Parse(start, CultureInfo.InvariantCulture);
            DateTime dtEnd = DateTime.Parse(end, CultureInfo.InvariantCulture);
            if (dtStart > dtEnd) // Start date is greater than the end date
            {
                dateRange = false;
            }

            return dateRange;
        }

        /// <summary>
        /// Validates that the holiday is not longer than 14 days
        /// </summary>
        /// <param name="startYear"></param>
        /// <param name="startMonth"></param>
        /// <param name="startDate"></param>
        /// <param name="endYear"></param>
        /// <param name="endMonth"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        private static bool IsDatePeriodValid(string startYear, string startMonth, string startDate,string endYear, string endMonth, string endDate)
        {
            // Exactly 14 days of difference is allowed. 2024-7-1 to 2024-7-15 differs by 14 days
            // and passes, while 2024-7-1 to 2024-7-16 differs by 15 and fails. Both ends parse to
            // midnight, so the difference is a whole number of days.
            bool dateRange = true;

            var start = startYear + '-' + startMonth + '-' + startDate;
            var end = endYear + '-' + endMonth + '-' + endDate;

            DateTime dtStart = DateTime.Parse(start, CultureInfo.InvariantCulture);
            DateTime dtEnd = DateTime.Parse(end, CultureInfo.InvariantCulture);

            if (dtEnd - dtStart > TimeSpan.FromDays(14))  // If the holiday is longer than 14 days
            {
                dateRange = false;
            }

            return dateRange;
        }

        /// <summary>
        /// make sure Holiday is not overlapping with an existing Holiday time
        /// </summary>
        /// <param name="startYear"></param>
        /// <param name="startMonth"></param>
        /// <param name="startDate"></param>
        /// <param name="endYear"></param>
        /// <param name="endMonth"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static bool IsDateOverlapping(string startYear, string startMonth, string startDate, string endYear, string endMonth, string endDate)
        {
            // Compares the new range against every row in the shared HolidayManagementVM
            // collection. Existing rows hold only month and day, so they take the new holiday's
            // years: startYear for their start and endYear for their end. Any exception, such as
            // an unparsable new date, is logged and reported as overlapping, so Ok_Click will not
            // close the dialog.
            bool overlapping = false;

            try
            {
                var start = startYear + "-" + startMonth + "-" + startDate;
                var end = endYear + "-" + endMonth + "-" + endDate;

                DateTime dtStart = DateTime.Parse(start, CultureInfo.InvariantCulture);
                DateTime dtEnd = DateTime.Parse(end, CultureInfo.InvariantCulture);

                foreach (var items in ApplicationVM.Instance.HolidayManagementVM.HolidayCollection)
                {
                    var existingStart = startYear + "-" + items.StartMonth + "-" + items.StartDate;
                    var existingEnd = endYear + "-" + items.EndMonth + "-" + items.EndDate;

                    DateTime dtExistingStart;
                    // If an existing row fails to parse, TryParse leaves DateTime.MinValue in the
                    // out variable.
                    DateTime.TryParse(existingStart, out dtExistingStart);
                    DateTime dtExistingEnd;
                    DateTime.TryParse(existingEnd, out dtExistingEnd);

                    // Bounds are inclusive, so the test covers the new start inside an existing
                    // range, the new end inside it, or the new range enclosing it. Example:
                    // existing 5-1 to 5-3 and new 5-3 to 5-7 overlap because the start equals the
                    // existing end. The loop does not stop at a match; the flag only goes from
                    // false to true.
                    if ((dtStart >= dtExistingStart && dtStart <= dtExistingEnd) || (dtEnd >= dtExistingStart && dtEnd <= dtExistingEnd)
                        || (dtStart <= dtExistingStart && dtEnd >= dtExistingEnd))
                    {
                        overlapping = true;
                    }
                }
            }
            catch (Exception ex)
            {
                overlapping = true;
                Logger.Log(ex);
            }
            return overlapping;
        }

        /// <summary>
        ///  show holiday dialog
        /// </summary>
        /// <returns></returns>
        public HolidayManagementRowData ShowHolidayDialog()
        {
            // Shows the window modally, and returns null when it closes without OK. The row keeps
            // the raw spinner strings and no year.
            HolidayManagementRowData holidayRow = null;
            if (this.ShowDialog() == true)
            {
                holidayRow = new HolidayManagementRowData();
                holidayRow.StartMonth = spnStartMonth.SpinnerValue;
                holidayRow.StartDate = spnStartDate.SpinnerValue;
                holidayRow.EndMonth = spnEndMonth.SpinnerValue;
                holidayRow.EndDate = spnEndDate.SpinnerValue;
            }
            return holidayRow;
        }
        #endregion

        #region "Event Handler"
        /// <summary>
        /// Keeps the start day spinner within the length of the selected start month. February gets
        /// 29 or 28 from the clock year's leap status. 30-day months clamp the current value as
        /// well as the maximum. 31-day months only raise the maximum, since no day can exceed it.
        /// Any other month string leaves the spinner unchanged.
        /// </summary>
        private void spinner_StartMonth_OnValueChanged(object sender, EventArgs e)
        {
            string month = spnStartMonth.SpinnerValue;

            switch (month)
            {
                case "2":
                    var monthToSet = 1;
                    var maxDate = DateTime.IsLeapYear(ApplicationVM.Instance.ClockSetVM.TimeYear) ? 29 : 28;
                    // The parsed day lands in monthToSet, and a non-numeric value skips the clamp.
                    // Example: a day of 31 becomes 29 in 2024 and 28 in 2023.
                    if (int.TryParse(spnStartDate.SpinnerValue, out monthToSet) && monthToSet > maxDate)
                    {
                        spnStartDate.SpinnerValue = maxDate.ToString();
                    }
                    spnStartDate.Maximum = maxDate;
                    break;
                case "10":
                case "12":
                case "1":
                case "3":
                case "5":
                case "7":
                case "8":
                    spnStartDate.Maximum = 31;
                    break;
                case "11":
                case "4":
                case "6":
                case "9":
                    var monthValue = 1;
                    if (int.TryParse(spnStartDate.SpinnerValue, out monthValue) && monthValue > 30)
                    {
                        spnStartDate.SpinnerValue = "30";
                    }
                    spnStartDate.Maximum = 30;
                    break;
            }
        }

        // This event handler is for setting the End Date spinner value depending on the month user selected
        private void spinner_EndMonth_OnValueChanged(object sender, EventArgs e)
        {
            // Mirrors the start-month handler for the end spinners, so both ends of the range obey
            // the same per-month day limits.
            string month = spnEndMonth.SpinnerValue;

            switch (month)
            {
                case "2":
                    var monthToSet = 1;
                    var maxDate = DateTime.IsLeapYear(ApplicationVM.Instance.ClockSetVM.TimeYear) ? 29 : 28;
                    if (int.TryParse(spnEndDate.SpinnerValue, out monthToSet) && monthToSet > maxDate)
                    {
                        spnEndDate.SpinnerValue = maxDate.ToString();
                    }
                    spnEndDate.Maximum = maxDate;
                    break;
                case "10":
                case "12":
                case "1":
                case "3":
                case "5":
                case "7":
                case "8":
                    spnEndDate.Maximum = 31;
                    break;
                case "11":
                case "4":
                case "6":
                case "9":
                    var monthValue = 1;
                    if (int.TryParse(spnEndDate.SpinnerValue, out monthValue) && monthValue > 30)
                    {
                        spnEndDate.SpinnerValue = "30";
                    }
                    spnEndDate.Maximum = 30;
                    break;
            }
        }

        #endregion
    }
}
