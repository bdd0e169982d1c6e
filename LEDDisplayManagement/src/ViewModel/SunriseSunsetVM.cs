/*
 * Builds a day-by-month table of sunrise and sunset times for the current device's dimming
 * location, then packs it into a byte message for that device. The constructor creates 31 rows,
 * one per day of the month. CreateSunriseSunsetTimes fills each row's per-month cells for a year
 * starting today, and SetSunriseSunsetTimes reads those cells back. So the table must be filled
 * before it is sent. Both methods read the shared DeviceInfoHelper.CurrentSBox rather than a
 * stored copy.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using LEDDisplayManagement.Helpers;
    using LEDWorkflowCLIWrapper;

    /// <summary>
    /// Class representing a SunriseSunsetVM.
    /// </summary>
    public class SunriseSunsetVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Property changed event for notifying the view model.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify the property changed event.
        /// </summary>
        /// <param name="propName">Name of the propery.</param>
        private void NotifyPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Gets the currently selected device.
        /// </summary>
        public DeviceInfo SBox
        {
            get
            {
                return DeviceInfoHelper.CurrentSBox;
            }
        }

        /// <summary>
        /// Observable collection to store Sunrise Sunset Timings
        /// </summary>
        private ObservableCollection<SunriseSunsetRowData> sunriseSunsettimes = new ObservableCollection<SunriseSunsetRowData>();

        /// <summary>
        /// Gets or sets observable collection of Sunrise Sunset Timings.
        /// </summary>
        public ObservableCollection<SunriseSunsetRowData> SunriseSunsettimes
        {
            get
            {
                return this.sunriseSunsettimes;
            }

            set
            {
                this.sunriseSunsettimes = value;
                this.NotifyPropertyChanged("SunriseSunsettimes");
            }
        }

        /// <summary>
        /// Sunrise Sunset View model constructor
        /// </summary>
        public SunriseSunsetVM()
        {
            // One row per possible day of the month, so any date's Day - 1 is always a valid row
            // index later.
            for (int day = 1; day <= 31; day++)
            {
                SunriseSunsetRowData rowObject = new SunriseSunsetRowData(day);
                this.SunriseSunsettimes.Add(rowObject);
            }
        }

        /// <summary>
        /// This method creates the sunrise sunset time based on the location latitude and longitude.
        /// </summary>
        public void CreateSunriseSunsetTimes()
        {
            DateTime startDateTime = DateTime.Now;
            DateTime endDateTime = startDateTime.AddYears(1);

            SunriseSunsetCalculator sunriseSunset = new SunriseSunsetCalculator();
            int currentMonth = startDateTime.Month;
            // Gives 365 or 366 depending on whether a leap day falls in the coming year.
            int days = Convert.ToInt32((endDateTime - startDateTime).TotalDays);
            for (int day = 0; day < days; day++)
            {
                double latitude = Convert.ToDouble(DeviceInfoHelper.CurrentSBox.DimmingLocationLatitude);
                double longitude = Convert.ToDouble(DeviceInfoHelper.CurrentSBox.DimmingLocationLongitude);

                // Element 0 is written as the rise time and element 1 as the set time below.
                List<DateTime> dayTimes = sunriseSunset.GetSunriseSunsetTimes(startDateTime, latitude, longitude);
                // Column offset from the starting month, wrapping past December; starting in
                // October (10), a February date gives 2 + 12 - 10 = 4.
                int index = (startDateTime.Month >= currentMonth) ? startDateTime.Month - currentMonth : startDateTime.Month + 12 - currentMonth ;
                this.SunriseSunsettimes[startDateTime.Day - 1].Day = startDateTime.Day;

                this.SunriseSunsettimes[startDateTime.Day - 1].Month[index] = startDateTime.ToString("MMM");
                this.SunriseSunsettimes[startDateTime.Day - 1].RiseTime[index] = dayTimes[0].ToString("HH:mm", CultureInfo.InvariantCulture);
                this.SunriseSunsettimes[startDateTime.Day - 1].SetTime[index] = dayTimes[1].ToString("HH:mm", CultureInfo.InvariantCulture);
                startDateTime = startDateTime.AddDays(1);
            }

            // Raised once after all cells are written, so the view re-reads the whole table.
            this.NotifyPropertyChanged("SunriseSunsettimes");
        }

        /// <summary>
        /// This method sends the sunrise sunset times to the current device.
        /// </summary>
        public void SetSunriseSunsetTimes()
        {
            List<byte> timings = new List<byte>();
            // Leading byte sent as the first element of the message.
            timings.Add(51);
            int sizeIndex = 0;
            // Month is zero-based here; it wraps through the modulo below, so starting in November
            // gives 10, 11, then 0.
            int month = DateTime.Now.Month - 1;
            for (int monthCount = 0; monthCount < 12; monthCount++)
            {
                month = month % 12;
                timings.Add(Convert.ToByte(month));
                // Placeholder day count for this month; its position is kept in sizeIndex so it
                // can be replaced once the real length is known.
                timings.Add(31);
                sizeIndex = timings.Count - 1;
                for (int dayIndex = 0; dayIndex < 31; dayIndex++)
                {
                    // The first "---" cell ends the month, and its zero-based index becomes the
                    // day count; for example, a "---" on row 29 (dayIndex 28) gives 28 days.
                    if (this.SunriseSunsettimes[dayIndex].RiseTime[monthCount] == "---")
                    {
                        timings[sizeIndex] = (byte)dayIndex;
                        break;
                    }

                    string[] sunrise = this.SunriseSunsettimes[dayIndex].RiseTime[monthCount].Split(':');
                    string[] sunset = this.SunriseSunsettimes[dayIndex].SetTime[monthCount].Split(':');
                    // Each day adds four bytes: sunrise hour, sunrise minute, sunset hour, sunset
                    // minute. Any cell that is neither "---" nor "HH:mm" makes byte.Parse throw,
                    // and nothing here catches it.
                    timings.Add(byte.Parse(sunrise[0]));
                    timings.Add(byte.Parse(sunrise[1]));
                    timings.Add(byte.Parse(sunset[0]));
                    timings.Add(byte.Parse(sunset[1]));
                }

                month++;
            }

            DeviceInfo device = DeviceInfoHelper.CurrentSBox;
            // The send reports only success or failure, and a failure is logged rather than
            // thrown.
            if (!global::LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetSunriseSunsetTimes(DeviceInfoHelper.CurrentSBox.IPAddress, timings.ToArray(), timings.Count()))
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, "Failed to set Sunrise/Sunset Times.", true, true);
            }
        }
    }
}
