namespace LEDDisplayManagement.Dialogs
{
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.MessageBox;
    using LEDDisplayManagement.ViewModel;
    using LEDWorkflowCLIWrapper;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Interaction logic for HolidayManagement.xaml
    /// </summary>
    public partial class HolidayManagement : BasePopupWindow
    {
        private ProgressBar progressBar;

        /// <summary>
        /// Initializes a new instance of the <see cref="HolidayManagement" /> class.
        /// </summary>
        public HolidayManagement()
        {
            this.InitializeComponent();

            this.Loaded += this.HolidayLoaded;

            this.DataContext = ApplicationVM.Instance.HolidayManagementVM;

            ApplicationVM.Instance.HolidayManagementVM.ClearHolidays();
        }

        /// <summary>
        /// Handles the Loaded event of the HolidayLoaded control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void HolidayLoaded(object sender, RoutedEventArgs e)
        {
            this.LoadHolidays();
            ApplicationVM.Instance.HolidayManagementVM.UpdateChkBoxForLeapDay();
        }

        /// <summary>
        /// Gets the holidays.
        /// </summary>
        public void LoadHolidays()
        {
            this.progressBar = new ProgressBar(LanguageHelper.GetString(1678), false, null, true);
            if (this.progressBar != null)
            {
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += new DoWorkEventHandler(this.bgworker_LoadHolidays_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundworker_RunWorkerCompleted);

                    CommonHelper.SetWaitCursor();
                    bgworker.RunWorkerAsync();
                }

                this.progressBar.ShowProgress();
            }
        }

        private void backgroundworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CommonHelper.SetDefaultCursor();

            if (this.progressBar != null)
            {
                this.progressBar.CloseProgress();
                this.progressBar = null;
            }

            if (e.Error != null)
            {
                LEDMessageBox.Show(e.Error.Message);
                this.Close();
            }
        }

        private void bgworker_LoadHolidays_DoWork(object sender, DoWorkEventArgs e)
        {
            System.Collections.ObjectModel.Collection<ManagedHolidayData> holidays = LEDWorkflowCLIWrapper.GetInstance().GetHolidays(DeviceInfoHelper.CurrentSBox.IPAddress);

            if (holidays.Count > 0)
            {
                ApplicationVM.Instance.HolidayManagementVM.IsOKEnabled = true;
            }
            else
            {
                ApplicationVM.Instance.HolidayManagementVM.IsOKEnabled = false;
            }

            foreach (var holidayData in holidays)
            {
                Application.Current.Dispatcher.Invoke(() => ApplicationVM.Instance.HolidayManagementVM.AddExistingHoliday(
                    holidayData.StartMonth,
                    holidayData.StartDate,
                    holidayData.EndMonth,
                    holidayData.EndDate));
            }
        }

        /// <summary>
        /// Handles the Unchecked event of the cbxAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void cbxAll_Unchecked(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.HolidayManagementVM.HolidayCollection.ToList().ForEach(x => x.IsSelected = false);
        }

        /// <summary>
        /// Handles the Checked event of the cbxAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void cbxAll_Checked(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.HolidayManagementVM.HolidayCollection.ToList().ForEach(x => x.IsSelected = true);
        }

        /// <summary>
        /// Handles the Click event of the btnAdd control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (ApplicationVM.Instance.HolidayManagementVM.HolidayCollection.Count < 20)
            {
                AddHoliday addHoliday = new AddHoliday()
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };

                var holidayDetails = addHoliday.ShowHolidayDialog();

                if (holidayDetails != null)
                {
                    ApplicationVM.Instance.HolidayManagementVM.AddNewHoliday(
                        holidayDetails.StartMonth,
                        holidayDetails.StartDate,
                        holidayDetails.EndMonth,
                        holidayDetails.EndDate);

                    ApplicationVM.Instance.HolidayManagementVM.IsOKEnabled = true;
                }
            }
            else
            {
                LEDMessageBox.Show(LanguageHelper.GetString(1483));
            }
        }

        /// <summary>
        /// Handles the Click event of the btnDelete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            bool isSelected = true;

            for (int iterator = 0; iterator < ApplicationVM.Instance.HolidayManagementVM.HolidayCollection.Count; iterator++)
            {
                HolidayManagementRowData rowObject = ApplicationVM.Instance.HolidayManagementVM.HolidayCollection[iterator];
                if (rowObject.IsSelected)
                {
                    if (ApplicationVM.Instance.HolidayManagementVM.DeleteHoliday(rowObject.StartMonth, rowObject.StartDate, rowObject.EndMonth, rowObject.EndDate))
                    {
                        iterator--;
                    }
                }
                else
                {
                    isSelected = false;
                }
            }

            if (!ApplicationVM.Instance.HolidayManagementVM.DeleteAll)
            {
                ApplicationVM.Instance.HolidayManagementVM.DeleteAll = isSelected;
            }

            if (ApplicationVM.Instance.HolidayManagementVM.HolidayCollection.Count == 0)
            {
                if (LEDWorkflowCLIWrapper.GetInstance().GetHolidays(DeviceInfoHelper.CurrentSBox.IPAddress).Count > 0)
                {
                    ApplicationVM.Instance.HolidayManagementVM.IsOKEnabled = true;
                }
                else
                {
                    ApplicationVM.Instance.HolidayManagementVM.IsOKEnabled = false;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the Ok control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.HolidayManagementVM.SubmitHolidays();
            this.Close();
        }
    }
}
