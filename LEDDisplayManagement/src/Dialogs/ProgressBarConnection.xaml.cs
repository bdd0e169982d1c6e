using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System.Threading;
using System.Windows;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Modal progress of a connect or edit-connection run. The workers count the cabinets in
    /// ProgressBarConnectionVM and poll its CancelTask; Cancel sets it and cancels the caller's
    /// token source. With useAlternateCLI the run's workers stop on CancelTask alone, so the
    /// wrapper's own cancel flag is left as it is.
    /// </summary>
    public partial class ProgressBarConnection : Window
    {
        private readonly CancellationTokenSource tokenSource;
        private readonly bool useAlternateCLI;

        public ProgressBarConnection(string progressMessage, bool showCancelButton, CancellationTokenSource tokenSource = null, bool useAlternateCLI = false)
        {
            InitializeComponent();
            this.tokenSource = tokenSource;
            this.useAlternateCLI = useAlternateCLI;
            if (Application.Current.MainWindow is MainWindow)
            {
                Owner = Application.Current.MainWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            tbMessage.Text = progressMessage;
            ButtonCancel.Visibility = showCancelButton ? Visibility.Visible : Visibility.Collapsed;
            ApplicationVM.Instance.ProgressBarConnectionVM.CancelTask = false;
            ApplicationVM.Instance.ProgressBarConnectionVM.TotalCabinets = 0;
            ApplicationVM.Instance.ProgressBarConnectionVM.ConnectedCabinets = 0;
            if (!useAlternateCLI)
            {
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCancelTask(false);
            }
            DataContext = ApplicationVM.Instance.ProgressBarConnectionVM;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            ButtonCancel.IsEnabled = false;
            ApplicationVM.Instance.ProgressBarConnectionVM.CancelTask = true;
            tokenSource?.Cancel();
            if (!useAlternateCLI)
            {
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCancelTask(true);
            }
        }

        public void ShowProgress()
        {
            CommonHelper.SetWaitCursor();
            ShowDialog();
        }

        public void CloseProgress()
        {
            CommonHelper.SetDefaultCursor();
            Close();
        }
    }
}
