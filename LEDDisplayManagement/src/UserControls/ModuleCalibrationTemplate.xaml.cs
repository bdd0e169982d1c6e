/*
 * Edits the per-module calibration of one LED cabinet: a 3x3 colour coefficient matrix with rows
 * R, G and B, plus four edge correction values, for the module whose toggle button is selected.
 * ReadModuleCalibrationData copies every module's values from the LEDWorkflowCLIWrapper singleton
 * into thirteen 48-slot arrays, and the SelectedModule* properties read the selected module's slot
 * to fill the spinners. Spinner handlers set per-row dirty flags and call applyNow, which feeds
 * one reused BackgroundWorker that writes only the flagged rows. Resets and bulk edge writes run
 * on short-lived workers behind a ProgressBar, then wait 2000 ms and reload.
 */
using LEDDisplayManagement.Controls;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using Action = System.Action;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Threading;
using ProgressBar = LEDDisplayManagement.Dialogs.ProgressBar;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for ModuleCalibrationTemplate.xaml
    /// </summary>
    public partial class ModuleCalibrationTemplate : UserControl
    {
        private readonly List<DeviceInfo> allCabinets = new List<DeviceInfo>();

        /// <summary>
        /// Becomes true only after a full ReadModuleCalibrationData finishes without error. Until
        /// then tgbtnM1_Checked does not ask the parent window to reread, so a Checked event raised
        /// while the first load is still running stays inside this control.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Set through SetParent and dereferenced without a null check in tgbtnMX_Checked, in
        /// tgbtnM1_Checked once loaded, and in both dialog buttons, so SetParent has to run before
        /// any of those can fire.
        /// </summary>
        private CabinetCalibration parentWindow;
        /// <summary>
        /// Shared by every progress-backed operation. bgworker_RunWorkerCompleted closes it and
        /// sets it back to null, and that null is what lets ReadModuleCalibrationECData start
        /// again. The button handlers assign a new instance whether or not one is already showing.
        /// </summary>
        private ProgressBar progressBar;
        /// <summary>
        /// Cabinet whose parent IP, own IP, zone and set ID address every wrapper call in this
        /// class. Background workers read it from their own threads, and ReadModuleCalibrationData
        /// replaces it.
        /// </summary>
        private DeviceInfo currentCabinet;
        /// <summary>
        /// Zeroes all thirteen spinners, shows module number 1, takes the cabinet from
        /// DeviceInfoHelper.CurrentCabinet and lays out the module grid. Real values only arrive
        /// later, through ReadModuleCalibrationData.
        /// </summary>
        public ModuleCalibrationTemplate()
        {
            // Must come first, because the named spinners, text box and grid used below are
            // created by InitializeComponent.
            InitializeComponent();

            spinnerRR.SpinnerValue = spinnerRG.SpinnerValue = spinnerRB.SpinnerValue = "0";
            spinnerGR.SpinnerValue = spinnerGG.SpinnerValue = spinnerGB.SpinnerValue = "0";
            spinnerBR.SpinnerValue = spinnerBG.SpinnerValue = spinnerBB.SpinnerValue = "0";
            spinnerECTop.SpinnerValue = spinnerECLeft.SpinnerValue = spinnerECBottom.SpinnerValue = spinnerECRight.SpinnerValue = "0";
            // Shows 1 even though selectedModuleID still holds the enum's default value at this
            // point; UpdateUIControls checks the module 1 button for both M00 and M01.
            tbModuleID.Text = (1).ToString(CultureInfo.InvariantCulture);

            // CurrentCabinet has to be non-null here, because UpdateUIControls reads its
            // ModuleType right away.
            currentCabinet = DeviceInfoHelper.CurrentCabinet;
            UpdateUIControls();
        }

        /// <summary>
        /// Stores the owning CabinetCalibration window. Module selection asks it to reread data,
        /// and the two dialog buttons hand it on to their child windows.
        /// </summary>
        public void SetParent(CabinetCalibration parent)
        {
            parentWindow = parent;
        }

        /// <summary>
        /// Asks the device for three correction on/off settings of the current cabinet, then
        /// refreshes the cabinet's ModuleRGBCC, ModuleEC and BlockGradationRGBCC values from
        /// GetCabinetData.
        /// </summary>
        public void ResetModuleRGBCCECOnOff()
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper led = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            if (!led.GetCabinetSetting(ManagedCabinetSettingCommand.ModuleRGBCoefficientCorrectionTurnOnOff, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                                      currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId))
            {
            }

            if (!led.GetCabinetSetting(ManagedCabinetSettingCommand.ModuleEdgeCorrectionTurnOnOff, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                                      currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId))
            {
            }

            if (!led.GetCabinetSetting(ManagedCabinetSettingCommand.BlockGradationRGBCoefficientCorrectionTurnOnOff, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                                      currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId))
            {
            }

            // Every wrapper call in this class addresses a cabinet the same way. It passes the IP
            // of the parent device, looked up from the cabinet's own IP, then the cabinet IP, zone
            // and set ID.
            ManagedCabinetData cabinetData = led.GetCabinetData(DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                                    currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId);
            // A null result leaves the three values already stored on currentCabinet unchanged.
            if (cabinetData != null)
            {
                currentCabinet.ModuleRGBCC = cabinetData.ModuleRGBCC;
                currentCabinet.ModuleEC = cabinetData.ModuleEC;
                currentCabinet.BlockGradationRGBCC = cabinetData.BlockGradationRGBCC;
            }
        }

        /// <summary>
        /// Loads every module's colour matrix and edge correction for the given cabinet and returns
        /// the view to module 1. All UI access goes through Dispatcher.Invoke, which is why the
        /// reset and apply-all workers can call it straight from their background threads. The
        /// wrapper read itself runs on whichever thread calls.
        /// </summary>
        public void ReadModuleCalibrationData(DeviceInfo deviceInfoCabinet)
        {
            try
            {
                // Replaced before anything else, so the UI block below and every later apply or
                // reset command address the new cabinet.
                currentCabinet = deviceInfoCabinet;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The edge correction area is enabled only for cabinets reporting
                    // ModuleECSupported. The multiple-selection and gradation buttons are
                    // collapsed when unsupported, not merely disabled.
                    bdEdgeCorrection.IsEnabled = currentCabinet.ModuleECSupported ? true : false;
                    btnMultipleSel.Visibility = currentCabinet.MultipleEdgeCorrectionSupported ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    btnGradation.Visibility = currentCabinet.BlockGradationRGBCCSupported ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }));

                // Passing true makes this the full read. ReadModuleCalibrationECDataFromDevice
                // calls the same method with false and copies only the edge correction arrays.
                ManagedModuleCalibrationData data = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance()
                    .GetModuleCalibrationData(DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, true, currentCabinet.ModuleECSupported);
                // Copies MODULE_MAX (48) entries per array whatever the cabinet's ModuleCount is,
                // so the returned arrays must hold at least 48 values; otherwise an
                // IndexOutOfRangeException ends in the catch below. Slot i always holds module i +
                // 1.
                for (int i = 0; i < MODULE_MAX; i++)
                {
                    moduleRR[i] = data.m_nModuleRR[i];
                    moduleRG[i] = data.m_nModuleRG[i];
                    moduleRB[i] = data.m_nModuleRB[i];
                    moduleGR[i] = data.m_nModuleGR[i];
                    moduleGG[i] = data.m_nModuleGG[i];
                    moduleGB[i] = data.m_nModuleGB[i];
                    moduleBR[i] = data.m_nModuleBR[i];
                    moduleBG[i] = data.m_nModuleBG[i];
                    moduleBB[i] = data.m_nModuleBB[i];
                    moduleECTop[i] = data.m_nModuleECTop[i];
                    moduleECLeft[i] = data.m_nModuleECLeft[i];
                    moduleECBottom[i] = data.m_nModuleECBottom[i];
                    moduleECRight[i] = data.m_nModuleECRight[i];
                }
                // Runs on the UI thread after the copy, so the spinners are only redrawn once
                // every array is filled.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Selection always returns to module 1 after a load. UpdateUIControls then
                    // checks that button, and UpdateUIValues fills the spinners from slot 0 of the
                    // freshly filled arrays.
                    SelectedModuleID = ManagedModuleID.M01;
                    UpdateUIControls();
                    UpdateUIValues();
                    // Set last, so tgbtnM1_Checked only starts consulting the parent window once
                    // the arrays are populated.
                    isLoaded = true;
                }));
            }
            catch
            {
                // Any failure, in the wrapper or while copying, only produces a generic message.
                // The arrays may then be partly updated, and isLoaded keeps its previous value.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.LEDMessageBox.Show(String.Format(CultureInfo.CurrentCulture, "Failed to load data."));
                
                }));
            
            }
        }

        /// <summary>
        /// Starts a background refresh of just the edge correction values behind a progress bar.
        /// Because of the null check on progressBar, a call made while another progress-backed
        /// operation is still showing its bar does nothing.
        /// </summary>
        public void ReadModuleCalibrationECData()
        {
            if (progressBar == null)
            {
                progressBar = new ProgressBar(LanguageHelper.GetString("StatusSynchronizing"));

                if (progressBar != null)
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        // The device read runs on the worker thread. The shared completion handler
                        // closes the bar and clears progressBar when it ends.
                        bgworker.DoWork += bgworker_ReadModuleCalibrationECData_DoWork;
                        bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                        bgworker.RunWorkerAsync();
                        progressBar.ShowProgress();
                    }
                }
            }
        }

        /// <summary>
        /// Worker entry point; it only forwards to the device read, which handles its own
        /// exceptions.
        /// </summary>
        private void bgworker_ReadModuleCalibrationECData_DoWork(object sender, DoWorkEventArgs e)
        {
            ReadModuleCalibrationECDataFromDevice();
        }

        /// <summary>
        /// Rereads the device and refreshes only the four edge correction arrays for all 48
        /// modules; the colour coefficient arrays and their spinners keep their current values.
        /// Afterwards just the four edge correction spinners are redrawn on the UI thread, from the
        /// selected module's slots.
        /// </summary>
        private void ReadModuleCalibrationECDataFromDevice()
        {
            try
            {
                ManagedModuleCalibrationData data = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance()
                   .GetModuleCalibrationData(DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, false, currentCabinet.ModuleECSupported);

                for (int i = 0; i < MODULE_MAX; i++)
                {
                    moduleECTop[i] = data.m_nModuleECTop[i];
                    moduleECLeft[i] = data.m_nModuleECLeft[i];
                    moduleECBottom[i] = data.m_nModuleECBottom[i];
                    moduleECRight[i] = data.m_nModuleECRight[i];
                }
                // Spinners are UI objects, so they are written through the dispatcher rather than
                // from the worker thread.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    spinnerECTop.SpinnerValue = SelectedModuleECTop.ToString(CultureInfo.InvariantCulture);
                    spinnerECLeft.SpinnerValue = SelectedModuleECLeft.ToString(CultureInfo.InvariantCulture);
                    spinnerECBottom.SpinnerValue = SelectedModuleECBottom.ToString(CultureInfo.InvariantCulture);
                    spinnerECRight.SpinnerValue = SelectedModuleECRight.ToString(CultureInfo.InvariantCulture);

                }));
            }
            catch
            {
                // The failure is reported here, not through e.Error, so the completion handler
                // sees a normal finish.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.LEDMessageBox.Show(String.Format(CultureInfo.CurrentCulture, "Failed to load data."));

                }));
               
            }
        }
        /// <summary>
        /// Shared completion handler for every progress-backed worker; it runs on the thread that
        /// started the worker. Clearing the field is what lets ReadModuleCalibrationECData run
        /// again.
        /// </summary>
        private void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
            }
            // Workers that catch their own exceptions never reach this branch. In the reset and
            // apply-all workers the SetCalibrationData call sits outside any try, so a wrapper
            // exception from it is shown here with its own message.
            if (e.Error != null)
            {
                MessageBox.LEDMessageBox.Show(e.Error.Message);
            }
        }


        /// <summary>
        /// Long-lived worker reused for every live write. It is created once with the control, so
        /// its IsBusy tells whether a write is in flight.
        /// </summary>
        BackgroundWorker backgroundWorkerApplyNow = new BackgroundWorker();
        /// <summary>
        /// Records that values changed while a write was running. The completion handler then
        /// starts exactly one more write, so any number of changes made during one write collapse
        /// into a single follow-up.
        /// </summary>
        private bool applyNowPending;
        /// <summary>
        /// Sends the current spinner values to the device without blocking the UI. If a write is
        /// already running it only marks a follow-up and returns. The follow-up rereads the
        /// spinners when it starts, so it carries the newest values rather than those of the change
        /// that queued it.
        /// </summary>
        private void applyNow()
        {
            using (new BackgroundWorker())
            {
                if (backgroundWorkerApplyNow.IsBusy)
                {
                    applyNowPending = true;
                    return;
                }
                // Removing each handler before adding it keeps exactly one subscription however
                // often this runs. Without the removal every call would add another copy, and one
                // write would run the DoWork body several times.
                backgroundWorkerApplyNow.DoWork -= bgworker_ApplyWB_DoWork;
                backgroundWorkerApplyNow.DoWork += bgworker_ApplyWB_DoWork;
                backgroundWorkerApplyNow.RunWorkerCompleted -= bgworker_ApplyNow_RunWorkerCompleted;
                backgroundWorkerApplyNow.RunWorkerCompleted += bgworker_ApplyNow_RunWorkerCompleted;

                // Argument layout read by bgworker_ApplyWB_DoWork: indices 0 to 8 are the matrix
                // row by row (RR, RG, RB, GR, GG, GB, BR, BG, BB), 9 to 12 are edge top, left,
                // bottom and right, and 13 is the module ID boxed as ManagedModuleID. Values are
                // taken here on the UI thread because the worker cannot read the controls, and
                // int.Parse throws FormatException for spinner text that is not a whole number.
                List<object> objects = new List<object>() {
                      int.Parse(spinnerRR.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerRG.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerRB.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerGR.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerGG.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerGB.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerBR.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerBG.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerBB.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerECTop.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerECLeft.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerECBottom.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerECRight.SpinnerValue, CultureInfo.InvariantCulture),
                                SelectedModuleID };
                backgroundWorkerApplyNow.RunWorkerAsync(objects);
            }

        }
        /// <summary>
        /// Runs on the UI thread after each live write, when IsBusy already reads false. The
        /// pending flag is cleared before applyNow is called, so that call starts the follow-up
        /// write instead of queueing again.
        /// </summary>
        private void bgworker_ApplyNow_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (applyNowPending)
            {
                applyNowPending = false;
                applyNow();
            }
        }
        /// <summary>
        /// Shows a progress bar that stays up until the live-write worker is idle, so it covers any
        /// write still in flight when Apply is pressed. The bar is then closed by the shared
        /// completion handler.
        /// </summary>
        private void btnApply_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            progressBar = new ProgressBar(LanguageHelper.GetString("StatusApplyingSetting"));

            if (progressBar != null)
            {
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += bgworker_WaitForApplyNow_DoWork;

                    bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    List<object> objects = new List<object>() {
                                int.Parse(spinnerRR.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerRG.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerRB.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerGR.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerGG.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerGB.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerBR.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerBG.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerBB.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerECTop.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerECLeft.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerECBottom.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerECRight.SpinnerValue, CultureInfo.InvariantCulture),
                                SelectedModuleID
                                     };
                    bgworker.RunWorkerAsync(objects);
                    progressBar.ShowProgress();
                }
            }
        }

        private void bgworker_WaitForApplyNow_DoWork(object sender, DoWorkEventArgs e)
        {
            do
            {
            }
            while (backgroundWorkerApplyNow.IsBusy);
        }
            /// <summary>
            /// Live-write worker body. It takes and clears the four dirty flags in one UI-thread
            /// step, then sends one command per flagged group. On success it stores the sent values
            /// in the module arrays; on failure it rewrites the matching spinners from those
            /// arrays. When no flag is set, nothing is sent.
            /// </summary>
            private void bgworker_ApplyWB_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                bool rChanged = false, gChanged = false, bChanged = false, ecChanged = false;
                // The flags are written by spinner handlers on the UI thread. Reading and clearing
                // them inside Dispatcher.Invoke means a change made while this write runs sets
                // them again, and the pending follow-up sends it.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    rChanged = rValueChanged;
                    gChanged = gValueChanged;
                    bChanged = bValueChanged;
                    ecChanged = ecValueChanged;
                    rValueChanged = gValueChanged = bValueChanged = ecValueChanged = false;
                }));
                if (rChanged || gChanged || bChanged || ecChanged)
                {
                        int[] cmdData = new int[5];
                        // Index 13 is the module ID captured together with the values, so the
                        // write targets the module that was selected when applyNow ran.
                        List<object> objects = e.Argument as List<object>;
                        ManagedModuleID id = (ManagedModuleID)objects[13];

                        LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper led = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

                        // A colour row is sent as [module ID, row, first, second, third], and row
                        // 0 carries RR, RG and RB. For example, a module whose ID converts to 5,
                        // with RR 100, RG 0 and RB 0, sends [5, 0, 100, 0, 0]; on success the
                        // three values go to slot 4 of moduleRR, moduleRG and moduleRB.
                        if (rChanged)
                    {
                        cmdData[0] = (int)id;
                        cmdData[1] = 0;
                        cmdData[2] = (int)objects[0];
                        cmdData[3] = (int)objects[1];
                        cmdData[4] = (int)objects[2];
                        if (led.SetCalibrationData(ManagedCalibrationSettingCommand.SetModuleIndividualRGB, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                                         currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, cmdData))
                        {
                            // Arrays are indexed by the ID minus 1, the same mapping the
                            // SelectedModule* properties use.
                            moduleRR[(int)id - 1] = (int)objects[0];
                            moduleRG[(int)id - 1] = (int)objects[1];
                            moduleRB[(int)id - 1] = (int)objects[2];
                        }
                        else
                        {
                            // On a rejected write the three R spinners are reset from the arrays,
                            // showing the last values read or accepted for the currently selected
                            // module.
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                spinnerRR.SpinnerValue = SelectedModuleRR.ToString(CultureInfo.InvariantCulture);
                                spinnerRG.SpinnerValue = SelectedModuleRG.ToString(CultureInfo.InvariantCulture);
                                spinnerRB.SpinnerValue = SelectedModuleRB.ToString(CultureInfo.InvariantCulture);
                            }));

                        }
                    }
                    // Row 1 carries GR, GG and GB from argument indices 3 to 5, with the same
                    // success and failure handling as the R row.
                    if (gChanged)
                    {
                        cmdData[0] = (int)id;
                        cmdData[1] = 1;
                        cmdData[2] = (int)objects[3];
                        cmdData[3] = (int)objects[4];
                        cmdData[4] = (int)objects[5];

                        if (led.SetCalibrationData(ManagedCalibrationSettingCommand.SetModuleIndividualRGB, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                                                 currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, cmdData))
                        {
                            moduleGR[(int)id - 1] = (int)objects[3];
                            moduleGG[(int)id - 1] = (int)objects[4];
                            moduleGB[(int)id - 1] = (int)objects[5];
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                spinnerGR.SpinnerValue = SelectedModuleGR.ToString(CultureInfo.InvariantCulture);
                                spinnerGG.SpinnerValue = SelectedModuleGG.ToString(CultureInfo.InvariantCulture);
                                spinnerGB.SpinnerValue = SelectedModuleGB.ToString(CultureInfo.InvariantCulture);
                            }));

                        }
                    }
                    // Row 2 carries BR, BG and BB from argument indices 6 to 8.
                    if (bChanged)
                    {
                        cmdData[0] = (int)id;
                        cmdData[1] = 2;
                        cmdData[2] = (int)objects[6];
                        cmdData[3] = (int)objects[7];
                        cmdData[4] = (int)objects[8];

                        if (led.SetCalibrationData(ManagedCalibrationSettingCommand.SetModuleIndividualRGB, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                                         currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, cmdData))
                        {
                            moduleBR[(int)id - 1] = (int)objects[6];
                            moduleBG[(int)id - 1] = (int)objects[7];
                            moduleBB[(int)id - 1] = (int)objects[8];
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                spinnerBR.SpinnerValue = SelectedModuleBR.ToString(CultureInfo.InvariantCulture);
                                spinnerBG.SpinnerValue = SelectedModuleBG.ToString(CultureInfo.InvariantCulture);
                                spinnerBB.SpinnerValue = SelectedModuleBB.ToString(CultureInfo.InvariantCulture);
                            }));

                        }
                    }
                    // Edge correction has its own command and no row slot: [module ID, top, left,
                    // bottom, right] from indices 9 to 12. All four values are always sent
                    // together.
                    if (ecChanged)
                    {
                        cmdData[0] = (int)id;
                        cmdData[1] = (int)objects[9];
                        cmdData[2] = (int)objects[10];
                        cmdData[3] = (int)objects[11];
                        cmdData[4] = (int)objects[12];
                         
                        if (led.SetCalibrationData(ManagedCalibrationSettingCommand.SetModuleIndividualEdgeCorrection, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                                       currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, cmdData))
                        {
                            moduleECTop[(int)id - 1] = (int)objects[9];
                            moduleECLeft[(int)id - 1] = (int)objects[10];
                            moduleECBottom[(int)id - 1] = (int)objects[11];
                            moduleECRight[(int)id - 1] = (int)objects[12];
                        }
                        else
                        {
                            // A rejected edge write restores all four edge spinners from the
                            // cached slots of the selected module.
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                spinnerECTop.SpinnerValue = SelectedModuleECTop.ToString(CultureInfo.InvariantCulture);
                                spinnerECLeft.SpinnerValue = SelectedModuleECLeft.ToString(CultureInfo.InvariantCulture);
                                spinnerECBottom.SpinnerValue = SelectedModuleECBottom.ToString(CultureInfo.InvariantCulture);
                                spinnerECRight.SpinnerValue = SelectedModuleECRight.ToString(CultureInfo.InvariantCulture);
                            }));

                        }
                    }
                }
            }
            catch
            {
                // A cast or wrapper failure skips the remaining groups of this write. Their flags
                // were already cleared, so those groups are only sent again after another change
                // sets their flag.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.LEDMessageBox.Show(String.Format(CultureInfo.CurrentCulture, "Failed to apply data."));

                }));
                
            }
        }


        /// <summary>
        /// Resets the selected module's colour coefficient correction on the device and then
        /// reloads all values, with a progress bar shown the whole time.
        /// </summary>
        private void btnResetRGB_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            progressBar = new ProgressBar(LanguageHelper.GetString("StatusApplyingSetting"));

            if (progressBar != null)
            {
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += bgworker_ResetRGB_DoWork;
                    bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    // The selected ID is passed as the worker argument.
                    bgworker.RunWorkerAsync(SelectedModuleID);
                    progressBar.ShowProgress();
                }
            }
        }

        private void bgworker_ResetRGB_DoWork(object sender, DoWorkEventArgs e)
        {
            ManagedModuleID id = (ManagedModuleID)e.Argument;
            int[] cmdData = new int[1];
            // The command's only data is the integer value of the selected module ID.
            cmdData[0] = (int)SelectedModuleID;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(ManagedCalibrationSettingCommand.ResetModuleColorCoefficientCorrection,
                DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, cmdData);
            // Waits 2000 ms after the command before reading back.
            Thread.Sleep(2000);
            // The reload refills every array and, as part of it, returns the selection to module
            // 1.
            ReadModuleCalibrationData(currentCabinet);
        }

        /// <summary>
        /// Same flow as the single-module reset, but the command resets colour correction for every
        /// module and passes null as its data.
        /// </summary>
        private void btnResetRGBAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            progressBar = new ProgressBar(LanguageHelper.GetString("StatusApplyingSetting"));

            if (progressBar != null)
            {
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += bgworker_ResetRGBAll_DoWork;
                    bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    bgworker.RunWorkerAsync();
                    progressBar.ShowProgress();
                }
            }
        }

        private void bgworker_ResetRGBAll_DoWork(object sender, DoWorkEventArgs e)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(ManagedCalibrationSettingCommand.ResetAllColorCoefficientCorrection,
                DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, null);
            Thread.Sleep(2000);
            ReadModuleCalibrationData(currentCabinet);
        }

        /// <summary>
        /// Edge correction counterpart of btnResetRGB_Click for the selected module.
        /// </summary>
        private void btnResetEC_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            progressBar = new ProgressBar(LanguageHelper.GetString("StatusApplyingSetting"));

            if (progressBar != null)
            {
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += bgworker_ResetEC_DoWork;
                    bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    bgworker.RunWorkerAsync(SelectedModuleID);
                    progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Same sequence as bgworker_ResetRGB_DoWork, using the module edge correction reset
        /// command.
        /// </summary>
        private void bgworker_ResetEC_DoWork(object sender, DoWorkEventArgs e)
        {
            ManagedModuleID id = (ManagedModuleID)e.Argument;
            int[] cmdData = new int[1];
            cmdData[0] = (int)SelectedModuleID;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(ManagedCalibrationSettingCommand.ResetModuleEdgeCorrection,
                DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, cmdData);
            Thread.Sleep(2000);
            ReadModuleCalibrationData(currentCabinet);
        }

        /// <summary>
        /// Resets edge correction for every module, then reloads, behind a progress bar.
        /// </summary>
        private void btnResetECAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            progressBar = new ProgressBar(LanguageHelper.GetString("StatusApplyingSetting"));

            if (progressBar != null)
            {
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += bgworker_ResetECAll_DoWork;
                    bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    bgworker.RunWorkerAsync();
                    progressBar.ShowProgress();
                }
            }
        }

        private void bgworker_ResetECAll_DoWork(object sender, DoWorkEventArgs e)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(ManagedCalibrationSettingCommand.ResetAllEdgeCorrection,
                DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, null);
            Thread.Sleep(2000);
            ReadModuleCalibrationData(currentCabinet);
        }

        /// <summary>
        /// Copies the four edge correction spinners to every module of the cabinet. The values are
        /// parsed on the UI thread into an int array of top, left, bottom and right before the
        /// worker starts, since the worker cannot touch the controls.
        /// </summary>
        private void btnApplyECAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            progressBar = new ProgressBar(LanguageHelper.GetString("StatusApplyingSetting"));

            if (progressBar != null)
            {
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += bgworker_ApplyECAll_DoWork;
                    bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    bgworker.RunWorkerAsync(new int[] {
                                int.Parse(spinnerECTop.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerECLeft.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerECBottom.SpinnerValue, CultureInfo.InvariantCulture),
                                int.Parse(spinnerECRight.SpinnerValue, CultureInfo.InvariantCulture) });
                    progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Sends one SetModuleIndividualEdgeCorrection per module, IDs 1 through ModuleCount, each
        /// as [id, top, left, bottom, right]; a cabinet with 12 modules gets 12 commands. Whatever
        /// each module accepted shows up in the reload after the 2000 ms wait.
        /// </summary>
        private void bgworker_ApplyECAll_DoWork(object sender, DoWorkEventArgs e)
        {
            int[] ec = (int[])e.Argument;
            for (int id = 1; id <= currentCabinet.ModuleCount; id++)
            {
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(ManagedCalibrationSettingCommand.SetModuleIndividualEdgeCorrection,
                    DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, new int[] { id, ec[0], ec[1], ec[2], ec[3] });
            }
            Thread.Sleep(2000);
            ReadModuleCalibrationData(currentCabinet);
        }

        /// <summary>
        /// Sizes the uniform grid of module buttons from the cabinet's module type, collapses the
        /// buttons beyond columns times rows, and checks only the selected module's button. The
        /// constructor, Increment, Decrement and ReadModuleCalibrationData all use it to move the
        /// visible selection. A module type missing from the switch leaves the previous grid size
        /// in place.
        /// </summary>
        private void UpdateUIControls()
        {
            // Case names give columns first, then rows: M4x3 sets 4 columns and 3 rows, which
            // keeps 12 buttons visible.
            switch (currentCabinet.ModuleType)
            {
                case ModuleType.M2x3:
                    uGrid.Columns = 2;
                    uGrid.Rows = 3;
                    break;
                case ModuleType.M2x4:
                    uGrid.Columns = 2;
                    uGrid.Rows = 4;
                    break;
                case ModuleType.M4x3:
                    uGrid.Columns = 4;
                    uGrid.Rows = 3;
                    break;
                case ModuleType.M8x3:
                    uGrid.Columns = 8;
                    uGrid.Rows = 3;
                    break;
                case ModuleType.M1x3:
                    uGrid.Columns = 1;
                    uGrid.Rows = 3;
                    break;
                case ModuleType.M8x6:
                    uGrid.Columns = 8;
                    uGrid.Rows = 6;
                    break;
                case ModuleType.M4x6:
                    uGrid.Columns = 4;
                    uGrid.Rows = 6;
                    break;
                case ModuleType.M4x12:
                    uGrid.Columns = 4;
                    uGrid.Rows = 12;
                    break;
                case ModuleType.M2x2:
                    uGrid.Columns = 2;
                    uGrid.Rows = 2;
                    break;
                case ModuleType.M1x2:
                    uGrid.Columns = 1;
                    uGrid.Rows = 2;
                    break;
                case ModuleType.M3x3:
                    uGrid.Columns = 3;
                    uGrid.Rows = 3;
                    break;
                case ModuleType.M3x6:
                    uGrid.Columns = 3;
                    uGrid.Rows = 6;
                    break;
                case ModuleType.M2x6:
                    uGrid.Columns = 2;
                    uGrid.Rows = 6;
                    break;
                case ModuleType.M3x2:
                    uGrid.Columns = 3;
                    uGrid.Rows = 2;
                    break;
                case ModuleType.M3x7:
                    uGrid.Columns = 3;
                    uGrid.Rows = 7;
                    break;
                case ModuleType.M4x8:
                    uGrid.Columns = 4;
                    uGrid.Rows = 8;
                    break;
                case ModuleType.M1x9:
                    uGrid.Columns = 1;
                    uGrid.Rows = 9;
                    break;
                case ModuleType.M4x9:
                    uGrid.Columns = 4;
                    uGrid.Rows = 9;
                    break;
                case ModuleType.M6x6:
                    uGrid.Columns = 6;
                    uGrid.Rows = 6;
                    break;
                case ModuleType.M7x7:
                    uGrid.Columns = 7;
                    uGrid.Rows = 7;
                    break;
                case ModuleType.M8x8:
                    uGrid.Columns = 8;
                    uGrid.Rows = 8;
                    break;
                case ModuleType.M9x9:
                    uGrid.Columns = 9;
                    uGrid.Rows = 9;
                    break;
                case ModuleType.M4x2:
                    uGrid.Columns = 4;
                    uGrid.Rows = 2;
                    break;
                case ModuleType.M5x6:
                    uGrid.Columns = 5;
                    uGrid.Rows = 6;
                    break;
                case ModuleType.M5x4:
                    uGrid.Columns = 5;
                    uGrid.Rows = 4;
                    break;
                case ModuleType.M8x1:
                    uGrid.Columns = 8;
                    uGrid.Rows = 1;
                    break;
            }
            // The grid holds 48 buttons; those beyond the cabinet's modules are collapsed.
            for (int i = 0; i < uGrid.Children.Count; i++)
            {
                // With 8 columns and 6 rows all 48 children show; with 2 columns and 3 rows only
                // children 0 to 5 do. Which modules remain therefore follows the order of the
                // buttons in the grid.
                uGrid.Children[i].Visibility = i < uGrid.Columns * uGrid.Rows ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
            // Everything is unchecked first, so the button checked before does not stay checked
            // next to the new one.
            UncheckAllModules();
            // The module 1 button is also checked for M00, so that value still shows a selection.
            tgbtnM01.IsChecked = SelectedModuleID == ManagedModuleID.M01 || SelectedModuleID == ManagedModuleID.M00;
            tgbtnM02.IsChecked = SelectedModuleID == ManagedModuleID.M02;
            tgbtnM03.IsChecked = SelectedModuleID == ManagedModuleID.M03;
            tgbtnM04.IsChecked = SelectedModuleID == ManagedModuleID.M04;
            tgbtnM05.IsChecked = SelectedModuleID == ManagedModuleID.M05;
            tgbtnM06.IsChecked = SelectedModuleID == ManagedModuleID.M06;
            tgbtnM07.IsChecked = SelectedModuleID == ManagedModuleID.M07;
            tgbtnM08.IsChecked = SelectedModuleID == ManagedModuleID.M08;
            tgbtnM09.IsChecked = SelectedModuleID == ManagedModuleID.M09;
            tgbtnM10.IsChecked = SelectedModuleID == ManagedModuleID.M10;
            tgbtnM11.IsChecked = SelectedModuleID == ManagedModuleID.M11;
            tgbtnM12.IsChecked = SelectedModuleID == ManagedModuleID.M12;
            tgbtnM13.IsChecked = SelectedModuleID == ManagedModuleID.M13;
            tgbtnM14.IsChecked = SelectedModuleID == ManagedModuleID.M14;
            tgbtnM15.IsChecked = SelectedModuleID == ManagedModuleID.M15;
            tgbtnM16.IsChecked = SelectedModuleID == ManagedModuleID.M16;
            tgbtnM17.IsChecked = SelectedModuleID == ManagedModuleID.M17;
            tgbtnM18.IsChecked = SelectedModuleID == ManagedModuleID.M18;
            tgbtnM19.IsChecked = SelectedModuleID == ManagedModuleID.M19;
            tgbtnM20.IsChecked = SelectedModuleID == ManagedModuleID.M20;
            tgbtnM21.IsChecked = SelectedModuleID == ManagedModuleID.M21;
            tgbtnM22.IsChecked = SelectedModuleID == ManagedModuleID.M22;
            tgbtnM23.IsChecked = SelectedModuleID == ManagedModuleID.M23;
            tgbtnM24.IsChecked = SelectedModuleID == ManagedModuleID.M24;
            tgbtnM25.IsChecked = SelectedModuleID == ManagedModuleID.M25;
            tgbtnM26.IsChecked = SelectedModuleID == ManagedModuleID.M26;
            tgbtnM27.IsChecked = SelectedModuleID == ManagedModuleID.M27;
            tgbtnM28.IsChecked = SelectedModuleID == ManagedModuleID.M28;
            tgbtnM29.IsChecked = SelectedModuleID == ManagedModuleID.M29;
            tgbtnM30.IsChecked = SelectedModuleID == ManagedModuleID.M30;
            tgbtnM31.IsChecked = SelectedModuleID == ManagedModuleID.M31;
            tgbtnM32.IsChecked = SelectedModuleID == ManagedModuleID.M32;
            tgbtnM33.IsChecked = SelectedModuleID == ManagedModuleID.M33;
            tgbtnM34.IsChecked = SelectedModuleID == ManagedModuleID.M34;
            tgbtnM35.IsChecked = SelectedModuleID == ManagedModuleID.M35;
            tgbtnM36.IsChecked = SelectedModuleID == ManagedModuleID.M36;
            tgbtnM37.IsChecked = SelectedModuleID == ManagedModuleID.M37;
            tgbtnM38.IsChecked = SelectedModuleID == ManagedModuleID.M38;
            tgbtnM39.IsChecked = SelectedModuleID == ManagedModuleID.M39;
            tgbtnM40.IsChecked = SelectedModuleID == ManagedModuleID.M40;
            tgbtnM41.IsChecked = SelectedModuleID == ManagedModuleID.M41;
            tgbtnM42.IsChecked = SelectedModuleID == ManagedModuleID.M42;
            tgbtnM43.IsChecked = SelectedModuleID == ManagedModuleID.M43;
            tgbtnM44.IsChecked = SelectedModuleID == ManagedModuleID.M44;
            tgbtnM45.IsChecked = SelectedModuleID == ManagedModuleID.M45;
            tgbtnM46.IsChecked = SelectedModuleID == ManagedModuleID.M46;
            tgbtnM47.IsChecked = SelectedModuleID == ManagedModuleID.M47;
            tgbtnM48.IsChecked = SelectedModuleID == ManagedModuleID.M48;

        }

        /// <summary>
        /// Copies the selected module's thirteen cached values into the spinners as
        /// invariant-culture strings. It reads only the arrays and never the device.
        /// </summary>
        private void UpdateUIValues()
        {
            spinnerRR.SpinnerValue = SelectedModuleRR.ToString(CultureInfo.InvariantCulture);
            spinnerRG.SpinnerValue = SelectedModuleRG.ToString(CultureInfo.InvariantCulture);
            spinnerRB.SpinnerValue = SelectedModuleRB.ToString(CultureInfo.InvariantCulture);
            spinnerGR.SpinnerValue = SelectedModuleGR.ToString(CultureInfo.InvariantCulture);
            spinnerGG.SpinnerValue = SelectedModuleGG.ToString(CultureInfo.InvariantCulture);
            spinnerGB.SpinnerValue = SelectedModuleGB.ToString(CultureInfo.InvariantCulture);
            spinnerBR.SpinnerValue = SelectedModuleBR.ToString(CultureInfo.InvariantCulture);
            spinnerBG.SpinnerValue = SelectedModuleBG.ToString(CultureInfo.InvariantCulture);
            spinnerBB.SpinnerValue = SelectedModuleBB.ToString(CultureInfo.InvariantCulture);
            spinnerECTop.SpinnerValue = SelectedModuleECTop.ToString(CultureInfo.InvariantCulture);
            spinnerECLeft.SpinnerValue = SelectedModuleECLeft.ToString(CultureInfo.InvariantCulture);
            spinnerECBottom.SpinnerValue = SelectedModuleECBottom.ToString(CultureInfo.InvariantCulture);
            spinnerECRight.SpinnerValue = SelectedModuleECRight.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Clears all 48 module toggle buttons, collapsed ones included.
        /// </summary>
        private void UncheckAllModules()
        {
            tgbtnM01.IsChecked = tgbtnM02.IsChecked = tgbtnM03.IsChecked = tgbtnM04.IsChecked = tgbtnM05.IsChecked = tgbtnM06.IsChecked = false;
            tgbtnM07.IsChecked = tgbtnM08.IsChecked = tgbtnM09.IsChecked = tgbtnM10.IsChecked = tgbtnM11.IsChecked = tgbtnM12.IsChecked = false;
            tgbtnM13.IsChecked = tgbtnM14.IsChecked = tgbtnM15.IsChecked = tgbtnM16.IsChecked = tgbtnM17.IsChecked = tgbtnM18.IsChecked = false;
            tgbtnM19.IsChecked = tgbtnM20.IsChecked = tgbtnM21.IsChecked = tgbtnM22.IsChecked = tgbtnM23.IsChecked = tgbtnM24.IsChecked = false;
            tgbtnM25.IsChecked = tgbtnM26.IsChecked = tgbtnM27.IsChecked = tgbtnM28.IsChecked = tgbtnM29.IsChecked = tgbtnM30.IsChecked = false;
            tgbtnM31.IsChecked = tgbtnM32.IsChecked = tgbtnM33.IsChecked = tgbtnM34.IsChecked = tgbtnM35.IsChecked = tgbtnM36.IsChecked = false;
            tgbtnM37.IsChecked = tgbtnM38.IsChecked = tgbtnM39.IsChecked = tgbtnM40.IsChecked = tgbtnM41.IsChecked = tgbtnM42.IsChecked = false;
            tgbtnM43.IsChecked = tgbtnM44.IsChecked = tgbtnM45.IsChecked = tgbtnM46.IsChecked = tgbtnM47.IsChecked = tgbtnM48.IsChecked = false;
        }

        /// <summary>
        /// Checked handler for module toggle buttons; unlike tgbtnMX_Checked, it asks the parent
        /// window to reread only once the first load is done. The module is parsed from the
        /// button's Content, so Content must match a ManagedModuleID name; any other text makes
        /// Enum.Parse throw ArgumentException.
        /// </summary>
        private void tgbtnM1_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            // handleEvent is false while this handler re-checks the clicked button itself, so the
            // nested Checked event returns here instead of running the whole handler again.
            if (!handleEvent)
            {
                return;
            }

            ToggleButton currentModuleButton = sender as ToggleButton;
            // Assigning the field has the same effect as the property, whose setter only stores
            // the value.
            selectedModuleID = (ManagedModuleID)Enum.Parse(typeof(ManagedModuleID), currentModuleButton.Content.ToString());
            // Unchecking every button also unchecks the clicked one, which is why it is checked
            // again just below under the handleEvent guard.
            UncheckAllModules();
            handleEvent = false;
            currentModuleButton.IsChecked = true;
            handleEvent = true;
            // Every spinner and per-module button is enabled once a module is chosen. If linking
            // is on, the cbRGBLinked_Checked call that follows disables the off-diagonal spinners
            // again.
            spinnerRR.IsEnabled = spinnerRG.IsEnabled = spinnerRB.IsEnabled = true;
            spinnerGR.IsEnabled = spinnerGG.IsEnabled = spinnerGB.IsEnabled = true;
            spinnerBR.IsEnabled = spinnerBG.IsEnabled = spinnerBB.IsEnabled = true;
            spinnerECTop.IsEnabled = spinnerECLeft.IsEnabled = spinnerECBottom.IsEnabled = spinnerECRight.IsEnabled = true;
            btnResetRGB.IsEnabled = btnResetEC.IsEnabled = btnApplyAllEC.IsEnabled = true;
            cbRGBLinked.IsEnabled = true;
            // Passing null is enough, because that handler only reads cbRGBLinked.
            cbRGBLinked_Checked(null, null);
            // Fills the spinners from the cached arrays for the newly selected module, without a
            // device read.
            UpdateUIValues();
            if (isLoaded)
            {
                // isLoaded stays false until the first full load ends, so a Checked event raised
                // by that load's UpdateUIControls does not reach the parent window.
                parentWindow.ReadCalibrationData(SelectedModuleID, currentCabinet, false, false);
            }
            // The module number shown is the ID's integer value, the same number the arrays are
            // indexed by after subtracting 1.
            tbModuleID.Text = ((int)SelectedModuleID).ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Same steps as tgbtnM1_Checked, except that the parent window is always asked to reread.
        /// parentWindow must therefore be set before any button using this handler can be checked.
        /// </summary>
        private void tgbtnMX_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!handleEvent)
            {
                return;
            }

            ToggleButton currentModuleButton = sender as ToggleButton;
            selectedModuleID = (ManagedModuleID)Enum.Parse(typeof(ManagedModuleID), currentModuleButton.Content.ToString());
            UncheckAllModules();
            handleEvent = false;
            currentModuleButton.IsChecked = true;
            handleEvent = true;
            spinnerRR.IsEnabled = spinnerRG.IsEnabled = spinnerRB.IsEnabled = true;
            spinnerGR.IsEnabled = spinnerGG.IsEnabled = spinnerGB.IsEnabled = true;
            spinnerBR.IsEnabled = spinnerBG.IsEnabled = spinnerBB.IsEnabled = true;
            spinnerECTop.IsEnabled = spinnerECLeft.IsEnabled = spinnerECBottom.IsEnabled = spinnerECRight.IsEnabled = true;
            btnResetRGB.IsEnabled = btnResetEC.IsEnabled = btnApplyAllEC.IsEnabled = true;
            cbRGBLinked.IsEnabled = true;
            cbRGBLinked_Checked(null, null);
            UpdateUIValues();
            parentWindow.ReadCalibrationData(SelectedModuleID, currentCabinet, false, false);
            tbModuleID.Text = ((int)SelectedModuleID).ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Dirty flags for the R, G and B matrix rows. A spinner handler sets its row's flag, and
        /// bgworker_ApplyWB_DoWork reads and clears all of them together, so only changed rows are
        /// sent.
        /// </summary>
        bool rValueChanged;
        bool gValueChanged;
        bool bValueChanged;


        /// <summary>
        /// Dirty flag for the four edge correction values, which are always sent as one group.
        /// </summary>
        bool ecValueChanged;

        /// <summary>
        /// True while a diagonal spinner pushes its change to the other two diagonal spinners. It
        /// switches the handlers being called into follow-the-delta mode, so they do not start
        /// another propagation.
        /// </summary>
        bool isNotification;

        /// <summary>
        /// Backing field for SelectedModuleID; the Checked handlers write it directly.
        /// </summary>
        private ManagedModuleID selectedModuleID;

        /// <summary>
        /// With linking off, a change just marks the R row dirty and schedules a write. With
        /// linking on and a user change, it shifts GG and BB by the same amount through their
        /// handlers, which marks the G and B rows dirty too, so the single applyNow afterwards
        /// sends all three rows.
        /// </summary>
        private void spinnerRR_ValueChanged(object sender, EventArgs e)
        {
            rValueChanged = true;
            if (cbRGBLinked.IsChecked.GetValueOrDefault())
            {
                if (isNotification)
                {
                    Spinner target = spinnerRR;
                    Spinner source = sender as Spinner;
                    // sender is the spinner the user moved, so its NewValue minus OldValue is the
                    // step to copy. Example: GG goes from 10 to 15, so diff is 5 and RR at 20
                    // becomes 25; if 25 is above RR's Maximum it is set to the Maximum, and a
                    // result below Minimum is raised to the Minimum.
                    double diff = source.NewValue - source.OldValue;
                    double newValue = double.Parse(target.SpinnerValue, CultureInfo.InvariantCulture) + diff;
                    if (newValue < target.Minimum)
                    {
                        target.SpinnerValue = target.Minimum.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (newValue > target.Maximum)
                    {
                        target.SpinnerValue = target.Maximum.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        target.SpinnerValue = newValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // The flag is set before calling the other handlers and cleared after them;
                    // otherwise each of them would propagate again and call back into this one.
                    isNotification = true;
                    spinnerGG_ValueChanged(sender, e);
                    spinnerBB_ValueChanged(sender, e);
                    isNotification = false;
                    // Called once, after both followers have been updated and flagged, instead of
                    // once per spinner.
                    applyNow();
                }
            }
            else
            {
                applyNow();
            }
        }

        /// <summary>
        /// Off-diagonal R-row coefficient: a change marks the R row dirty and schedules a write,
        /// and its follow-the-delta branch clamps to Minimum and Maximum as spinnerRR_ValueChanged
        /// does.
        /// </summary>
        private void spinnerRG_ValueChanged(object sender, EventArgs e)
        {
            rValueChanged = true;
            if (cbRGBLinked.IsChecked.GetValueOrDefault())
            {
                if (isNotification)
                {
                    Spinner target = spinnerRG;
                    Spinner source = sender as Spinner;
                    double diff = source.NewValue - source.OldValue;
                    double newValue = double.Parse(target.SpinnerValue, CultureInfo.InvariantCulture) + diff;
                    if (newValue < target.Minimum)
                    {
                        target.SpinnerValue = target.Minimum.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (newValue > target.Maximum)
                    {
                        target.SpinnerValue = target.Maximum.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        target.SpinnerValue = newValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    isNotification = true;
                    isNotification = false;
                    applyNow();
                }
            }
            else
            {
                applyNow();
            }
        }

        /// <summary>
        /// Same handling as spinnerRG_ValueChanged for the RB coefficient, also flagging the R row.
        /// </summary>
        private void spinnerRB_ValueChanged(object sender, EventArgs e)
        {
            rValueChanged = true;
            if (cbRGBLinked.IsChecked.GetValueOrDefault())
            {
                if (isNotification)
                {
                    Spinner target = spinnerRB;
                    Spinner source = sender as Spinner;
                    double diff = source.NewValue - source.OldValue;
                    double newValue = double.Parse(target.SpinnerValue, CultureInfo.InvariantCulture) + diff;
                    if (newValue < target.Minimum)
                    {
                        target.SpinnerValue = target.Minimum.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (newValue > target.Maximum)
                    {
                        target.SpinnerValue = target.Maximum.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        target.SpinnerValue = newValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    isNotification = true;
                    isNotification = false;
                    applyNow();
                }
            }
            else
            {
                applyNow();
            }
        }

        /// <summary>
        /// GR coefficient; a change flags the G row.
        /// </summary>
        private void spinnerGR_ValueChanged(object sender, EventArgs e)
        {
            gValueChanged = true;
            if (cbRGBLinked.IsChecked.GetValueOrDefault())
            {
                if (isNotification)
                {
                    Spinner target = spinnerGR;
                    Spinner source = sender as Spinner;
                    double diff = source.NewValue - source.OldValue;
                    double newValue = double.Parse(target.SpinnerValue, CultureInfo.InvariantCulture) + diff;
                    if (newValue < target.Minimum)
                    {
                        target.SpinnerValue = target.Minimum.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (newValue > target.Maximum)
                    {
                        target.SpinnerValue = target.Maximum.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        target.SpinnerValue = newValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    isNotification = true;
                    isNotification = false;
                    applyNow();
                }
            }
            else
            {
                applyNow();
            }
        }

        /// <summary>
        /// Diagonal G handler; it mirrors spinnerRR_ValueChanged and pushes a user change onto RR
        /// and BB when linking is on.
        /// </summary>
        private void spinnerGG_ValueChanged(object sender, EventArgs e)
        {
            gValueChanged = true;
            if (cbRGBLinked.IsChecked.GetValueOrDefault())
            {
                if (isNotification)
                {
                    Spinner target = spinnerGG;
                    Spinner source = sender as Spinner;
                    double diff = source.NewValue - source.OldValue;
                    double newValue = double.Parse(target.SpinnerValue, CultureInfo.InvariantCulture) + diff;
                    if (newValue < target.Minimum)
                    {
                        target.SpinnerValue = target.Minimum.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (newValue > target.Maximum)
                    {
                        target.SpinnerValue = target.Maximum.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        target.SpinnerValue = newValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    isNotification = true;
                    spinnerRR_ValueChanged(sender, e);
                    spinnerBB_ValueChanged(sender, e);
                    isNotification = false;
                    applyNow();
                }
            }
            else
            {
                applyNow();
            }
        }

        /// <summary>
        /// GB coefficient; a change flags the G row.
        /// </summary>
        private void spinnerGB_ValueChanged(object sender, EventArgs e)
        {
            gValueChanged = true;
            if (cbRGBLinked.IsChecked.GetValueOrDefault())
            {
                if (isNotification)
                {
                    Spinner target = spinnerGB;
                    Spinner source = sender as Spinner;
                    double diff = source.NewValue - source.OldValue;
                    double newValue = double.Parse(target.SpinnerValue, CultureInfo.InvariantCulture) + diff;
                    if (newValue < target.Minimum)
                    {
                        target.SpinnerValue = target.Minimum.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (newValue > target.Maximum)
                    {
                        target.SpinnerValue = target.Maximum.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        target.SpinnerValue = newValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    isNotification = true;
                    isNotification = false;
                    applyNow();
                }
            }
            else
            {
                applyNow();
            }
        }

        /// <summary>
        /// BR coefficient; a change flags the B row.
        /// </summary>
        private void spinnerBR_ValueChanged(object sender, EventArgs e)
        {
            bValueChanged = true;
            if (cbRGBLinked.IsChecked.GetValueOrDefault())
            {
                if (isNotification)
                {
                    Spinner target = spinnerBR;
                    Spinner source = sender as Spinner;
                    double diff = source.NewValue - source.OldValue;
                    double newValue = double.Parse(target.SpinnerValue, CultureInfo.InvariantCulture) + diff;
                    if (newValue < target.Minimum)
                    {
                        target.SpinnerValue = target.Minimum.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (newValue > target.Maximum)
                    {
                        target.SpinnerValue = target.Maximum.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        target.SpinnerValue = newValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    isNotification = true;
                    isNotification = false;
                    applyNow();
                }
            }
            else
            {
                applyNow();
            }
        }

        /// <summary>
        /// BG coefficient; a change flags the B row.
        /// </summary>
        private void spinnerBG_ValueChanged(object sender, EventArgs e)
        {
            bValueChanged = true;
            if (cbRGBLinked.IsChecked.GetValueOrDefault())
            {
                if (isNotification)
                {
                    Spinner target = spinnerBG;
                    Spinner source = sender as Spinner;
                    double diff = source.NewValue - source.OldValue;
                    double newValue = double.Parse(target.SpinnerValue, CultureInfo.InvariantCulture) + diff;
                    if (newValue < target.Minimum)
                    {
                        target.SpinnerValue = target.Minimum.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (newValue > target.Maximum)
                    {
                        target.SpinnerValue = target.Maximum.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        target.SpinnerValue = newValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    isNotification = true;
                    isNotification = false;
                    applyNow();
                }
            }
            else
            {
                applyNow();
            }
        }

        /// <summary>
        /// Diagonal B handler; it pushes a user change onto RR and GG when linking is on.
        /// </summary>
        private void spinnerBB_ValueChanged(object sender, EventArgs e)
        {
            bValueChanged = true;
            if (cbRGBLinked.IsChecked.GetValueOrDefault())
            {
                if (isNotification)
                {
                    Spinner target = spinnerBB;
                    Spinner source = sender as Spinner;
                    double diff = source.NewValue - source.OldValue;
                    double newValue = double.Parse(target.SpinnerValue, CultureInfo.InvariantCulture) + diff;
                    if (newValue < target.Minimum)
                    {
                        target.SpinnerValue = target.Minimum.ToString(CultureInfo.InvariantCulture);
                    }
                    else if (newValue > target.Maximum)
                    {
                        target.SpinnerValue = target.Maximum.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        target.SpinnerValue = newValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    isNotification = true;
                    spinnerRR_ValueChanged(sender, e);
                    spinnerGG_ValueChanged(sender, e);
                    isNotification = false;
                    applyNow();
                }
            }
            else
            {
                applyNow();
            }
        }

        /// <summary>
        /// Shared by the four edge correction spinners. They form one group, so a change to any of
        /// them resends all four values.
        /// </summary>
        private void spinner_EdgeCorrection_OnValueChanged(object sender, EventArgs e)
        {
            ecValueChanged = true;
            applyNow();
        }

        private void spinner_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Return) return;
            Spinner spinner = sender as Spinner;

            if (!(spinner is null))
            {
                if (!string.IsNullOrEmpty(spinner.spinnerText.Text))
                {
                    if (Double.TryParse(spinner.SpinnerValue, NumberStyles.Float, CultureInfo.InvariantCulture, out Double value))
                    {
                        if (!(Double.TryParse(spinner.spinnerText.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out Double newValue)))
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Left arrow button; steps the selection to the previous module.
        /// </summary>
        private void repeatButton_Left_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Decrement();
        }

        /// <summary>
        /// Right arrow button; steps the selection to the next module.
        /// </summary>
        private void repeatButton_Right_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Increment();
        }


        /// <summary>
        /// With linking on, only RR, GG and BB stay editable, the three spinners that propagate to
        /// each other. This handler does nothing when the box is unchecked; cbRGBLinked_Unchecked
        /// re-enables the spinners.
        /// </summary>
        private void cbRGBLinked_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (cbRGBLinked.IsChecked.GetValueOrDefault())
            {
                spinnerRG.IsEnabled = spinnerRB.IsEnabled = false;
                spinnerGR.IsEnabled = spinnerGB.IsEnabled = false;
                spinnerBR.IsEnabled = spinnerBG.IsEnabled = false;
            }
        }

        /// <summary>
        /// Re-enables the six off-diagonal spinners. Linking never disables the diagonal ones.
        /// </summary>
        private void cbRGBLinked_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            spinnerRG.IsEnabled = spinnerRB.IsEnabled = true;
            spinnerGR.IsEnabled = spinnerGB.IsEnabled = true;
            spinnerBR.IsEnabled = spinnerBG.IsEnabled = true;
        }

        /// <summary>
        /// In the module number box, Left and Right step the selection; other keys are left alone.
        /// </summary>
        private void tbCabinetID_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Left:
                    Decrement();
                    break;
                case Key.Right:
                    Increment();
                    break;
            }
        }

        /// <summary>
        /// Wheel up selects the next module and wheel down the previous one, but only while
        /// tbModuleID has focus. A zero delta changes nothing.
        /// </summary>
        private void tbCabinetID_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            if (txtBox == null)
            {
                return;
            }

            if (!tbModuleID.IsFocused)
            {
                return;
            }

            if (e.Delta > 0)
            {
                Increment();
            }
            else if (e.Delta < 0)
            {
                Decrement();
            }
            // Marking the event handled keeps the wheel from also scrolling an outer container.
            e.Handled = true;
        }

        private void Expander_Expanded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void Expander_Collapsed(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Opens the multiple edge correction dialog modally, centred on the main window. It passes
        /// on this control's parent window rather than this control.
        /// </summary>
        private void btnMultipleSel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            MultipleEdgeCorrection win = new MultipleEdgeCorrection()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
            };
            win.SetParent(this.parentWindow);
            win.ShowDialog();
        }

        /// <summary>
        /// Same pattern for the gradation calibration dialog.
        /// </summary>
        private void btnGradationCalibration_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            GradationCalibration win = new GradationCalibration()
            {
                Owner = System.Windows.Application.Current.MainWindow,
                WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
            };
            win.SetParent(this.parentWindow);
            win.ShowDialog();
        }

        /// <summary>
        /// Moves to the next module while the number is below ModuleCount; with 12 modules, module
        /// 12 is the last, and further calls change nothing. Only the toggle buttons and the number
        /// box are refreshed here.
        /// </summary>
        private void Increment()
        {
            if ((int)SelectedModuleID < currentCabinet.ModuleCount)
            {
                // Enum plus int gives the next ManagedModuleID value, so stepping lands on the
                // next module only when IDs are consecutive integers.
                SelectedModuleID = (ManagedModuleID)(SelectedModuleID + 1);
                UpdateUIControls();
                tbModuleID.Text = ((int)SelectedModuleID).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Stops at 1, the lowest module number, by comparing the ID's integer value directly.
        /// </summary>
        private void Decrement()
        {
            if ((int)SelectedModuleID > 1)
            {
                SelectedModuleID = (ManagedModuleID)(SelectedModuleID - 1);
                UpdateUIControls();
                tbModuleID.Text = ((int)SelectedModuleID).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Every SelectedModule* accessor reads this, so changing it switches the array slot all of
        /// them use.
        /// </summary>
        public ManagedModuleID SelectedModuleID
        {
            get { return selectedModuleID; }
            set
            {
                selectedModuleID = value;
            }
        }

        /// <summary>
        /// Fixed capacity of 48 modules, matching the 48 toggle buttons. Every array below and
        /// every copy loop is sized by it, so a cabinet can show and store at most 48 modules.
        /// </summary>
        private static int MODULE_MAX = 48;
        /// <summary>
        /// One array per coefficient, with slot i holding module i + 1. ReadModuleCalibrationData
        /// fills them all, and successful live writes update them.
        /// </summary>
        int[] moduleRR = new int[MODULE_MAX];
        int[] moduleRG = new int[MODULE_MAX];
        int[] moduleRB = new int[MODULE_MAX];
        int[] moduleGR = new int[MODULE_MAX];
        int[] moduleGG = new int[MODULE_MAX];
        int[] moduleGB = new int[MODULE_MAX];
        int[] moduleBR = new int[MODULE_MAX];
        int[] moduleBG = new int[MODULE_MAX];
        int[] moduleBB = new int[MODULE_MAX];
        int[] moduleECTop = new int[MODULE_MAX];
        int[] moduleECLeft = new int[MODULE_MAX];
        int[] moduleECBottom = new int[MODULE_MAX];
        int[] moduleECRight = new int[MODULE_MAX];

        /// <summary>
        /// Each accessor maps the selected ID to its slot by subtracting 1, so ID value 5 reads
        /// index 4. An ID whose value is 0 would index -1 and throw IndexOutOfRangeException.
        /// </summary>
        public int SelectedModuleRR { get { return moduleRR[(int)SelectedModuleID - 1]; } set { moduleRR[(int)SelectedModuleID - 1] = value; } }
        public int SelectedModuleRG { get { return moduleRG[(int)SelectedModuleID - 1]; } set { moduleRG[(int)SelectedModuleID - 1] = value; } }
        public int SelectedModuleRB { get { return moduleRB[(int)SelectedModuleID - 1]; } set { moduleRB[(int)SelectedModuleID - 1] = value; } }
        public int SelectedModuleGR { get { return moduleGR[(int)SelectedModuleID - 1]; } set { moduleGR[(int)SelectedModuleID - 1] = value; } }
        public int SelectedModuleGG { get { return moduleGG[(int)SelectedModuleID - 1]; } set { moduleGG[(int)SelectedModuleID - 1] = value; } }
        public int SelectedModuleGB { get { return moduleGB[(int)SelectedModuleID - 1]; } set { moduleGB[(int)SelectedModuleID - 1] = value; } }
        public int SelectedModuleBR { get { return moduleBR[(int)SelectedModuleID - 1]; } set { moduleBR[(int)SelectedModuleID - 1] = value; } }
        public int SelectedModuleBG { get { return moduleBG[(int)SelectedModuleID - 1]; } set { moduleBG[(int)SelectedModuleID - 1] = value; } }
        public int SelectedModuleBB { get { return moduleBB[(int)SelectedModuleID - 1]; } set { moduleBB[(int)SelectedModuleID - 1] = value; } }
        public int SelectedModuleECTop { get { return moduleECTop[(int)SelectedModuleID - 1]; } set { moduleECTop[(int)SelectedModuleID - 1] = value; } }
        public int SelectedModuleECLeft { get { return moduleECLeft[(int)SelectedModuleID - 1]; } set { moduleECLeft[(int)SelectedModuleID - 1] = value; } }
        public int SelectedModuleECBottom { get { return moduleECBottom[(int)SelectedModuleID - 1]; } set { moduleECBottom[(int)SelectedModuleID - 1] = value; } }
        public int SelectedModuleECRight { get { return moduleECRight[(int)SelectedModuleID - 1]; } set { moduleECRight[(int)SelectedModuleID - 1] = value; } }

        /// <summary>
        /// Starts true; the module Checked handlers clear it only around their own re-check of the
        /// clicked button.
        /// </summary>
        private bool handleEvent = true;
    }
}
