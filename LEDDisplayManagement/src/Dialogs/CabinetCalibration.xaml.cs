/*
 * Shows the current cabinet's calibration settings in three templates: cabinet, module and block.
 * The cabinet section is collapsed and the block section hidden when
 * DeviceInfoHelper.CurrentCabinet reports them as unsupported. On load it reads the calibration
 * data on a BackgroundWorker while a progress bar is shown, and the shared progressBar field marks
 * whether such a read is running until the common completion handler clears it.
 * ReadCalibrationData lets callers request a later reread, either full or block-only, optionally
 * resetting the RGBCC on/off states first. On closing, another worker resets those states, and
 * AdjustWindowHeight sizes the window from the sections that are expanded or visible.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;

using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for CabinetCalibration.xaml
    /// </summary>
    public partial class CabinetCalibration : BasePopupWindow
    {
        /// <summary>
        /// Set once in the constructor from the cabinet's capabilities; every later read and reset
        /// skips the cabinet template when this is false.
        /// </summary>
        private bool isCabinetCalibrationSupported = false;
        /// <summary>
        /// Set once in the constructor; when false, the block template is hidden and is skipped by
        /// every read and reset.
        /// </summary>
        private bool isBlockCalibrationSupported = false;
        /// <summary>
        /// Non-null while a worker-backed read is showing progress; ReadCalibrationData uses it to
        /// decide whether to start a new worker, and bgworker_RunWorkerCompleted closes and clears
        /// it.
        /// </summary>
        private ProgressBar progressBar = null;

        public CabinetCalibration()
        {
            InitializeComponent();

            this.Loaded += CabinetCalibration_Loaded;
            this.Closing += CabinetCalibration_Closing;

            if (DeviceInfoHelper.CurrentCabinet.CabinetRGBCCSupported)
            {
                isCabinetCalibrationSupported = true; ;
            }
            else
            {
                isCabinetCalibrationSupported = false;
                // An unsupported cabinet section stays collapsed, so AdjustWindowHeight counts it
                // at 56 rather than 343.
                cabinetCalibrationTemplate.expanderCabinetCalibration.IsExpanded = false;
            }

            if (DeviceInfoHelper.CurrentCabinet.BlockRGBCCSupported)
            {
                isBlockCalibrationSupported = true;
            }
            else
            {
                isBlockCalibrationSupported = false;
                // The block section is hidden outright rather than collapsed, so
                // AdjustWindowHeight adds nothing for it.
                blockCalibrationTemplate.Visibility = Visibility.Collapsed;
            }

            // Runs after the expand and visibility changes above so the first height already
            // reflects them.
            AdjustWindowHeight();
        }

        private void CabinetCalibration_Loaded(object sender, RoutedEventArgs e)
        {
            if (!isCabinetCalibrationSupported)
            {
                // The expander's arrow is looked up in the visual tree only after loading; hiding
                // it for an unsupported cabinet removes the expand affordance from a section that
                // stays collapsed.
                var arrow = CommonHelper.FindVisualChild<Border>(this.cabinetCalibrationTemplate.expanderCabinetCalibration, "arrow");
                if (arrow != null)
                {
                    arrow.Visibility = Visibility.Collapsed;
                }
            }

            // The title-bar close button from the window template is wired to Close, which raises
            // Closing and so starts the reset worker.
            var closeButton = CommonHelper.FindVisualChild<Button>(this, "btnTitleClose");
            if (closeButton != null)
            {
                closeButton.Click += btnCancel_Click;
            }

            // The progress text comes from the localization table by numeric key;
            // ReadCalibrationData uses the same key.
            progressBar = new ProgressBar(LanguageHelper.GetString(1678), false, null, true);
            if (progressBar != null)
            {
                // The worker is started before ShowProgress; its completion handler closes the
                // progress display and clears the field.
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += bgworker_LoadCalibrationData_DoWork;
                    bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    bgworker.RunWorkerAsync();
                    progressBar.ShowProgress();
                }
            }
        }

        private void CabinetCalibration_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is not cancelled here. The reset runs asynchronously and shares the
            // completion handler, which does nothing unless a progress display is still open.
            using (BackgroundWorker bgworker = new BackgroundWorker())
            {
                bgworker.DoWork += bgworker_Close_DoWork;
                bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                bgworker.RunWorkerAsync();
            }
        }

        private void bgworker_LoadCalibrationData_DoWork(object sender, DoWorkEventArgs e)
        {
            // Each template gets this dialog as its parent before any read.
            this.cabinetCalibrationTemplate.SetParent(this);
            this.moduleCalibrationTemplate.SetParent(this);
            this.blockCalibrationTemplate.SetParent(this);

            if (isCabinetCalibrationSupported)
            {
                this.cabinetCalibrationTemplate.ReadCabinetCalibrationData(DeviceInfoHelper.CurrentCabinet);
            }

            // Module data is read in every case; only the cabinet and block reads depend on the
            // support flags.
            this.moduleCalibrationTemplate.ReadModuleCalibrationData(DeviceInfoHelper.CurrentCabinet);

            if (isBlockCalibrationSupported)
            {
                // On load the block template starts at BLOCK_MODULE_ID_00; later module choices
                // arrive through ReadCalibrationData.
                this.blockCalibrationTemplate.ReadBlockCalibrationData(ManagedModuleID.BLOCK_MODULE_ID_00, DeviceInfoHelper.CurrentCabinet);
            }
        }

        private void bgworker_Close_DoWork(object sender, DoWorkEventArgs e)
        {
            if (isCabinetCalibrationSupported)
            {
                this.cabinetCalibrationTemplate.ResetCabinetRGBCCOnOff();
            }

            // As with the load, the module reset is unconditional, while the cabinet and block
            // resets follow the support flags.
            this.moduleCalibrationTemplate.ResetModuleRGBCCECOnOff();

            if (isBlockCalibrationSupported)
            {
                this.blockCalibrationTemplate.ResetBlockRGBCCOnOff();
            }
        }

        /// <summary>
        /// Shared by the load, reread and close workers; the null check makes a completion after
        /// the bar has already been closed and cleared do nothing.
        /// </summary>
        private void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;                
            }
        }

        /// <summary>
        /// If no read is in progress, starts a worker with the four arguments packed into a list:
        /// readAllCalibrationData true rereads cabinet and module, false rereads only the block for
        /// managedModuleId. If a progress display is already open, only a block-only request is
        /// honoured, and it runs on the calling thread without a worker; a full read or a reset
        /// request is dropped.
        /// </summary>
        public void ReadCalibrationData(ManagedModuleID managedModuleId, DeviceInfo deviceInfoCabinet, bool readAllCalibrationData, bool resetRGBCCOnOff)
        {
            if (progressBar == null)
            {
                progressBar = new ProgressBar(LanguageHelper.GetString(1678), false, null, true);
                if (progressBar != null)
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += bgworker_ReadCalibrationData_DoWork;
                        bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                        // The order must match the casts in bgworker_ReadCalibrationData_DoWork:
                        // index 0 module ID, 1 cabinet info, 2 read-all flag, 3 reset flag.
                        List<object> parameters = new List<object>() { managedModuleId, deviceInfoCabinet, readAllCalibrationData, resetRGBCCOnOff };
                        bgworker.RunWorkerAsync(parameters);
                        progressBar.ShowProgress();
                    }
                }
            }
            else
            {
                if (!readAllCalibrationData && isBlockCalibrationSupported)
                {
                    this.blockCalibrationTemplate.ReadBlockCalibrationData(managedModuleId, deviceInfoCabinet);
                }
            }
        }

        private void bgworker_ReadCalibrationData_DoWork(object sender, DoWorkEventArgs e)
        {
            // Unpacks in the order built by ReadCalibrationData; a different order would make the
            // unboxing casts throw InvalidCastException.
            List<object> parameters = e.Argument as List<object>;
            ManagedModuleID managedModuleId = (ManagedModuleID)parameters[0];
            DeviceInfo deviceInfoCabinet = (DeviceInfo)parameters[1];
            bool readAllCalibrationData = (bool)parameters[2];
            bool resetRGBCCOnOff = (bool)parameters[3];

            // Resetting comes first, so any values read afterwards are taken with the on/off
            // states already reset.
            if (resetRGBCCOnOff)
            {
                if (isCabinetCalibrationSupported)
                {
                    this.cabinetCalibrationTemplate.ResetCabinetRGBCCOnOff();
                }

                this.moduleCalibrationTemplate.ResetModuleRGBCCECOnOff();

                if (isBlockCalibrationSupported)
                {
                    this.blockCalibrationTemplate.ResetBlockRGBCCOnOff();
                }
            }

            // Block-only and full reads are exclusive here: a full reread does not touch the block
            // template, unlike the initial load.
            if (!readAllCalibrationData)
            {
                if (isBlockCalibrationSupported)
                {
                    this.blockCalibrationTemplate.ReadBlockCalibrationData(managedModuleId, deviceInfoCabinet);
                }
            }
            else
            {
                if (isCabinetCalibrationSupported)
                {
                    this.cabinetCalibrationTemplate.ReadCabinetCalibrationData(deviceInfoCabinet);
                }
                this.moduleCalibrationTemplate.ReadModuleCalibrationData(deviceInfoCabinet);
            }
        }

        /// <summary>
        /// Forwards straight to the module template on the calling thread, with no worker or
        /// progress display.
        /// </summary>
        public void ReadModuleCalibrationECData()
        {
            this.moduleCalibrationTemplate.ReadModuleCalibrationECData();
        }

        /// <summary>
        /// Height is a fixed base of 130, plus 343 for each expanded section or 56 for each
        /// collapsed one, with the block section counted only when visible, then capped at
        /// MaxHeight. Example: cabinet expanded, module collapsed and block hidden gives 130 + 343
        /// + 56 = 529.
        /// </summary>
        public void AdjustWindowHeight()
        {
            double height = 130.0;

            if (this.cabinetCalibrationTemplate.expanderCabinetCalibration.IsExpanded)
            {
                height += 343;
            }
            else
            {
                height += 56;
            }

            if (this.moduleCalibrationTemplate.expanderModuleCalibration.IsExpanded)
            {
                height += 343;
            }
            else
            {
                height += 56;
            }

            if (this.blockCalibrationTemplate.Visibility == Visibility.Visible)
            {
                if (this.blockCalibrationTemplate.expanderBlockCalibration.IsExpanded)
                {
                    height += 343;
                }
                else
                {
                    height += 56;
                }
            }

            this.Height = height > this.MaxHeight ? this.MaxHeight : height;
        }

        /// <summary>
        /// Also attached to the title-bar close button in CabinetCalibration_Loaded, so both routes
        /// go through Close and the Closing reset.
        /// </summary>
        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
