/*
 * Reads the selected device's clock when the dialog loads, then lets the user pick a new date and
 * apply it. The dialog binds to the shared ClockSetVM from ApplicationVM, so the background read,
 * the date picker and the OK button all use the same view model. A BackgroundWorker does the read
 * under a wait cursor, and the completion handler restores the cursor.
 */
using LEDDisplayManagement.Controls;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for ClockSet.xaml
    /// </summary>
    public partial class ClockSet : BasePopupWindow
    {
        public ClockSet()
        {
            InitializeComponent();
            this.DataContext = ApplicationVM.Instance.ClockSetVM;
            this.Loaded += new RoutedEventHandler(ClockSet_Loaded);
        }

        #region EVENT_HANDLER

        private void ClockSet_Loaded(object sender, RoutedEventArgs e)
        {
            // The wait cursor is reset only in bgworker_RunWorkerCompleted, so the read must
            // finish, even after an error, for the cursor to return to normal.
            using (BackgroundWorker bgworker = new BackgroundWorker())
            {
                bgworker.DoWork += bgworker_ReadClock_DoWork;
                bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                CommonHelper.SetWaitCursor();
                bgworker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// The exception is caught here instead of reaching RunWorkerCompleted. The message box
        /// goes through the dispatcher because this handler runs on a worker thread.
        /// </summary>
        void bgworker_ReadClock_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ApplicationVM.Instance.ClockSetVM.ReadClock(DeviceInfoHelper.CurrentSBox);
            }
            catch (Exception err)
            {
                Logger.Log(err);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    LEDMessageBox.Show(String.Format(CultureInfo.CurrentCulture, "Error occurred."));
                }));
            }
        }

        void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Back to normal cursor
            CommonHelper.SetDefaultCursor();
        }

        private void ClockSetDate_Click(object sender, RoutedEventArgs e)
        {
            stDate.Visibility = Visibility.Visible;
            stDate1.Visibility = Visibility.Visible;
            stDate.DisplayDate = DateTime.Today;
            stDate1.IsOpen = true;
            // Removing the handler before adding it leaves exactly one subscription, so repeated
            // clicks do not apply a selection several times.
            stDate.SelectedDatesChanged -= new EventHandler<SelectionChangedEventArgs>(stDate_SelectedDatesChanged);
            stDate.SelectedDatesChanged += new EventHandler<SelectionChangedEventArgs>(stDate_SelectedDatesChanged);
        }

        private void stDate_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedDate to null below raises this event again, and this check makes
            // that second call do nothing. Clearing the selection also lets the same date be
            // picked again.
            if (stDate.SelectedDate != null)
            {
                stDate.Visibility = Visibility.Collapsed;
                // The format pads month and day with zeros under the invariant culture, so month 3
                // day 5 ends in "-03-05" in any locale.
                ApplicationVM.Instance.ClockSetVM.ClockSetDate = stDate.SelectedDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                ApplicationVM.Instance.ClockSetVM.TimeYear = stDate.SelectedDate.Value.Year;
                ApplicationVM.Instance.ClockSetVM.TimeMonth = stDate.SelectedDate.Value.Month;
                ApplicationVM.Instance.ClockSetVM.TimeDate = stDate.SelectedDate.Value.Day;
                stDate.SelectedDate = null;
            }
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            // If the values are invalid, the dialog stays open so the user can correct them.
            if (ApplicationVM.Instance.ClockSetVM.IsValidDateTime())
            {
                ApplicationVM.Instance.ClockSetVM.ApplyClock();
                this.Close();
            }
            else
            {
                LEDMessageBox.Show("Please enter valid datetime.");
            }
        }
        #endregion
    }
}
