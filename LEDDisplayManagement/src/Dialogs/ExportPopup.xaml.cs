/*
 * Collects a date range and a target folder for a log export, then runs the export in the
 * background. Its values live in the shared ExportPopupVM, so they persist between openings, and
 * the constructor fills only those still empty. Each date button opens a calendar popup, and a
 * picked day is accepted only if the start stays no later than the end. OK closes the popup and
 * starts a BackgroundWorker that writes the log data under the chosen folder while a progress bar
 * is shown. The completion handler closes that progress bar.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Forms;
using MessageBox = System.Windows.MessageBox;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for ExportPopup.xaml
    /// </summary>
    public partial class ExportPopup : BasePopupWindow
    {
        public ExportPopup()
        {
            InitializeComponent();
            DataContext = ApplicationVM.Instance.ExportPopupVM;

            // Empty date fields default to today in yyyy-MM-dd, the same form the date handlers
            // parse back with the invariant culture. An empty folder defaults to the user's
            // desktop.
            if (ApplicationVM.Instance.ExportPopupVM.Date1.CompareTo("") == 0)
            {
                ApplicationVM.Instance.ExportPopupVM.Date1 = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            if (ApplicationVM.Instance.ExportPopupVM.Date2.CompareTo("") == 0)
            {
                ApplicationVM.Instance.ExportPopupVM.Date2 = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            if (ApplicationVM.Instance.ExportPopupVM.FilePath.CompareTo("") == 0)
            {
                ApplicationVM.Instance.ExportPopupVM.FilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
        }

        private ProgressBar progressBar;

        /// <summary>
        /// The dialog opens at the current folder, and cancelling leaves FilePath unchanged.
        /// </summary>
        private void Browse_Button_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                dialog.SelectedPath = ApplicationVM.Instance.ExportPopupVM.FilePath;
                dialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ApplicationVM.Instance.ExportPopupVM.FilePath = dialog.SelectedPath;
                }
            }
        }

        private void Date1_Button_Click(object sender, RoutedEventArgs e)
        {
            stDate.DisplayDate = DateTime.Today;

            stDate.Visibility = Visibility.Visible;
            stDate1.Visibility = Visibility.Visible;
            stDate1.IsOpen = true;
            // Removing the handler before adding it keeps exactly one subscription, so repeated
            // clicks do not run it several times per pick.
            stDate.SelectedDatesChanged -= stDate_SelectedDatesChanged;
            stDate.SelectedDatesChanged += stDate_SelectedDatesChanged;
        }

        private void stDate_SelectedDatesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Dates become yyyyMMdd integers so that integer order matches calendar order; a day
            // in March of one year gives a smaller number than any day in April of that year. Here
            // toDate holds the picked start and fromDate the current end (Date2). A start after
            // the end is refused, and Date1 keeps its old value.
            if (stDate.SelectedDate.HasValue)
            {
                int toDate = Convert.ToInt32(stDate.SelectedDate.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                DateTime temp = Convert.ToDateTime(ApplicationVM.Instance.ExportPopupVM.Date2, CultureInfo.InvariantCulture);
                int fromDate = Convert.ToInt32(temp.Date.ToString("yyyyMMdd", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

                stDate.Visibility = Visibility.Collapsed;

                if (toDate > fromDate)
                {
                    LEDMessageBox.Show(LanguageHelper.GetString(Constants.LID_Content_MessageBox_ToDateNotGreaterThanFromDate));
                }
                else
                {
                    ApplicationVM.Instance.ExportPopupVM.Date1 = stDate.SelectedDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }

                // Clearing the selection lets the same day be picked again. The change event this
                // raises has no value and is ignored by the HasValue check.
                stDate.SelectedDate = null;
            }
        }

        private void Date2_Button_Click(object sender, RoutedEventArgs e)
        {
            endDate.DisplayDate = DateTime.Today;

            endDate.Visibility = Visibility.Visible;
            endDate1.Visibility = Visibility.Visible;
            endDate1.IsOpen = true;
            endDate.SelectedDatesChanged -= endDate_SelectedDatesChanged;
            endDate.SelectedDatesChanged += endDate_SelectedDatesChanged;
        }

        private void endDate_SelectedDatesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Mirrors the start handler with the roles swapped: the picked end is compared with
            // Date1 and refused if it is earlier.
            if (endDate.SelectedDate.HasValue)
            {
                int toDate = Convert.ToInt32(endDate.SelectedDate.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                DateTime temp = Convert.ToDateTime(ApplicationVM.Instance.ExportPopupVM.Date1, CultureInfo.InvariantCulture);
                int fromDate = Convert.ToInt32(temp.Date.ToString("yyyyMMdd", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);

                endDate.Visibility = Visibility.Collapsed;

                if (fromDate > toDate)
                {
                    LEDMessageBox.Show(LanguageHelper.GetString(Constants.LID_Content_MessageBox_ToDateNotGreaterThanFromDate));
                }
                else
                {
                    ApplicationVM.Instance.ExportPopupVM.Date2 = endDate.SelectedDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                }

                endDate.SelectedDate = null;
            }
        }

        private void OK_Button_Click(object sender, RoutedEventArgs e)
        {
            // The popup closes before the export starts. The null check on progressBar stops a
            // second export from starting while one is in progress.
            this.Close();

            try
            {
                if (progressBar == null)
                {
                    progressBar = new ProgressBar(LanguageHelper.GetString(Constants.LID_StaticTextBlock_ExportLogs), false, null, true);

                    if (progressBar != null)
                    {
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            bgworker.DoWork += new DoWorkEventHandler(this.bgworker_ExportLogs_DoWork);
                            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bgworker_Default_WorkCompleted);
                            bgworker.RunWorkerAsync();
                            progressBar.ShowProgress();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Reached if creating or showing the progress bar, or creating or starting the
                // worker, throws. Failures inside the export itself are handled in the DoWork
                // method.
                LEDMessageBox.Show(LanguageHelper.GetString(Constants.LID_StaticTextBlock_ExportLogFailed));
            }
        }

        void bgworker_ExportLogs_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The output location is derived from the chosen folder by GetLogFolderFilePath.
                // Failures are caught and reported here, so the worker finishes without an error
                // reaching the completed handler.
                SupportVM.SupportWindow_LogDataListExportXLS(CommonHelper.GetLogFolderFilePath(ApplicationVM.Instance.ExportPopupVM.FilePath));
            }
            catch(Exception )
            {
                LEDMessageBox.Show(LanguageHelper.GetString(Constants.LID_StaticTextBlock_ExportLogFailed));
            }
        }

        void bgworker_Default_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CommonHelper.SetDefaultCursor();

            // Setting progressBar back to null allows a later OK to start a new export.
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
            }
        }
    }
}
