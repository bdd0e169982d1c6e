/*
 * Shows and edits a device's daylight-saving (DST) setting in a popup bound to the shared
 * DSTControlVM. On load, a BackgroundWorker reads the current DST clock from the selected device.
 * Then, on the UI thread, it fills the combo box with the tuner or tunerless option list and
 * selects the label that matches the DST code it read. Choosing a label maps it back to a code
 * through the matching dictionary and stores it in the view model. OK pushes the values to the
 * device and closes the popup.
 */
using LEDDisplayManagement.Controls;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for DSTControl.xaml
    /// </summary>
    public partial class DSTControl : BasePopupWindow
    {
        public DSTControl()
        {
            InitializeComponent();
            DataContext = ApplicationVM.Instance.DSTControlVM;
            Loaded += DSTControl_Loaded;
        }

        /// <summary>
        /// Runs both when the user picks an option and when the load code sets SelectedItem, so the
        /// value read from the device also enables or disables the manual grid. The label is looked
        /// up with the dictionary indexer, so a label missing from the current model's dictionary
        /// throws.
        /// </summary>
        private void DST_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbDSTOnOff.SelectedItem != null)
            {
                int dst = (ApplicationVM.Instance.DSTControlVM.TunerModel ? UIHelpers.DSTDictionaryTuner : UIHelpers.DSTDictionaryTunerLess)[cbDSTOnOff.SelectedItem.ToString()];
                ApplicationVM.Instance.DSTControlVM["DST"] = dst;
                gridManual.IsEnabled = dst == 2; // the start/end fields apply to "Manual Setup" only
            }
        }

        /// <summary>
        /// Number of reads still running. The progress bar and wait cursor are cleared only when it
        /// falls back to zero.
        /// </summary>
        private int progressBarCount;
        private ProgressBar progressBar;

        public void DSTControl_Loaded(object sender, RoutedEventArgs e)
        {
            progressBarCount = 0;
            progressBar = new ProgressBar(LanguageHelper.GetString(Constants.LID_StaticText_PleaseWait), false, null, true);
            if (progressBar != null)
            {
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += new DoWorkEventHandler(this.bgworker_ReadDSTClock_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.readDSTClockBackgroundworker_RunWorkerCompleted);
                    CommonHelper.SetWaitCursor();
                    bgworker.RunWorkerAsync();
                    progressBarCount += 1;
                }
                if (progressBarCount > 0)
                {
                    progressBar.ShowProgress();
                }
            }
        }

        void bgworker_ReadDSTClock_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Get the Data from TS devices
                ApplicationVM.Instance.DSTControlVM.ReadDSTClock(DeviceInfoHelper.CurrentSBox);

                // Control properties may only be touched on the UI thread, so the list and
                // selection are set through the dispatcher. If no dictionary entry has the DST
                // code that was read, FirstOrDefault yields a null key and nothing is selected.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    int currentDSTPosition = cbDSTOnOff.SelectedIndex;
                    if (ApplicationVM.Instance.DSTControlVM.TunerModel)
                        cbDSTOnOff.ItemsSource = UIHelpers.DSTOptionsTuner;
                    else
                        cbDSTOnOff.ItemsSource = UIHelpers.DSTOptionsTunerLess;
                    cbDSTOnOff.SelectedItem = (ApplicationVM.Instance.DSTControlVM.TunerModel ? UIHelpers.DSTDictionaryTuner : UIHelpers.DSTDictionaryTunerLess)
                        .FirstOrDefault(x => x.Value == Convert.ToInt32(ApplicationVM.Instance.DSTControlVM["DST"], CultureInfo.InvariantCulture)).Key;
                }));
            }
            catch (Exception ex)
            {
                // Read failures are logged and reported but not rethrown, so the completed handler
                // still runs and closes the progress bar.
                Logger.Log(ex);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    LEDMessageBox.Show(string.Format(CultureInfo.CurrentCulture, "Error occurred."));
                }));
            }
        }

        void readDSTClockBackgroundworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBarCount -= 1;
            if (progressBarCount <= 0)
            {
                CommonHelper.SetDefaultCursor();
                if (progressBar != null)
                {
                    progressBar.CloseProgress();
                    progressBar = null;
                }
            }
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.DSTControlVM.ApplyDSTClock();
            Close();
        }
    }
}
