/*
 * Modal percentage progress dialog backed by the application-wide ProgressBarVM. The constructor
 * resets that shared model's callback, cancel flag, cancel enablement and message before binding
 * to it, so a new dialog never inherits the cancelled state of an earlier run. The opener calls
 * ShowProgress, which blocks in ShowDialog until its work calls CloseProgress on the UI thread.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System.Windows;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Modal progress with a percentage: the opener sets progressBar.Value (0-100) as its work
    /// reports progress. Cancel is offered only when a cancel callback is given.
    /// </summary>
    public partial class ProgressBarPercentage : Window
    {
        public ProgressBarPercentage(string progressMessage, ProgressBarVM.CancelCallback cancelCallback)
        {
            InitializeComponent();
            if (Application.Current.MainWindow is MainWindow)
            {
                Owner = Application.Current.MainWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            // With a null callback the button is collapsed, so SetTaskCancel can only be reached
            // when there is a callback to notify.
            ButtonCancel.Visibility = cancelCallback != null ? Visibility.Visible : Visibility.Collapsed;
            ApplicationVM.Instance.ProgressBarVM.HCancelCallback = cancelCallback;
            ApplicationVM.Instance.ProgressBarVM.CancelTask = false;
            ApplicationVM.Instance.ProgressBarVM.IsCancelEnabled = true;
            ApplicationVM.Instance.ProgressBarVM.ProgressMessage = progressMessage;
            DataContext = ApplicationVM.Instance.ProgressBarVM;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.ProgressBarVM.SetTaskCancel();
        }

        public void ShowProgress()
        {
            // The wait cursor set here is restored by CloseProgress, the counterpart that also
            // closes the dialog.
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
