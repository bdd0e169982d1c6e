/*
 * Lets the user pick a start and end date and then asks the support view model to delete the logs
 * in that range. When the window loads, the start box gets the earliest log date from the workflow
 * wrapper and the end box gets today; if that lookup throws, both boxes get today. Each date
 * button opens a popup calendar, and the calendar's selection handler checks the picked day
 * against the other box before writing it as yyyy-MM-dd. OK passes the text of both boxes on as
 * they stand and closes the window.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using LEDDisplayManagement.Helpers;
using System.Globalization;
using System.Windows.Threading;
using LEDDisplayManagement.MessageBox;


namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for DeleteLogs.xaml
    /// </summary>
    public partial class DeleteLogs : BasePopupWindow
    {
        public DeleteLogs()
        {
            this.InitializeComponent();
            // Defaults are filled on Loaded, after InitializeComponent has created the text boxes.
            this.Loaded += DeleteLogs_Loaded;

            clStartDate.SelectedDatesChanged += clStartDate_SelectedDatesChanged;
            clEndDate.SelectedDatesChanged += clEndDate_SelectedDatesChanged;
        }
        private void DeleteLogs_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                // The text is shown exactly as returned; the calendar handlers later parse it with
                // the invariant culture.
                string minLogDate = workflow.GetMinLogDate();
                tbStartDate.Text = minLogDate;
                tbEndDate.Text = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                tbStartDate.Text = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                tbEndDate.Text = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
        }

        private void startDate_Button_Click(object sender, RoutedEventArgs e)
        {
            clStartDate.Visibility = System.Windows.Visibility.Visible;
            ppStartDate.Visibility = System.Windows.Visibility.Visible;
            ppStartDate.IsOpen = true;
        }

        private void clStartDate_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (clStartDate.SelectedDate != null)
            {
                DateTime enddate = Convert.ToDateTime(tbEndDate.Text, System.Globalization.CultureInfo.InvariantCulture);
                // Both days become yyyyMMdd integers, so a plain integer comparison follows
                // calendar order: year Y, month M, day D gives Y*10000 + M*100 + D. The end date
                // is reduced to .Date first, so any time of day is ignored.
                int shareDt = Convert.ToInt32(clStartDate.SelectedDate.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
                int currentDt = Convert.ToInt32(enddate.Date.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);

                clStartDate.Visibility = System.Windows.Visibility.Collapsed;
                // A start day later than the end day is refused and the box keeps its old value;
                // an equal day is accepted.
                if (shareDt > currentDt)
                {
                    LEDMessageBox.Show(LanguageHelper.GetString("LID_MSG_Start_Date_Should_Not_Be_Greater_Than_End_Date"));
                }
                else
                {
                    tbStartDate.Text = clStartDate.SelectedDate.Value.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                }
                // Clearing the selection lets the same day be picked again and still raise
                // SelectedDatesChanged.
                clStartDate.SelectedDate = null;
            }
        }

        private void endDate_Button_Click(object sender, RoutedEventArgs e)
        {
            clEndDate.Visibility = System.Windows.Visibility.Visible;
            ppEndDate.Visibility = System.Windows.Visibility.Visible;
            ppEndDate.IsOpen = true;
        }

        private void clEndDate_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (clEndDate.SelectedDate != null)
            {
                DateTime startdate = Convert.ToDateTime(tbStartDate.Text, System.Globalization.CultureInfo.InvariantCulture);
                int shareDt = Convert.ToInt32(clEndDate.SelectedDate.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
                int currentDt = Convert.ToInt32(startdate.Date.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);

                clEndDate.Visibility = System.Windows.Visibility.Collapsed;
                // The mirror check of the start handler: the end day is refused if the current
                // start day is later than it.
                if (currentDt > shareDt)
                {
                    LEDMessageBox.Show(LanguageHelper.GetString("LID_MSG_Start_Date_Should_Not_Be_Greater_Than_End_Date"));
                }
                else
                {
                    tbEndDate.Text = clEndDate.SelectedDate.Value.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                }
                clEndDate.SelectedDate = null;
            }
        }

        /// <summary>
        /// The two strings are passed exactly as they appear in the boxes.
        /// </summary>
        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            SupportVM.DeleteLogs(tbStartDate.Text, tbEndDate.Text);
            Close();
        }
    }
}
