/*
 * Modal dialog for adding a manual schedule entry with start hour, start minute, time zone and
 * brightness. Ok_Click asks the shared ManualSettingsVM whether the hour, minute and time zone
 * clash with an existing schedule, and closes the dialog only when they do not. ShowScheduleDialog
 * then copies the controls into a new row, or returns null when the dialog was not accepted.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System;
using System.Windows;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for AddSchedule.xaml
    /// </summary>
    public partial class AddSchedule : BasePopupWindow
    {
        #region "Construtor"

        /// <summary>
        /// Interaction logic for AddSchedule.xaml
        /// </summary>
        public AddSchedule()
        {
            InitializeComponent();
        }
        #endregion

        #region "Event"

        /// <summary>
        /// Event for Adding new schedule.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Int32.Parse throws on a non-numeric spinner value. Brightness plays no part in the
            // overlap check.
            if (!ApplicationVM.Instance.ManualSettingsVM.IsOverlappingSchedule(Int32.Parse(spnStartHour.SpinnerValue), Int32.Parse(spnStartMinute.SpinnerValue), comboTimezone.Text))
            {
                DialogResult = true;
                Close();
            }
            else
            {
                LEDMessageBox.Show(LanguageHelper.GetString(1960));
            }
        }
        #endregion

        #region "Methods"

        /// <summary>
        /// Method to Display the schedule dialog
        /// </summary>
        /// <returns></returns>
        public ManualScheduleRowData ShowScheduleDialog()
        {
            ManualScheduleRowData cmsRow = null;
            if (this.ShowDialog() == true)
            {
                cmsRow = new ManualScheduleRowData();
                cmsRow.Hour = Int32.Parse(spnStartHour.SpinnerValue);
                cmsRow.Minute = Int32.Parse(spnStartMinute.SpinnerValue);
                cmsRow.TimeZone = comboTimezone.Text;
                // Brightness is read only here, after the overlap check has already passed.
                cmsRow.Brightness = Int32.Parse(spnBrightness.SpinnerValue);
            }
            return cmsRow;
        }
        #endregion
    }
}
