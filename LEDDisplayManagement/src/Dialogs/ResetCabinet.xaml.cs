/*
 * Reset_Click takes the current cabinet, closes this popup and runs a colour coefficient restore
 * on a background worker. The command addresses the cabinet by its parent's IP together with its
 * own IP, zone id and set id. A separate progress dialog is shown while the worker runs, and the
 * worker's completion handler closes it.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System.ComponentModel;
using System.Windows;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Resets the selected cabinet to factory: its cabinet colour coefficients are restored from
    /// the factory values kept on the cabinet.
    /// </summary>
    public partial class ResetCabinet : BasePopupWindow
    {
        private ProgressBar progressBar;

        public ResetCabinet()
        {
            InitializeComponent();
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            // The cabinet is captured before the popup closes; with no cabinet selected the popup
            // simply closes and nothing is sent.
            DeviceInfo cabinet = DeviceInfoHelper.CurrentCabinet;
            Close();
            if (cabinet == null)
            {
                return;
            }

            progressBar = new ProgressBar(LanguageHelper.GetString("LID_StaticTxt_Reseting"));
            using (BackgroundWorker bgworker = new BackgroundWorker())
            {
                bgworker.DoWork += (s, args) => LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(
                    ManagedCalibrationSettingCommand.ColorCoeRestoreCommand, DeviceInfoHelper.GetDeviceInfoParent(cabinet.IPAddress).IPAddress,
                    cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, null);
                bgworker.RunWorkerCompleted += (s, args) =>
                {
                    progressBar.CloseProgress();
                    progressBar = null;
                };
                // The worker starts before ShowProgress, so the command runs while the dialog is
                // up; completion closes the dialog and clears the field.
                bgworker.RunWorkerAsync();
                progressBar.ShowProgress();
            }
        }
    }
}
