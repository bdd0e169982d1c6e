using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Shows the sunrise and sunset times of the current S-Box's dimming location for a year
    /// from today: one row per day of the month, one column per month starting with this one.
    /// </summary>
    public partial class SunriseSunset : BasePopupWindow
    {
        public SunriseSunset()
        {
            InitializeComponent();
            SunriseSunsetVM sunriseSunsetVM = new SunriseSunsetVM();
            sunriseSunsetVM.CreateSunriseSunsetTimes();
            for (int month = 0; month < 12; month++)
            {
                MultiBinding riseSet = new MultiBinding { StringFormat = "{0} / {1}" };
                riseSet.Bindings.Add(new Binding("RiseTime[" + month + "]"));
                riseSet.Bindings.Add(new Binding("SetTime[" + month + "]"));
                dataGrid.Columns.Add(new DataGridTextColumn { Header = DateTime.Now.AddMonths(month).ToString("MMM", CultureInfo.CurrentCulture), Binding = riseSet });
            }
            DataContext = sunriseSunsetVM;
        }
    }
}
