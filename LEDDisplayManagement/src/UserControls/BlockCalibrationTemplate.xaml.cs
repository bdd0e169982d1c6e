/*
 * Edits the per-block colour gain calibration of one module of an LED cabinet. For each of twelve
 * blocks it keeps two sets, High and Low, of nine gains named RR through BB, which
 * ReadBlockCalibrationData copies into private fields. The toggle buttons and the block-ID box
 * pick SelectedBlockID, and the SelectedBlock properties route reads and writes to that block's
 * fields so the spinners can be refilled. Each spinner change marks its colour row and calls
 * applyNowHigh or applyNowLow, which send all nine values through a reused BackgroundWorker and
 * store them once the controller accepts them. ReadBlockCalibrationData must run before any apply
 * or reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;

using System.Windows.Threading;

using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.PublicData;
using LEDDisplayManagement.UserControls;
using LEDDisplayManagement.ViewModel;
using System.Threading;
using LEDDisplayManagement.MessageBox;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for BlockCalibrationTemplate.xaml
    /// </summary>
    public partial class BlockCalibrationTemplate : UserControl
    {
        /// <summary>
        /// Sink for the SelectedBlock setters. When SelectedBlockID is BlockIDNone or any value
        /// outside BlockID1 to BlockID12, a write lands here instead of in a block field, so no
        /// block's stored calibration changes.
        /// </summary>
        int unused = 0;
        /// <summary>
        /// Set only while a diagonal handler (RR, GG or BB) is calling the other two diagonal
        /// handlers of the same set. Those calls then take their notification branch and shift
        /// their own spinner instead of propagating again. The flag is shared by the High and Low
        /// handlers and is reset to false right after the two calls.
        /// </summary>
        bool isNotification = false;

        /// <summary>
        /// Dialog passed to SetParent, stored as given.
        /// </summary>
        Dialogs.CabinetCalibration parentWindow;
        readonly List<DeviceInfo> allCabinets = new List<DeviceInfo>();
        /// <summary>
        /// Progress dialog opened by the apply, reset and reset-all buttons.
        /// bgworker_RunWorkerCompleted closes it and sets the reference back to null. A new click
        /// replaces the reference with a freshly built dialog.
        /// </summary>
        Dialogs.ProgressBar progressBar;
        /// <summary>
        /// Cabinet whose calibration is shown, set by ReadBlockCalibrationData. Its IPAddress,
        /// ZoneId and SetId, together with the address of DeviceInfoHelper.CurrentSBox, address
        /// every read, write and reset. It starts null, so an apply or reset before the first load
        /// ends in a NullReferenceException. The apply workers catch it and show their failure
        /// message, while the reset workers report it through e.Error.
        /// </summary>
        DeviceInfo currentCabinet = null;
        /// <summary>
        /// High set: one field per block (1 to 12) and per gain, 108 in all. Within a block the
        /// nine gains run RR, RG, RB, GR, GG, GB, BR, BG, BB. This is the order of the argument
        /// list built in applyNowHigh and of slots 4 to 12 of the array sent to SetCalibrationData.
        /// The fields are filled by ReadBlockCalibrationData and updated row by row after a
        /// successful apply.
        /// </summary>
        int block1RRHigh = 0, block1RGHigh = 0, block1RBHigh = 0;
        int block1GRHigh = 0, block1GGHigh = 0, block1GBHigh = 0;
        int block1BRHigh = 0, block1BGHigh = 0, block1BBHigh = 0;
        int block2RRHigh = 0, block2RGHigh = 0, block2RBHigh = 0;
        int block2GRHigh = 0, block2GGHigh = 0, block2GBHigh = 0;
        int block2BRHigh = 0, block2BGHigh = 0, block2BBHigh = 0;
        int block3RRHigh = 0, block3RGHigh = 0, block3RBHigh = 0;
        int block3GRHigh = 0, block3GGHigh = 0, block3GBHigh = 0;
        int block3BRHigh = 0, block3BGHigh = 0, block3BBHigh = 0;
        int block4RRHigh = 0, block4RGHigh = 0, block4RBHigh = 0;
        int block4GRHigh = 0, block4GGHigh = 0, block4GBHigh = 0;
        int block4BRHigh = 0, block4BGHigh = 0, block4BBHigh = 0;
        int block5RRHigh = 0, block5RGHigh = 0, block5RBHigh = 0;
        int block5GRHigh = 0, block5GGHigh = 0, block5GBHigh = 0;
        int block5BRHigh = 0, block5BGHigh = 0, block5BBHigh = 0;
        int block6RRHigh = 0, block6RGHigh = 0, block6RBHigh = 0;
        int block6GRHigh = 0, block6GGHigh = 0, block6GBHigh = 0;
        int block6BRHigh = 0, block6BGHigh = 0, block6BBHigh = 0;
        int block7RRHigh = 0, block7RGHigh = 0, block7RBHigh = 0;
        int block7GRHigh = 0, block7GGHigh = 0, block7GBHigh = 0;
        int block7BRHigh = 0, block7BGHigh = 0, block7BBHigh = 0;
        int block8RRHigh = 0, block8RGHigh = 0, block8RBHigh = 0;
        int block8GRHigh = 0, block8GGHigh = 0, block8GBHigh = 0;
        int block8BRHigh = 0, block8BGHigh = 0, block8BBHigh = 0;
        int block9RRHigh = 0, block9RGHigh = 0, block9RBHigh = 0;
        int block9GRHigh = 0, block9GGHigh = 0, block9GBHigh = 0;
        int block9BRHigh = 0, block9BGHigh = 0, block9BBHigh = 0;
        int block10RRHigh = 0, block10RGHigh = 0, block10RBHigh = 0;
        int block10GRHigh = 0, block10GGHigh = 0, block10GBHigh = 0;
        int block10BRHigh = 0, block10BGHigh = 0, block10BBHigh = 0;
        int block11RRHigh = 0, block11RGHigh = 0, block11RBHigh = 0;
        int block11GRHigh = 0, block11GGHigh = 0, block11GBHigh = 0;
        int block11BRHigh = 0, block11BGHigh = 0, block11BBHigh = 0;
        int block12RRHigh = 0, block12RGHigh = 0, block12RBHigh = 0;
        int block12GRHigh = 0, block12GGHigh = 0, block12GBHigh = 0;
        int block12BRHigh = 0, block12BGHigh = 0, block12BBHigh = 0;

        /// <summary>
        /// Low set, laid out like the High fields: 108 values in the same per-block order.
        /// ReadBlockCalibrationData fills them, and bgworker_ApplyRGBLow_DoWork updates them after
        /// the controller accepts a write.
        /// </summary>
        int block1RRLow = 0, block1RGLow = 0, block1RBLow = 0;
        int block1GRLow = 0, block1GGLow = 0, block1GBLow = 0;
        int block1BRLow = 0, block1BGLow = 0, block1BBLow = 0;
        int block2RRLow = 0, block2RGLow = 0, block2RBLow = 0;
        int block2GRLow = 0, block2GGLow = 0, block2GBLow = 0;
        int block2BRLow = 0, block2BGLow = 0, block2BBLow = 0;
        int block3RRLow = 0, block3RGLow = 0, block3RBLow = 0;
        int block3GRLow = 0, block3GGLow = 0, block3GBLow = 0;
        int block3BRLow = 0, block3BGLow = 0, block3BBLow = 0;
        int block4RRLow = 0, block4RGLow = 0, block4RBLow = 0;
        int block4GRLow = 0, block4GGLow = 0, block4GBLow = 0;
        int block4BRLow = 0, block4BGLow = 0, block4BBLow = 0;
        int block5RRLow = 0, block5RGLow = 0, block5RBLow = 0;
        int block5GRLow = 0, block5GGLow = 0, block5GBLow = 0;
        int block5BRLow = 0, block5BGLow = 0, block5BBLow = 0;
        int block6RRLow = 0, block6RGLow = 0, block6RBLow = 0;
        int block6GRLow = 0, block6GGLow = 0, block6GBLow = 0;
        int block6BRLow = 0, block6BGLow = 0, block6BBLow = 0;
        int block7RRLow = 0, block7RGLow = 0, block7RBLow = 0;
        int block7GRLow = 0, block7GGLow = 0, block7GBLow = 0;
        int block7BRLow = 0, block7BGLow = 0, block7BBLow = 0;
        int block8RRLow = 0, block8RGLow = 0, block8RBLow = 0;
        int block8GRLow = 0, block8GGLow = 0, block8GBLow = 0;
        int block8BRLow = 0, block8BGLow = 0, block8BBLow = 0;
        int block9RRLow = 0, block9RGLow = 0, block9RBLow = 0;
        int block9GRLow = 0, block9GGLow = 0, block9GBLow = 0;
        int block9BRLow = 0, block9BGLow = 0, block9BBLow = 0;
        int block10RRLow = 0, block10RGLow = 0, block10RBLow = 0;
        int block10GRLow = 0, block10GGLow = 0, block10GBLow = 0;
        int block10BRLow = 0, block10BGLow = 0, block10BBLow = 0;
        int block11RRLow = 0, block11RGLow = 0, block11RBLow = 0;
        int block11GRLow = 0, block11GGLow = 0, block11GBLow = 0;
        int block11BRLow = 0, block11BGLow = 0, block11BBLow = 0;
        int block12RRLow = 0, block12RGLow = 0, block12RBLow = 0;
        int block12GRLow = 0, block12GGLow = 0, block12GBLow = 0;
        int block12BRLow = 0, block12BGLow = 0, block12BBLow = 0;

        /// <summary>
        /// Dirty flags for the colour rows of the High set. The R flag covers RR, RG and RB, the G
        /// flag covers GR, GG and GB, and the B flag covers BR, BG and BB. The spinner handlers set
        /// them on the UI thread. bgworker_ApplyRGBHigh_DoWork reads and clears them through
        /// Dispatcher.Invoke and sends one write for each flag that was set.
        /// </summary>
        bool rValueChangedHigh = false;
        bool gValueChangedHigh = false;
        bool bValueChangedHigh = false;
        /// <summary>
        /// The same three row flags for the Low set, consumed by bgworker_ApplyRGBLow_DoWork.
        /// </summary>
        bool rValueChangedLow = false;
        bool gValueChangedLow = false;
        bool bValueChangedLow = false;

        /// <summary>
        /// Long-lived worker for the High live apply. It is reused for every send, so its IsBusy
        /// tells applyNowHigh whether a send is still running. The Low worker below does the same
        /// for the Low set. The wait worker started by btnApply_Click polls both of them.
        /// </summary>
        BackgroundWorker backgroundWorkerApplyNowHigh = new BackgroundWorker();
        BackgroundWorker backgroundWorkerApplyNowLow = new BackgroundWorker();

        #region Constructor
        /// <summary>
        /// Builds the XAML tree, then shows 0 in all eighteen spinners and 1 in the block-ID box.
        /// No block data exists until ReadBlockCalibrationData runs, and until then every block
        /// field is 0.
        /// </summary>
        public BlockCalibrationTemplate()
        {
            InitializeComponent();

            // Chained assignment gives the three spinners of each row the same text. The text is
            // "0", the form int.Parse expects when the apply path reads it back.
            spinnerRRHigh.SpinnerValue = spinnerRGHigh.SpinnerValue = spinnerRBHigh.SpinnerValue = "0";
            spinnerGRHigh.SpinnerValue = spinnerGGHigh.SpinnerValue = spinnerGBHigh.SpinnerValue = "0";
            spinnerBRHigh.SpinnerValue = spinnerBGHigh.SpinnerValue = spinnerBBHigh.SpinnerValue = "0";

            spinnerRRLow.SpinnerValue = spinnerRGLow.SpinnerValue = spinnerRBLow.SpinnerValue = "0";
            spinnerGRLow.SpinnerValue = spinnerGGLow.SpinnerValue = spinnerGBLow.SpinnerValue = "0";
            spinnerBRLow.SpinnerValue = spinnerBGLow.SpinnerValue = spinnerBBLow.SpinnerValue = "0";

            // InvariantCulture keeps the digits free of locale formatting, matching every other
            // write to this box.
            this.tbBlockID.Text = 1.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion

        #region SetParent
        /// <summary>
        /// Only stores the owning dialog; it neither loads data nor touches the UI.
        /// </summary>
        public void SetParent(Dialogs.CabinetCalibration parent)
        {
            parentWindow = parent;
        }
        #endregion

        /// <summary>
        /// Refreshes only currentCabinet.BlockRGBCC. It first issues the
        /// CabinetBlockRGBCC_GetSwitch query for the cabinet, then reads the wrapper's cabinet data
        /// for the same four addresses and copies the flag across. currentCabinet must already be
        /// set by ReadBlockCalibrationData. Nothing here catches exceptions, so a null cabinet or a
        /// wrapper error reaches the caller.
        /// </summary>
        public void ResetBlockRGBCCOnOff()
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper instance = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // The query's return value is not read. The on/off state is read back by the
            // GetCabinetData call that follows, using the same S-box address, cabinet address,
            // zone and set.
            instance.GetCabinetSetting(ManagedCabinetSettingCommand.CabinetBlockRGBCC_GetSwitch,
                 LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                 currentCabinet.ZoneId, currentCabinet.SetId);

            //update the RGBCC on/off status
            ManagedCabinetData cabinetResult = instance.GetCabinetData(LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                currentCabinet.ZoneId, currentCabinet.SetId);
            // When the wrapper returns no data, the cabinet keeps the BlockRGBCC value it already
            // had.
            if (cabinetResult != null)
            {
                currentCabinet.BlockRGBCC = cabinetResult.BlockRGBCC;
            }
        }


        /// <summary>
        /// Function : ReadBlockCalibrationData
        /// Descp    : Read the block calibration data from the controller
        /// </summary>
        /// <param name="deviceInfoCabinet"></param>
        public void ReadBlockCalibrationData(ManagedModuleID managedModuleId, DeviceInfo deviceInfoCabinet)
        {
            // The wrapper call and all the copying sit in one try block. A wrapper exception, a
            // null result or a null deviceInfoCabinet all end in the same "Failed to load data."
            // message, and the spinners are left as they were. SelectedModuleID and currentCabinet
            // keep the values assigned before the failure. The reset workers call this method on a
            // worker thread, so every UI change below goes through Dispatcher.Invoke.
            try
            {
                // Module and cabinet are stored first because the apply and reset workers later
                // read SelectedModuleID and currentCabinet to address their writes.
                this.SelectedModuleID = managedModuleId;

                this.currentCabinet = deviceInfoCabinet;

                //Get RGB Settings
                ManagedBlockCalibrationData blockCalibrationData = null;
                // One call returns every gain of the module, 216 values (12 blocks, 9 gains, High
                // and Low). The data comes from the cabinet reached through the CurrentSBox
                // address, the cabinet address, the zone and the set. A null result makes the
                // first field copy below throw, which the catch turns into the load-failure
                // message.
                blockCalibrationData = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().
                    GetBlockCalibrationData(LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                    currentCabinet.ZoneId, currentCabinet.SetId, this.SelectedModuleID);

                // Plain field copies: each m_nBlockN..High member goes to the matching
                // blockN..High field. For example, block 3's GB High value ends up in
                // block3GBHigh, read later through SelectedBlockGBHigh when BlockID3 is selected.
                block1RRHigh = blockCalibrationData.m_nBlock1RRHigh;
                block1RGHigh = blockCalibrationData.m_nBlock1RGHigh;
                block1RBHigh = blockCalibrationData.m_nBlock1RBHigh;
                block1GRHigh = blockCalibrationData.m_nBlock1GRHigh;
                block1GGHigh = blockCalibrationData.m_nBlock1GGHigh;
                block1GBHigh = blockCalibrationData.m_nBlock1GBHigh;
                block1BRHigh = blockCalibrationData.m_nBlock1BRHigh;
                block1BGHigh = blockCalibrationData.m_nBlock1BGHigh;
                block1BBHigh = blockCalibrationData.m_nBlock1BBHigh;
                block2RRHigh = blockCalibrationData.m_nBlock2RRHigh;
                block2RGHigh = blockCalibrationData.m_nBlock2RGHigh;
                block2RBHigh = blockCalibrationData.m_nBlock2RBHigh;
                block2GRHigh = blockCalibrationData.m_nBlock2GRHigh;
                block2GGHigh = blockCalibrationData.m_nBlock2GGHigh;
                block2GBHigh = blockCalibrationData.m_nBlock2GBHigh;
                block2BRHigh = blockCalibrationData.m_nBlock2BRHigh;
                block2BGHigh = blockCalibrationData.m_nBlock2BGHigh;
                block2BBHigh = blockCalibrationData.m_nBlock2BBHigh;
                block3RRHigh = blockCalibrationData.m_nBlock3RRHigh;
                block3RGHigh = blockCalibrationData.m_nBlock3RGHigh;
                block3RBHigh = blockCalibrationData.m_nBlock3RBHigh;
                block3GRHigh = blockCalibrationData.m_nBlock3GRHigh;
                block3GGHigh = blockCalibrationData.m_nBlock3GGHigh;
                block3GBHigh = blockCalibrationData.m_nBlock3GBHigh;
                block3BRHigh = blockCalibrationData.m_nBlock3BRHigh;
                block3BGHigh = blockCalibrationData.m_nBlock3BGHigh;
                block3BBHigh = blockCalibrationData.m_nBlock3BBHigh;
                block4RRHigh = blockCalibrationData.m_nBlock4RRHigh;
                block4RGHigh = blockCalibrationData.m_nBlock4RGHigh;
                block4RBHigh = blockCalibrationData.m_nBlock4RBHigh;
                block4GRHigh = blockCalibrationData.m_nBlock4GRHigh;
                block4GGHigh = blockCalibrationData.m_nBlock4GGHigh;
                block4GBHigh = blockCalibrationData.m_nBlock4GBHigh;
                block4BRHigh = blockCalibrationData.m_nBlock4BRHigh;
                block4BGHigh = blockCalibrationData.m_nBlock4BGHigh;
                block4BBHigh = blockCalibrationData.m_nBlock4BBHigh;
                block5RRHigh = blockCalibrationData.m_nBlock5RRHigh;
                block5RGHigh = blockCalibrationData.m_nBlock5RGHigh;
                block5RBHigh = blockCalibrationData.m_nBlock5RBHigh;
                block5GRHigh = blockCalibrationData.m_nBlock5GRHigh;
                block5GGHigh = blockCalibrationData.m_nBlock5GGHigh;
                block5GBHigh = blockCalibrationData.m_nBlock5GBHigh;
                block5BRHigh = blockCalibrationData.m_nBlock5BRHigh;
                block5BGHigh = blockCalibrationData.m_nBlock5BGHigh;
                block5BBHigh = blockCalibrationData.m_nBlock5BBHigh;
                block6RRHigh = blockCalibrationData.m_nBlock6RRHigh;
                block6RGHigh = blockCalibrationData.m_nBlock6RGHigh;
                block6RBHigh = blockCalibrationData.m_nBlock6RBHigh;
                block6GRHigh = blockCalibrationData.m_nBlock6GRHigh;
                block6GGHigh = blockCalibrationData.m_nBlock6GGHigh;
                block6GBHigh = blockCalibrationData.m_nBlock6GBHigh;
                block6BRHigh = blockCalibrationData.m_nBlock6BRHigh;
                block6BGHigh = blockCalibrationData.m_nBlock6BGHigh;
                block6BBHigh = blockCalibrationData.m_nBlock6BBHigh;
                block7RRHigh = blockCalibrationData.m_nBlock7RRHigh;
                block7RGHigh = blockCalibrationData.m_nBlock7RGHigh;
                block7RBHigh = blockCalibrationData.m_nBlock7RBHigh;
                block7GRHigh = blockCalibrationData.m_nBlock7GRHigh;
                block7GGHigh = blockCalibrationData.m_nBlock7GGHigh;
                block7GBHigh = blockCalibrationData.m_nBlock7GBHigh;
                block7BRHigh = blockCalibrationData.m_nBlock7BRHigh;
                block7BGHigh = blockCalibrationData.m_nBlock7BGHigh;
                block7BBHigh = blockCalibrationData.m_nBlock7BBHigh;
                block8RRHigh = blockCalibrationData.m_nBlock8RRHigh;
                block8RGHigh = blockCalibrationData.m_nBlock8RGHigh;
                block8RBHigh = blockCalibrationData.m_nBlock8RBHigh;
                block8GRHigh = blockCalibrationData.m_nBlock8GRHigh;
                block8GGHigh = blockCalibrationData.m_nBlock8GGHigh;
                block8GBHigh = blockCalibrationData.m_nBlock8GBHigh;
                block8BRHigh = blockCalibrationData.m_nBlock8BRHigh;
                block8BGHigh = blockCalibrationData.m_nBlock8BGHigh;
                block8BBHigh = blockCalibrationData.m_nBlock8BBHigh;
                block9RRHigh = blockCalibrationData.m_nBlock9RRHigh;
                block9RGHigh = blockCalibrationData.m_nBlock9RGHigh;
                block9RBHigh = blockCalibrationData.m_nBlock9RBHigh;
                block9GRHigh = blockCalibrationData.m_nBlock9GRHigh;
                block9GGHigh = blockCalibrationData.m_nBlock9GGHigh;
                block9GBHigh = blockCalibrationData.m_nBlock9GBHigh;
                block9BRHigh = blockCalibrationData.m_nBlock9BRHigh;
                block9BGHigh = blockCalibrationData.m_nBlock9BGHigh;
                block9BBHigh = blockCalibrationData.m_nBlock9BBHigh;
                block10RRHigh = blockCalibrationData.m_nBlock10RRHigh;
                block10RGHigh = blockCalibrationData.m_nBlock10RGHigh;
                block10RBHigh = blockCalibrationData.m_nBlock10RBHigh;
                block10GRHigh = blockCalibrationData.m_nBlock10GRHigh;
                block10GGHigh = blockCalibrationData.m_nBlock10GGHigh;
                block10GBHigh = blockCalibrationData.m_nBlock10GBHigh;
                block10BRHigh = blockCalibrationData.m_nBlock10BRHigh;
                block10BGHigh = blockCalibrationData.m_nBlock10BGHigh;
                block10BBHigh = blockCalibrationData.m_nBlock10BBHigh;
                block11RRHigh = blockCalibrationData.m_nBlock11RRHigh;
                block11RGHigh = blockCalibrationData.m_nBlock11RGHigh;
                block11RBHigh = blockCalibrationData.m_nBlock11RBHigh;
                block11GRHigh = blockCalibrationData.m_nBlock11GRHigh;
                block11GGHigh = blockCalibrationData.m_nBlock11GGHigh;
                block11GBHigh = blockCalibrationData.m_nBlock11GBHigh;
                block11BRHigh = blockCalibrationData.m_nBlock11BRHigh;
                block11BGHigh = blockCalibrationData.m_nBlock11BGHigh;
                block11BBHigh = blockCalibrationData.m_nBlock11BBHigh;
                block12RRHigh = blockCalibrationData.m_nBlock12RRHigh;
                block12RGHigh = blockCalibrationData.m_nBlock12RGHigh;
                block12RBHigh = blockCalibrationData.m_nBlock12RBHigh;
                block12GRHigh = blockCalibrationData.m_nBlock12GRHigh;
                block12GGHigh = blockCalibrationData.m_nBlock12GGHigh;
                block12GBHigh = blockCalibrationData.m_nBlock12GBHigh;
                block12BRHigh = blockCalibrationData.m_nBlock12BRHigh;
                block12BGHigh = blockCalibrationData.m_nBlock12BGHigh;
                block12BBHigh = blockCalibrationData.m_nBlock12BBHigh;

                // Low values are copied the same way. Both sets are complete before the UI is
                // touched, so the refresh below never shows a half-loaded module.
                block1RRLow = blockCalibrationData.m_nBlock1RRLow;
                block1RGLow = blockCalibrationData.m_nBlock1RGLow;
                block1RBLow = blockCalibrationData.m_nBlock1RBLow;
                block1GRLow = blockCalibrationData.m_nBlock1GRLow;
                block1GGLow = blockCalibrationData.m_nBlock1GGLow;
                block1GBLow = blockCalibrationData.m_nBlock1GBLow;
                block1BRLow = blockCalibrationData.m_nBlock1BRLow;
                block1BGLow = blockCalibrationData.m_nBlock1BGLow;
                block1BBLow = blockCalibrationData.m_nBlock1BBLow;
                block2RRLow = blockCalibrationData.m_nBlock2RRLow;
                block2RGLow = blockCalibrationData.m_nBlock2RGLow;
                block2RBLow = blockCalibrationData.m_nBlock2RBLow;
                block2GRLow = blockCalibrationData.m_nBlock2GRLow;
                block2GGLow = blockCalibrationData.m_nBlock2GGLow;
                block2GBLow = blockCalibrationData.m_nBlock2GBLow;
                block2BRLow = blockCalibrationData.m_nBlock2BRLow;
                block2BGLow = blockCalibrationData.m_nBlock2BGLow;
                block2BBLow = blockCalibrationData.m_nBlock2BBLow;
                block3RRLow = blockCalibrationData.m_nBlock3RRLow;
                block3RGLow = blockCalibrationData.m_nBlock3RGLow;
                block3RBLow = blockCalibrationData.m_nBlock3RBLow;
                block3GRLow = blockCalibrationData.m_nBlock3GRLow;
                block3GGLow = blockCalibrationData.m_nBlock3GGLow;
                block3GBLow = blockCalibrationData.m_nBlock3GBLow;
                block3BRLow = blockCalibrationData.m_nBlock3BRLow;
                block3BGLow = blockCalibrationData.m_nBlock3BGLow;
                block3BBLow = blockCalibrationData.m_nBlock3BBLow;
                block4RRLow = blockCalibrationData.m_nBlock4RRLow;
                block4RGLow = blockCalibrationData.m_nBlock4RGLow;
                block4RBLow = blockCalibrationData.m_nBlock4RBLow;
                block4GRLow = blockCalibrationData.m_nBlock4GRLow;
                block4GGLow = blockCalibrationData.m_nBlock4GGLow;
                block4GBLow = blockCalibrationData.m_nBlock4GBLow;
                block4BRLow = blockCalibrationData.m_nBlock4BRLow;
                block4BGLow = blockCalibrationData.m_nBlock4BGLow;
                block4BBLow = blockCalibrationData.m_nBlock4BBLow;
                block5RRLow = blockCalibrationData.m_nBlock5RRLow;
                block5RGLow = blockCalibrationData.m_nBlock5RGLow;
                block5RBLow = blockCalibrationData.m_nBlock5RBLow;
                block5GRLow = blockCalibrationData.m_nBlock5GRLow;
                block5GGLow = blockCalibrationData.m_nBlock5GGLow;
                block5GBLow = blockCalibrationData.m_nBlock5GBLow;
                block5BRLow = blockCalibrationData.m_nBlock5BRLow;
                block5BGLow = blockCalibrationData.m_nBlock5BGLow;
                block5BBLow = blockCalibrationData.m_nBlock5BBLow;
                block6RRLow = blockCalibrationData.m_nBlock6RRLow;
                block6RGLow = blockCalibrationData.m_nBlock6RGLow;
                block6RBLow = blockCalibrationData.m_nBlock6RBLow;
                block6GRLow = blockCalibrationData.m_nBlock6GRLow;
                block6GGLow = blockCalibrationData.m_nBlock6GGLow;
                block6GBLow = blockCalibrationData.m_nBlock6GBLow;
                block6BRLow = blockCalibrationData.m_nBlock6BRLow;
                block6BGLow = blockCalibrationData.m_nBlock6BGLow;
                block6BBLow = blockCalibrationData.m_nBlock6BBLow;
                block7RRLow = blockCalibrationData.m_nBlock7RRLow;
                block7RGLow = blockCalibrationData.m_nBlock7RGLow;
                block7RBLow = blockCalibrationData.m_nBlock7RBLow;
                block7GRLow = blockCalibrationData.m_nBlock7GRLow;
                block7GGLow = blockCalibrationData.m_nBlock7GGLow;
                block7GBLow = blockCalibrationData.m_nBlock7GBLow;
                block7BRLow = blockCalibrationData.m_nBlock7BRLow;
                block7BGLow = blockCalibrationData.m_nBlock7BGLow;
                block7BBLow = blockCalibrationData.m_nBlock7BBLow;
                block8RRLow = blockCalibrationData.m_nBlock8RRLow;
                block8RGLow = blockCalibrationData.m_nBlock8RGLow;
                block8RBLow = blockCalibrationData.m_nBlock8RBLow;
                block8GRLow = blockCalibrationData.m_nBlock8GRLow;
                block8GGLow = blockCalibrationData.m_nBlock8GGLow;
                block8GBLow = blockCalibrationData.m_nBlock8GBLow;
                block8BRLow = blockCalibrationData.m_nBlock8BRLow;
                block8BGLow = blockCalibrationData.m_nBlock8BGLow;
                block8BBLow = blockCalibrationData.m_nBlock8BBLow;
                block9RRLow = blockCalibrationData.m_nBlock9RRLow;
                block9RGLow = blockCalibrationData.m_nBlock9RGLow;
                block9RBLow = blockCalibrationData.m_nBlock9RBLow;
                block9GRLow = blockCalibrationData.m_nBlock9GRLow;
                block9GGLow = blockCalibrationData.m_nBlock9GGLow;
                block9GBLow = blockCalibrationData.m_nBlock9GBLow;
                block9BRLow = blockCalibrationData.m_nBlock9BRLow;
                block9BGLow = blockCalibrationData.m_nBlock9BGLow;
                block9BBLow = blockCalibrationData.m_nBlock9BBLow;
                block10RRLow = blockCalibrationData.m_nBlock10RRLow;
                block10RGLow = blockCalibrationData.m_nBlock10RGLow;
                block10RBLow = blockCalibrationData.m_nBlock10RBLow;
                block10GRLow = blockCalibrationData.m_nBlock10GRLow;
                block10GGLow = blockCalibrationData.m_nBlock10GGLow;
                block10GBLow = blockCalibrationData.m_nBlock10GBLow;
                block10BRLow = blockCalibrationData.m_nBlock10BRLow;
                block10BGLow = blockCalibrationData.m_nBlock10BGLow;
                block10BBLow = blockCalibrationData.m_nBlock10BBLow;
                block11RRLow = blockCalibrationData.m_nBlock11RRLow;
                block11RGLow = blockCalibrationData.m_nBlock11RGLow;
                block11RBLow = blockCalibrationData.m_nBlock11RBLow;
                block11GRLow = blockCalibrationData.m_nBlock11GRLow;
                block11GGLow = blockCalibrationData.m_nBlock11GGLow;
                block11GBLow = blockCalibrationData.m_nBlock11GBLow;
                block11BRLow = blockCalibrationData.m_nBlock11BRLow;
                block11BGLow = blockCalibrationData.m_nBlock11BGLow;
                block11BBLow = blockCalibrationData.m_nBlock11BBLow;
                block12RRLow = blockCalibrationData.m_nBlock12RRLow;
                block12RGLow = blockCalibrationData.m_nBlock12RGLow;
                block12RBLow = blockCalibrationData.m_nBlock12RBLow;
                block12GRLow = blockCalibrationData.m_nBlock12GRLow;
                block12GGLow = blockCalibrationData.m_nBlock12GGLow;
                block12GBLow = blockCalibrationData.m_nBlock12GBLow;
                block12BRLow = blockCalibrationData.m_nBlock12BRLow;
                block12BGLow = blockCalibrationData.m_nBlock12BGLow;
                block12BBLow = blockCalibrationData.m_nBlock12BBLow;

                // Make changes to UI
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Dropping to BlockIDNone first makes every SelectedBlock getter return 0
                    // until a block is chosen again. UpdateUIControls treats None like block 1 and
                    // checks tgbtnS1, so after any reload the first button is the checked one.
                    this.SelectedBlockID = ManagedBlockID.BlockIDNone;
                    this.UpdateUIControls();
                    // The spinners are filled from the SelectedBlock getters, so what they show
                    // depends on SelectedBlockID as it stands when this line runs.
                    this.UpdateUIValues();
                }));
            }
            catch
            {
                // Make changes to UI
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Shown through the dispatcher because this method may be running on a reset
                    // worker rather than the UI thread.
                    LEDMessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}",
                        "Failed to load data."));
                }));
            }
        }

        /// <summary>
        /// This method is used to update the UI controls
        /// </summary>
        private void UpdateUIControls()
        {
            // All twelve buttons are cleared before one is set. Exactly one ends checked for None
            // and for IDs 1 to 12, and none ends checked for any other value.
            this.tgbtnS1.IsChecked = this.tgbtnS2.IsChecked = this.tgbtnS3.IsChecked = this.tgbtnS4.IsChecked = this.tgbtnS5.IsChecked = this.tgbtnS6.IsChecked = false;
            this.tgbtnS7.IsChecked = this.tgbtnS8.IsChecked = this.tgbtnS9.IsChecked = this.tgbtnS10.IsChecked = this.tgbtnS11.IsChecked = this.tgbtnS12.IsChecked = false;

            switch (this.SelectedBlockID)
            {
                // BlockIDNone falls through to the block 1 case, so the first button is checked
                // even when no block is selected.
                case ManagedBlockID.BlockIDNone:
                case ManagedBlockID.BlockID1:
                    this.tgbtnS1.IsChecked = true;
                    break;
                case ManagedBlockID.BlockID2:
                    this.tgbtnS2.IsChecked = true;
                    break;
                case ManagedBlockID.BlockID3:
                    this.tgbtnS3.IsChecked = true;
                    break;
                case ManagedBlockID.BlockID4:
                    this.tgbtnS4.IsChecked = true;
                    break;
                case ManagedBlockID.BlockID5:
                    this.tgbtnS5.IsChecked = true;
                    break;
                case ManagedBlockID.BlockID6:
                    this.tgbtnS6.IsChecked = true;
                    break;
                case ManagedBlockID.BlockID7:
                    this.tgbtnS7.IsChecked = true;
                    break;
                case ManagedBlockID.BlockID8:
                    this.tgbtnS8.IsChecked = true;
                    break;
                case ManagedBlockID.BlockID9:
                    this.tgbtnS9.IsChecked = true;
                    break;
                case ManagedBlockID.BlockID10:
                    this.tgbtnS10.IsChecked = true;
                    break;
                case ManagedBlockID.BlockID11:
                    this.tgbtnS11.IsChecked = true;
                    break;
                case ManagedBlockID.BlockID12:
                    this.tgbtnS12.IsChecked = true;
                    break;
                // An ID outside None and 1 to 12 leaves all twelve buttons cleared.
                default:
                    break;
            }
        }

        /// <summary>
        /// This method is used to update the UI values
        /// </summary>
        private void UpdateUIValues()
        {
            // Update the controls with the value
            this.spinnerRRHigh.SpinnerValue = this.SelectedBlockRRHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerRGHigh.SpinnerValue = this.SelectedBlockRGHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerRBHigh.SpinnerValue = this.SelectedBlockRBHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerGRHigh.SpinnerValue = this.SelectedBlockGRHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerGGHigh.SpinnerValue = this.SelectedBlockGGHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerGBHigh.SpinnerValue = this.SelectedBlockGBHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerBRHigh.SpinnerValue = this.SelectedBlockBRHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerBGHigh.SpinnerValue = this.SelectedBlockBGHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerBBHigh.SpinnerValue = this.SelectedBlockBBHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // The Low spinners follow the same pattern. Each value is written as invariant-culture
            // integer text, the form applyNowHigh and applyNowLow parse back with int.Parse.
            this.spinnerRRLow.SpinnerValue = this.SelectedBlockRRLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerRGLow.SpinnerValue = this.SelectedBlockRGLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerRBLow.SpinnerValue = this.SelectedBlockRBLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerGRLow.SpinnerValue = this.SelectedBlockGRLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerGGLow.SpinnerValue = this.SelectedBlockGGLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerGBLow.SpinnerValue = this.SelectedBlockGBLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerBRLow.SpinnerValue = this.SelectedBlockBRLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerBGLow.SpinnerValue = this.SelectedBlockBGLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
            this.spinnerBBLow.SpinnerValue = this.SelectedBlockBBLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// This method is used to indicate that the process of setting/resetting data has completed
        /// </summary>
        private void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Close the progress bar
            if (this.progressBar != null)
            {
                // Closes the dialog opened by whichever button started this worker. Clearing the
                // reference stops a later completion from closing the same dialog twice.
                this.progressBar.CloseProgress();
                this.progressBar = null;
            }
            // e.Error is set when the DoWork handler threw. For the reset workers that includes a
            // failing SetCalibrationData call, since they have no catch of their own.
            // BackgroundWorker raises this event on the thread that called RunWorkerAsync, here
            // the UI thread of a click handler, so the message box can be shown directly.
            if (e.Error != null)
            {
                MessageBox.LEDMessageBox.Show(e.Error.Message);
            }
        }

        #region Selected Cabinet Getter and Setter
        /// <summary>
        /// Block whose values the spinners show and whose fields the SelectedBlock properties read
        /// and write. It is set by the toggle-button handlers, Increment, Decrement and
        /// ReadBlockCalibrationData. The apply workers switch it briefly on the UI thread to store
        /// confirmed values into the block that was sent.
        /// </summary>
        public ManagedBlockID SelectedBlockID { get; set; }
        /// <summary>
        /// Module whose blocks are edited. It is set by ReadBlockCalibrationData and placed in
        /// every write and reset array sent to the wrapper.
        /// </summary>
        public ManagedModuleID SelectedModuleID { get; set; }
        #endregion
        #region ToggleButton Cabinet Event Methods

        /// <summary>
        /// Selecting block 1. It records the ID, shows the ID's numeric value in tbBlockID and
        /// releases the other eleven buttons. It then enables every spinner and both reset buttons,
        /// lets the linked check boxes lock the off-diagonal spinners again, and finally loads
        /// block 1's stored values. The handlers for buttons 2 to 12 repeat these steps for their
        /// own block.
        /// </summary>
        private void tgbtnS1_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedBlockID = ManagedBlockID.BlockID1;
            this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The other buttons are released before the spinners are enabled and filled. If
            // releasing a button runs tgbtn_Unchecked, which zeroes and disables the spinners, the
            // steps below undo that.
            this.tgbtnS2.IsChecked = this.tgbtnS3.IsChecked = this.tgbtnS4.IsChecked = this.tgbtnS5.IsChecked = this.tgbtnS6.IsChecked = false;
            this.tgbtnS7.IsChecked = this.tgbtnS8.IsChecked = this.tgbtnS9.IsChecked = this.tgbtnS10.IsChecked = this.tgbtnS11.IsChecked = this.tgbtnS12.IsChecked = false;

            // All nine spinners of both sets are enabled here, including those that linked mode
            // keeps locked. The two linked handler calls below lock those again.
            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = true;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = true;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = true;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = true;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = true;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = true;
            // The two single-block reset buttons are enabled only once a block is selected. They
            // act on SelectedBlockID.
            btnResetRGBHigh.IsEnabled = btnResetRGBLow.IsEnabled = true;

            // Calling the Checked handlers directly with null arguments re-applies linked mode.
            // Each reads its own IsChecked and disables the six off-diagonal spinners only when it
            // is true. With linking off, the spinners stay enabled.
            cbRGBLinkedHigh.IsEnabled = true;
            cbRGBLinkedHigh_Checked(null, null);
            cbRGBLinkedLow.IsEnabled = true;
            cbRGBLinkedLow_Checked(null, null);

            // Runs last so the spinners show the new block's stored High and Low values instead of
            // the previous block's.
            this.UpdateUIValues();
        }

        /// <summary>
        /// Block 2 selection; same sequence as tgbtnS1_Checked, with only the ID and the list of
        /// released buttons changed.
        /// </summary>
        private void tgbtnS2_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedBlockID = ManagedBlockID.BlockID2;
            this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The release list names every button except this one. All twelve handlers carry such
            // a hand-written list, and they must stay in step when buttons change.
            this.tgbtnS1.IsChecked = this.tgbtnS3.IsChecked = this.tgbtnS4.IsChecked = this.tgbtnS5.IsChecked = this.tgbtnS6.IsChecked = false;
            this.tgbtnS7.IsChecked = this.tgbtnS8.IsChecked = this.tgbtnS9.IsChecked = this.tgbtnS10.IsChecked = this.tgbtnS11.IsChecked = this.tgbtnS12.IsChecked = false;

            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = true;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = true;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = true;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = true;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = true;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = true;
            btnResetRGBHigh.IsEnabled = btnResetRGBLow.IsEnabled = true;

            cbRGBLinkedHigh.IsEnabled = true;
            cbRGBLinkedHigh_Checked(null, null);
            cbRGBLinkedLow.IsEnabled = true;
            cbRGBLinkedLow_Checked(null, null);

            this.UpdateUIValues();
        }

        /// <summary>
        /// Block 3 selection; same steps as the block 1 handler.
        /// </summary>
        private void tgbtnS3_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedBlockID = ManagedBlockID.BlockID3;
            this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Releases buttons 1, 2 and 4 to 12.
            this.tgbtnS1.IsChecked = this.tgbtnS2.IsChecked = this.tgbtnS4.IsChecked = this.tgbtnS5.IsChecked = this.tgbtnS6.IsChecked = false;
            this.tgbtnS7.IsChecked = this.tgbtnS8.IsChecked = this.tgbtnS9.IsChecked = this.tgbtnS10.IsChecked = this.tgbtnS11.IsChecked = this.tgbtnS12.IsChecked = false;

            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = true;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = true;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = true;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = true;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = true;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = true;
            btnResetRGBHigh.IsEnabled = btnResetRGBLow.IsEnabled = true;

            cbRGBLinkedHigh.IsEnabled = true;
            cbRGBLinkedHigh_Checked(null, null);
            cbRGBLinkedLow.IsEnabled = true;
            cbRGBLinkedLow_Checked(null, null);

            this.UpdateUIValues();
        }

        /// <summary>
        /// Block 4 selection; same steps as the block 1 handler.
        /// </summary>
        private void tgbtnS4_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedBlockID = ManagedBlockID.BlockID4;
            this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Releases every button but 4.
            this.tgbtnS1.IsChecked = this.tgbtnS2.IsChecked = this.tgbtnS3.IsChecked = this.tgbtnS5.IsChecked = this.tgbtnS6.IsChecked = false;
            this.tgbtnS7.IsChecked = this.tgbtnS8.IsChecked = this.tgbtnS9.IsChecked = this.tgbtnS10.IsChecked = this.tgbtnS11.IsChecked = this.tgbtnS12.IsChecked = false;

            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = true;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = true;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = true;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = true;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = true;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = true;
            btnResetRGBHigh.IsEnabled = btnResetRGBLow.IsEnabled = true;

            cbRGBLinkedHigh.IsEnabled = true;
            cbRGBLinkedHigh_Checked(null, null);
            cbRGBLinkedLow.IsEnabled = true;
            cbRGBLinkedLow_Checked(null, null);

            this.UpdateUIValues();
        }

        /// <summary>
        /// Block 5 selection; same steps as the block 1 handler.
        /// </summary>
        private void tgbtnS5_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedBlockID = ManagedBlockID.BlockID5;
            this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Releases every button but 5.
            this.tgbtnS1.IsChecked = this.tgbtnS2.IsChecked = this.tgbtnS3.IsChecked = this.tgbtnS4.IsChecked = this.tgbtnS6.IsChecked = false;
            this.tgbtnS7.IsChecked = this.tgbtnS8.IsChecked = this.tgbtnS9.IsChecked = this.tgbtnS10.IsChecked = this.tgbtnS11.IsChecked = this.tgbtnS12.IsChecked = false;

            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = true;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = true;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = true;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = true;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = true;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = true;
            btnResetRGBHigh.IsEnabled = btnResetRGBLow.IsEnabled = true;

            cbRGBLinkedHigh.IsEnabled = true;
            cbRGBLinkedHigh_Checked(null, null);
            cbRGBLinkedLow.IsEnabled = true;
            cbRGBLinkedLow_Checked(null, null);

            this.UpdateUIValues();
        }

        /// <summary>
        /// Block 6 selection; same steps as the block 1 handler.
        /// </summary>
        private void tgbtnS6_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedBlockID = ManagedBlockID.BlockID6;
            this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Releases every button but 6.
            this.tgbtnS1.IsChecked = this.tgbtnS2.IsChecked = this.tgbtnS3.IsChecked = this.tgbtnS4.IsChecked = this.tgbtnS5.IsChecked = false;
            this.tgbtnS7.IsChecked = this.tgbtnS8.IsChecked = this.tgbtnS9.IsChecked = this.tgbtnS10.IsChecked = this.tgbtnS11.IsChecked = this.tgbtnS12.IsChecked = false;

            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = true;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = true;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = true;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = true;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = true;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = true;
            btnResetRGBHigh.IsEnabled = btnResetRGBLow.IsEnabled = true;

            cbRGBLinkedHigh.IsEnabled = true;
            cbRGBLinkedHigh_Checked(null, null);
            cbRGBLinkedLow.IsEnabled = true;
            cbRGBLinkedLow_Checked(null, null);

            this.UpdateUIValues();
        }

        /// <summary>
        /// Block 7 selection; same steps as the block 1 handler.
        /// </summary>
        private void tgbtnS7_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedBlockID = ManagedBlockID.BlockID7;
            this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The split between the two lines differs from the other handlers, but together they
            // still release every button except 7.
            this.tgbtnS1.IsChecked = this.tgbtnS2.IsChecked = this.tgbtnS3.IsChecked = this.tgbtnS4.IsChecked = this.tgbtnS5.IsChecked = this.tgbtnS6.IsChecked = false;
            this.tgbtnS8.IsChecked = this.tgbtnS9.IsChecked = this.tgbtnS10.IsChecked = this.tgbtnS11.IsChecked = this.tgbtnS12.IsChecked = false;

            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = true;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = true;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = true;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = true;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = true;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = true;
            btnResetRGBHigh.IsEnabled = btnResetRGBLow.IsEnabled = true;

            cbRGBLinkedHigh.IsEnabled = true;
            cbRGBLinkedHigh_Checked(null, null);
            cbRGBLinkedLow.IsEnabled = true;
            cbRGBLinkedLow_Checked(null, null);

            this.UpdateUIValues();
        }

        /// <summary>
        /// Block 8 selection; same steps as the block 1 handler.
        /// </summary>
        private void tgbtnS8_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedBlockID = ManagedBlockID.BlockID8;
            this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Releases buttons 1 to 7 here and 9 to 12 on the next line.
            this.tgbtnS1.IsChecked = this.tgbtnS2.IsChecked = this.tgbtnS3.IsChecked = this.tgbtnS4.IsChecked = this.tgbtnS5.IsChecked = this.tgbtnS6.IsChecked = this.tgbtnS7.IsChecked = false;
            this.tgbtnS9.IsChecked = this.tgbtnS10.IsChecked = this.tgbtnS11.IsChecked = this.tgbtnS12.IsChecked = false;

            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = true;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = true;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = true;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = true;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = true;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = true;
            btnResetRGBHigh.IsEnabled = btnResetRGBLow.IsEnabled = true;

            cbRGBLinkedHigh.IsEnabled = true;
            cbRGBLinkedHigh_Checked(null, null);
            cbRGBLinkedLow.IsEnabled = true;
            cbRGBLinkedLow_Checked(null, null);

            this.UpdateUIValues();
        }

        /// <summary>
        /// Block 9 selection; same steps as the block 1 handler.
        /// </summary>
        private void tgbtnS9_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedBlockID = ManagedBlockID.BlockID9;
            this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Releases every button but 9.
            this.tgbtnS1.IsChecked = this.tgbtnS2.IsChecked = this.tgbtnS3.IsChecked = this.tgbtnS4.IsChecked = this.tgbtnS5.IsChecked = false;
            this.tgbtnS6.IsChecked = this.tgbtnS7.IsChecked = this.tgbtnS8.IsChecked = this.tgbtnS10.IsChecked = this.tgbtnS11.IsChecked = this.tgbtnS12.IsChecked = false;

            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = true;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = true;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = true;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = true;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = true;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = true;
            btnResetRGBHigh.IsEnabled = btnResetRGBLow.IsEnabled = true;

            cbRGBLinkedHigh.IsEnabled = true;
            cbRGBLinkedHigh_Checked(null, null);
            cbRGBLinkedLow.IsEnabled = true;
            cbRGBLinkedLow_Checked(null, null);

            this.UpdateUIValues();
        }

        /// <summary>
        /// Block 10 selection; same steps as the block 1 handler.
        /// </summary>
        private void tgbtnS10_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedBlockID = ManagedBlockID.BlockID10;
            this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Releases every button but 10.
            this.tgbtnS1.IsChecked = this.tgbtnS2.IsChecked = this.tgbtnS3.IsChecked = this.tgbtnS4.IsChecked = this.tgbtnS5.IsChecked = false;
            this.tgbtnS6.IsChecked = this.tgbtnS7.IsChecked = this.tgbtnS8.IsChecked = this.tgbtnS9.IsChecked = this.tgbtnS11.IsChecked = this.tgbtnS12.IsChecked = false;

            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = true;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = true;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = true;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = true;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = true;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = true;
            btnResetRGBHigh.IsEnabled = btnResetRGBLow.IsEnabled = true;

            cbRGBLinkedHigh.IsEnabled = true;
            cbRGBLinkedHigh_Checked(null, null);
            cbRGBLinkedLow.IsEnabled = true;
            cbRGBLinkedLow_Checked(null, null);

            this.UpdateUIValues();
        }

        /// <summary>
        /// Block 11 selection; same steps as the block 1 handler.
        /// </summary>
        private void tgbtnS11_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedBlockID = ManagedBlockID.BlockID11;
            this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Releases every button but 11.
            this.tgbtnS1.IsChecked = this.tgbtnS2.IsChecked = this.tgbtnS3.IsChecked = this.tgbtnS4.IsChecked = this.tgbtnS5.IsChecked = false;
            this.tgbtnS6.IsChecked = this.tgbtnS7.IsChecked = this.tgbtnS8.IsChecked = this.tgbtnS9.IsChecked = this.tgbtnS10.IsChecked = this.tgbtnS12.IsChecked = false;

            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = true;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = true;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = true;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = true;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = true;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = true;
            btnResetRGBHigh.IsEnabled = btnResetRGBLow.IsEnabled = true;

            cbRGBLinkedHigh.IsEnabled = true;
            cbRGBLinkedHigh_Checked(null, null);
            cbRGBLinkedLow.IsEnabled = true;
            cbRGBLinkedLow_Checked(null, null);

            this.UpdateUIValues();
        }

        /// <summary>
        /// Block 12 selection, the upper end of the range Increment also stops at; same steps as
        /// the block 1 handler.
        /// </summary>
        private void tgbtnS12_Checked(object sender, RoutedEventArgs e)
        {
            this.SelectedBlockID = ManagedBlockID.BlockID12;
            this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Releases buttons 1 to 11.
            this.tgbtnS1.IsChecked = this.tgbtnS2.IsChecked = this.tgbtnS3.IsChecked = this.tgbtnS4.IsChecked = this.tgbtnS5.IsChecked = false;
            this.tgbtnS6.IsChecked = this.tgbtnS7.IsChecked = this.tgbtnS8.IsChecked = this.tgbtnS9.IsChecked = this.tgbtnS10.IsChecked = this.tgbtnS11.IsChecked = false;

            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = true;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = true;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = true;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = true;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = true;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = true;
            btnResetRGBHigh.IsEnabled = btnResetRGBLow.IsEnabled = true;

            cbRGBLinkedHigh.IsEnabled = true;
            cbRGBLinkedHigh_Checked(null, null);
            cbRGBLinkedLow.IsEnabled = true;
            cbRGBLinkedLow_Checked(null, null);

            this.UpdateUIValues();
        }

        /// <summary>
        /// Handles a released block button. It disables both linked check boxes, shows 0 in all
        /// eighteen spinners and disables them. SelectedBlockID and the stored block fields are
        /// left unchanged, and the reset buttons are not touched.
        /// </summary>
        private void tgbtn_Unchecked(object sender, RoutedEventArgs e)
        {
            this.cbRGBLinkedHigh.IsEnabled = this.cbRGBLinkedLow.IsEnabled = false;
            // Only the displayed text changes. The block fields keep their values, so selecting
            // the block again shows its stored numbers.
            this.spinnerRRHigh.SpinnerValue = this.spinnerRGHigh.SpinnerValue = this.spinnerRBHigh.SpinnerValue = "0";
            this.spinnerGRHigh.SpinnerValue = this.spinnerGGHigh.SpinnerValue = this.spinnerGBHigh.SpinnerValue = "0";
            this.spinnerBRHigh.SpinnerValue = this.spinnerBGHigh.SpinnerValue = this.spinnerBBHigh.SpinnerValue = "0";

            this.spinnerRRLow.SpinnerValue = this.spinnerRGLow.SpinnerValue = this.spinnerRBLow.SpinnerValue = "0";
            this.spinnerGRLow.SpinnerValue = this.spinnerGGLow.SpinnerValue = this.spinnerGBLow.SpinnerValue = "0";
            this.spinnerBRLow.SpinnerValue = this.spinnerBGLow.SpinnerValue = this.spinnerBBLow.SpinnerValue = "0";

            // Disabling all spinners, diagonals included, stops edits until a block button is
            // checked again, which re-enables them.
            spinnerRRHigh.IsEnabled = spinnerRGHigh.IsEnabled = spinnerRBHigh.IsEnabled = false;
            spinnerGRHigh.IsEnabled = spinnerGGHigh.IsEnabled = spinnerGBHigh.IsEnabled = false;
            spinnerBRHigh.IsEnabled = spinnerBGHigh.IsEnabled = spinnerBBHigh.IsEnabled = false;
            spinnerRRLow.IsEnabled = spinnerRGLow.IsEnabled = spinnerRBLow.IsEnabled = false;
            spinnerGRLow.IsEnabled = spinnerGGLow.IsEnabled = spinnerGBLow.IsEnabled = false;
            spinnerBRLow.IsEnabled = spinnerBGLow.IsEnabled = spinnerBBLow.IsEnabled = false;
        }

        #endregion

        #region Repeat Button Cabinet Event Methods
        /// <summary>
        /// Steps the block ID down by one; Decrement stops at block 1.
        /// </summary>
        private void repeatButton_Left_Click(object sender, RoutedEventArgs e)
        {
            this.Decrement();
        }

        /// <summary>
        /// Steps the block ID up by one; Increment stops at block 12.
        /// </summary>
        private void repeatButton_Right_Click(object sender, RoutedEventArgs e)
        {
            this.Increment();
        }
        #endregion

        #region Keypress and Mouse Cabinet ID Selection
        /// <summary>
        /// Left and Right arrows step the block ID down and up. Every other key is ignored here,
        /// and e.Handled is never set.
        /// </summary>
        private void tbCabinetID_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Left: this.Decrement(); break;
                case Key.Right: this.Increment(); break;
            }
        }

        /// <summary>
        /// The wheel steps the block ID only when the event comes from a TextBox and tbBlockID has
        /// focus. Otherwise the method returns before marking the event handled, so the wheel keeps
        /// its normal effect elsewhere.
        /// </summary>
        private void tbCabinetID_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!(sender is TextBox))
                return;
            // Focus is checked so that merely moving the wheel over the box does not change the
            // selected block.
            if (!this.tbBlockID.IsFocused)
                return;
            else
            {
                // A positive Delta (wheel turned forward) steps up and a negative one steps down.
                // A Delta of 0 changes nothing, but the event is still marked handled.
                if (e.Delta > 0) this.Increment();
                else if (e.Delta < 0) this.Decrement();
            }
            // Marking the event handled stops it bubbling further once it has been used for block
            // selection.
            e.Handled = true;
        }
        #endregion

        #region Increment and Decrement
        /// <summary>
        /// Moves SelectedBlockID to the next enum value while it is below BlockID12, so block 12 is
        /// the upper stop. From BlockID11 it goes to BlockID12, and a further call does nothing.
        /// The step adds 1 to the enum's underlying value.
        /// </summary>
        private void Increment()
        {
            // The comparison uses the enum's underlying values.
            if (this.SelectedBlockID < ManagedBlockID.BlockID12)
            {
                this.SelectedBlockID = this.SelectedBlockID + 1;
                this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
                // Only the toggle buttons are updated here. UpdateUIValues is not called directly,
                // so the spinners change only if the newly checked button's handler refreshes
                // them.
                this.UpdateUIControls();
            }
        }

        /// <summary>
        /// Mirror of Increment, with BlockID1 as the lower stop.
        /// </summary>
        private void Decrement()
        {
            // From BlockID2 this goes to BlockID1; at BlockID1 a further call does nothing.
            if (this.SelectedBlockID > ManagedBlockID.BlockID1)
            {
                this.SelectedBlockID = this.SelectedBlockID - 1;
                this.tbBlockID.Text = ((int)(this.SelectedBlockID)).ToString(System.Globalization.CultureInfo.InvariantCulture);
                this.UpdateUIControls();
            }
        }
        #endregion

        #region ApplyCommand methods
        /// <summary>
        /// Opens the progress dialog and starts a short-lived worker whose DoWork is
        /// bgworker_WaitForApplyNowHighLow_DoWork. When that worker ends,
        /// bgworker_RunWorkerCompleted closes the dialog and reports any error.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Message text comes from the language resources, so it follows the current UI
            // language.
            progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString(StringResources.ApplyingCalibrationValue), false, null, true);
            if (progressBar != null)
            {
                using (BackgroundWorker bgworker_ApplyRGBHigh = new BackgroundWorker())
                {
                    // DoWork and RunWorkerCompleted are attached to this fresh worker only, so
                    // they fire once, for this click.
                    bgworker_ApplyRGBHigh.DoWork += new DoWorkEventHandler(bgworker_WaitForApplyNowHighLow_DoWork);
                    bgworker_ApplyRGBHigh.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_RunWorkerCompleted);
                    //async this current thread
                    List<object> arguments = new List<object>
                    {                        
                        int.Parse(this.spinnerRRHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerRGHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerRBHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerGRHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerGGHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerGBHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerBRHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerBGHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerBBHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        SelectedBlockID
                    };
                    // The argument list holds the nine High spinner values in RR to BB order plus
                    // SelectedBlockID, the same shape applyNowHigh builds. int.Parse runs before
                    // the worker starts, so non-integer spinner text throws inside this click
                    // handler.
                    bgworker_ApplyRGBHigh.RunWorkerAsync(arguments);
                    progressBar.ShowProgress();
                }
            }
        }
        #endregion

        #region SelectedValues variables
        /// <summary>
        /// Reads or writes the RR High gain of the selected block by switching on SelectedBlockID.
        /// With BlockID4 selected, the getter returns block4RRHigh and the setter writes it.
        /// BlockIDNone and any other value read as 0 and send writes to the field named unused. The
        /// other seventeen SelectedBlock properties use the same mapping for their own gain and
        /// set.
        /// </summary>
        public int SelectedBlockRRHigh
        {
            get
            {
                int retVal = 0;
                // The switch runs on every access, so the result always follows the current
                // SelectedBlockID, including the temporary value set by the apply workers.
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1RRHigh;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2RRHigh;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3RRHigh;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4RRHigh;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5RRHigh;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6RRHigh;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7RRHigh;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8RRHigh;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9RRHigh;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10RRHigh;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11RRHigh;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12RRHigh;
                        break;
                    // The explicit None arm gives the same 0 as the default arm. Since a reload
                    // sets None, RR High reads 0 until a block is chosen.
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            // The setter writes exactly one field, chosen by the same switch as the getter, so a
            // get after a set on the same block returns the value written.
            set
            {
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1RRHigh = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2RRHigh = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3RRHigh = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4RRHigh = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5RRHigh = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6RRHigh = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7RRHigh = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8RRHigh = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9RRHigh = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10RRHigh = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11RRHigh = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12RRHigh = value;
                        break;
                    // None shares the default arm, so a write with no block selected is kept only
                    // in unused.
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// RG High gain of the selected block, block1RGHigh to block12RGHigh.
        /// bgworker_ApplyRGBHigh_DoWork writes it with arguments[1] once an R-row write succeeds.
        /// </summary>
        public int SelectedBlockRGHigh
        {
            get
            {
                int retVal = 0;
                // With BlockID2 selected this yields block2RGHigh; None and unknown IDs yield 0.
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1RGHigh;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2RGHigh;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3RGHigh;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4RGHigh;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5RGHigh;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6RGHigh;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7RGHigh;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8RGHigh;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9RGHigh;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10RGHigh;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11RGHigh;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12RGHigh;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                // Writes go to the field of the block selected at the moment of the set. That is
                // why the apply worker switches SelectedBlockID before storing.
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1RGHigh = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2RGHigh = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3RGHigh = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4RGHigh = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5RGHigh = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6RGHigh = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7RGHigh = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8RGHigh = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9RGHigh = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10RGHigh = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11RGHigh = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12RGHigh = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// RB High gain, block1RBHigh to block12RBHigh. It is stored from arguments[2] after a
        /// successful R-row write and read back into spinnerRBHigh when a write is refused.
        /// </summary>
        public int SelectedBlockRBHigh
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1RBHigh;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2RBHigh;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3RBHigh;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4RBHigh;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5RBHigh;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6RBHigh;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7RBHigh;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8RBHigh;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9RBHigh;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10RBHigh;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11RBHigh;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12RBHigh;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                // With BlockID12 selected, a value of 30 lands in block12RBHigh; with no block
                // selected it lands in unused.
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1RBHigh = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2RBHigh = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3RBHigh = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4RBHigh = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5RBHigh = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6RBHigh = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7RBHigh = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8RBHigh = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9RBHigh = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10RBHigh = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11RBHigh = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12RBHigh = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// GR High gain, first value of the G row. It is filled from arguments[3] when the G-row
        /// write of bgworker_ApplyRGBHigh_DoWork succeeds.
        /// </summary>
        public int SelectedBlockGRHigh
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1GRHigh;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2GRHigh;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3GRHigh;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4GRHigh;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5GRHigh;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6GRHigh;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7GRHigh;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8GRHigh;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9GRHigh;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10GRHigh;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11GRHigh;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12GRHigh;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                // Same block-to-field routing as the other setters; None and unknown IDs write to
                // unused.
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1GRHigh = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2GRHigh = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3GRHigh = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4GRHigh = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5GRHigh = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6GRHigh = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7GRHigh = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8GRHigh = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9GRHigh = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10GRHigh = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11GRHigh = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12GRHigh = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// GG High gain, the G diagonal. In linked mode its spinner moves together with RR and BB,
        /// but the value here changes only after the controller accepts the write.
        /// </summary>
        public int SelectedBlockGGHigh
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1GGHigh;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2GGHigh;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3GGHigh;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4GGHigh;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5GGHigh;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6GGHigh;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7GGHigh;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8GGHigh;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9GGHigh;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10GGHigh;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11GGHigh;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12GGHigh;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                // Only bgworker_ApplyRGBHigh_DoWork assigns this property, with arguments[4] after
                // a successful G-row write.
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1GGHigh = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2GGHigh = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3GGHigh = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4GGHigh = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5GGHigh = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6GGHigh = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7GGHigh = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8GGHigh = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9GGHigh = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10GGHigh = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11GGHigh = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12GGHigh = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// GB High gain, stored from arguments[5] after a successful G-row write. A write sent for
        /// BlockID9 updates block9GBHigh even if another block is selected by the time it
        /// completes.
        /// </summary>
        public int SelectedBlockGBHigh
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1GBHigh;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2GBHigh;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3GBHigh;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4GBHigh;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5GBHigh;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6GBHigh;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7GBHigh;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8GBHigh;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9GBHigh;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10GBHigh;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11GBHigh;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12GBHigh;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                // The apply worker sets SelectedBlockID to the sent block before calling this
                // setter and restores the selection afterwards.
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1GBHigh = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2GBHigh = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3GBHigh = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4GBHigh = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5GBHigh = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6GBHigh = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7GBHigh = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8GBHigh = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9GBHigh = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10GBHigh = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11GBHigh = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12GBHigh = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// BR High gain, first value of the B row, stored from arguments[6].
        /// </summary>
        public int SelectedBlockBRHigh
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1BRHigh;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2BRHigh;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3BRHigh;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4BRHigh;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5BRHigh;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6BRHigh;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7BRHigh;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8BRHigh;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9BRHigh;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10BRHigh;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11BRHigh;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12BRHigh;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                // B-row values are written only when the B row was flagged and its write
                // succeeded.
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1BRHigh = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2BRHigh = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3BRHigh = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4BRHigh = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5BRHigh = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6BRHigh = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7BRHigh = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8BRHigh = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9BRHigh = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10BRHigh = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11BRHigh = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12BRHigh = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// BG High gain, stored from arguments[7] after a successful B-row write.
        /// </summary>
        public int SelectedBlockBGHigh
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1BGHigh;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2BGHigh;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3BGHigh;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4BGHigh;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5BGHigh;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6BGHigh;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7BGHigh;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8BGHigh;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9BGHigh;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10BGHigh;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11BGHigh;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12BGHigh;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                // On a refused write the apply worker reads this property back into spinnerBGHigh.
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1BGHigh = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2BGHigh = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3BGHigh = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4BGHigh = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5BGHigh = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6BGHigh = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7BGHigh = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8BGHigh = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9BGHigh = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10BGHigh = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11BGHigh = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12BGHigh = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// BB High gain, the B diagonal. Its spinner handler drives the linked shift of RR and GG,
        /// while this property only holds the last stored value for each block.
        /// </summary>
        public int SelectedBlockBBHigh
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1BBHigh;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2BBHigh;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3BBHigh;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4BBHigh;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5BBHigh;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6BBHigh;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7BBHigh;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8BBHigh;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9BBHigh;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10BBHigh;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11BBHigh;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12BBHigh;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                // Stored from arguments[8]; None and unknown IDs discard the value into unused.
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1BBHigh = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2BBHigh = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3BBHigh = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4BBHigh = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5BBHigh = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6BBHigh = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7BBHigh = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8BBHigh = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9BBHigh = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10BBHigh = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11BBHigh = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12BBHigh = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// Handles a change of RR High. With the linked box off, it marks the R row and applies.
        /// With it on, a user change takes the else branch: it sets isNotification, lets the GG and
        /// BB handlers shift their spinners by the same step, clears the flag and applies once.
        /// When RR is itself the target of a GG or BB change, the notification branch shifts this
        /// spinner instead.
        /// </summary>
        private void spinnerRRHigh_ValueChanged(object sender, EventArgs e)
        {
            // The R-row flag is set even when this call is only a notification, so a linked change
            // marks every row it touched.
            rValueChangedHigh = true;
            // IsChecked is a nullable bool, so comparing with true treats an indeterminate box
            // like an unchecked one.
            if (this.cbRGBLinkedHigh.IsChecked == true)
            {
                // True only while a GG or BB handler is propagating. In that case this spinner is
                // the target, not the source.
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerRRHigh;
                    // sender is the spinner the user moved, not this one; its OldValue and
                    // NewValue give the step to copy. A sender that is not a Spinner leaves
                    // valueHolder null, and the next line throws.
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    // Worked example: GG moves from 120 to 125, so the step is 5. With RR showing
                    // 100, RR becomes 105.
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    // The text is parsed with InvariantCulture, matching how every value is
                    // written back, so "105" reads the same under any UI locale.
                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    // Results outside the spinner's range are clamped to Minimum or Maximum. If
                    // Maximum were 255 and RR showed 253, a step of +5 would store 255, not 258.
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // In-range results are written as invariant text; a whole-number double
                        // such as 105 prints as "105".
                        affectedValueHolder.SpinnerValue = _affectedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // Propagation step: isNotification makes the GG and BB handlers take their
                    // notification branch, and each adds RR's step to its own value. Example: RR
                    // 100, GG 90, BB 80, with RR raised to 105, gives GG 95 and BB 85, so the
                    // diagonals keep their offsets. Those handlers also set their row flags, so
                    // all three rows are marked and the one apply below sends three writes.
                    isNotification = true;
                    spinnerGGHigh_ValueChanged(sender, e);
                    spinnerBBHigh_ValueChanged(sender, e);
                    // Cleared before applying, so the next user change to any diagonal propagates
                    // again instead of being treated as a notification.
                    isNotification = false;
                    // A single apply after both shifts, so the snapshot already holds the adjusted
                    // GG and BB values.
                    this.applyNowHigh();
                }
            }
            else
            {
                // Unlinked: only the R flag is set, though the apply still reads all nine spinners
                // into its snapshot.
                this.applyNowHigh();
            }
        }
        /// <summary>
        /// Handles a change of RG High. It sets only the R-row flag. Even in linked mode, a direct
        /// change here just applies, because propagation happens only in the RR, GG and BB
        /// handlers. cbRGBLinkedHigh_Checked disables this spinner while linking is on.
        /// </summary>
        private void spinnerRGHigh_ValueChanged(object sender, EventArgs e)
        {
            rValueChangedHigh = true;
            if (this.cbRGBLinkedHigh.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;

                    // Notification branch, with the same arithmetic as in
                    // spinnerRRHigh_ValueChanged: the sender's NewValue minus OldValue is added to
                    // this spinner and clamped to its range.
                    affectedValueHolder = this.spinnerRGHigh;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = _affectedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // Linked but not a notification: apply only, with no propagation from an
                    // off-diagonal spinner.
                    applyNowHigh();
                }
            }
            else
            {
                applyNowHigh();
            }
        }
        /// <summary>
        /// Handles a change of RB High. It marks the R row and applies, with the same notification
        /// arithmetic as the other handlers.
        /// </summary>
        private void spinnerRBHigh_ValueChanged(object sender, EventArgs e)
        {
            rValueChangedHigh = true;
            if (this.cbRGBLinkedHigh.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    // The target is this handler's own spinner, whatever spinner raised the
                    // change.
                    affectedValueHolder = this.spinnerRBHigh;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = _affectedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    applyNowHigh();
                }
            }
            else
            {
                applyNowHigh();
            }
        }
        /// <summary>
        /// Handles a change of GR High. It marks the G row. Every write carries all nine snapshot
        /// values, so the other two rows are sent as they stand.
        /// </summary>
        private void spinnerGRHigh_ValueChanged(object sender, EventArgs e)
        {
            gValueChangedHigh = true;
            if (this.cbRGBLinkedHigh.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    // Same clamp-to-range arithmetic as the RR handler, applied to spinnerGRHigh.
                    affectedValueHolder = this.spinnerGRHigh;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = _affectedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    applyNowHigh();
                }
            }
            else
            {
                applyNowHigh();
            }
        }
        /// <summary>
        /// Handles a change of GG High and marks the G row. When linked and changed by the user, it
        /// shifts RR and BB by its own step through their notification branches, then applies once,
        /// mirroring the RR handler.
        /// </summary>
        private void spinnerGGHigh_ValueChanged(object sender, EventArgs e)
        {
            gValueChangedHigh = true;
            if (this.cbRGBLinkedHigh.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerGGHigh;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    // When RR or BB is the source, this is their step. For example, BB going 40 to
                    // 43 adds 3 here.
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = _affectedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // The RR and BB handlers receive GG's sender, so their step is GG's NewValue
                    // minus OldValue. GG going from 60 to 50 lowers RR and BB by 10 each, clamped
                    // at Minimum.
                    isNotification = true;
                    this.spinnerRRHigh_ValueChanged(sender, e);
                    this.spinnerBBHigh_ValueChanged(sender, e);
                    isNotification = false;
                    // All three row flags are set by now, so this apply leads to three writes.
                    applyNowHigh();
                }
            }
            else
            {
                applyNowHigh();
            }
        }
        /// <summary>
        /// Handles a change of GB High: sets the G-row flag and applies.
        /// </summary>
        private void spinnerGBHigh_ValueChanged(object sender, EventArgs e)
        {
            gValueChangedHigh = true;
            if (this.cbRGBLinkedHigh.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerGBHigh;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = _affectedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    applyNowHigh();
                }
            }
            else
            {
                applyNowHigh();
            }
        }

        /// <summary>
        /// Handles a change of BR High: marks the B row and applies.
        /// </summary>
        private void spinnerBRHigh_ValueChanged(object sender, EventArgs e)
        {
            bValueChangedHigh = true;
            if (this.cbRGBLinkedHigh.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerBRHigh;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = _affectedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    applyNowHigh();
                }
            }
            else
            {
                applyNowHigh();
            }
        }
        /// <summary>
        /// Handles a change of BG High: marks the B row and applies.
        /// </summary>
        private void spinnerBGHigh_ValueChanged(object sender, EventArgs e)
        {
            bValueChangedHigh = true;
            if (this.cbRGBLinkedHigh.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerBGHigh;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = _affectedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    applyNowHigh();
                }
            }
            else
            {
                applyNowHigh();
            }
        }
        /// <summary>
        /// Handles a change of BB High, the third diagonal. In linked mode it shifts RR and GG the
        /// same way RR shifts GG and BB.
        /// </summary>
        private void spinnerBBHigh_ValueChanged(object sender, EventArgs e)
        {
            bValueChangedHigh = true;
            if (this.cbRGBLinkedHigh.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerBBHigh;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = _affectedValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // All three row flags end up set here: B by this handler, R and G by the two
                    // notified handlers.
                    isNotification = true;
                    this.spinnerRRHigh_ValueChanged(sender, e);
                    this.spinnerGGHigh_ValueChanged(sender, e);
                    isNotification = false;
                    applyNowHigh();
                }
            }
            else
            {
                applyNowHigh();
            }
        }
        /// <summary>
        /// For keys other than Up, Down and Return, test-parses the spinner's SpinnerValue and its
        /// text box text with InvariantCulture. The results are discarded and any parse exception
        /// is caught, so partly typed text such as "-" raises nothing here.
        /// </summary>
        private void spinnerHigh_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Return)
            {
                //do nothing
            }
            else
            {
                var spinner = sender as LEDDisplayManagement.Controls.Spinner;
                if (spinner != null)
                {
                    // Empty text is skipped before any parse is tried.
                    if (!string.IsNullOrEmpty(spinner.spinnerText.Text))
                    {
                        try
                        {
                            Convert.ToDouble(
                                spinner.SpinnerValue,
                                System.Globalization.CultureInfo.InvariantCulture);
                            Convert.ToDouble(
                                spinner.spinnerText.Text,
                                System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                            //do nothing
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Locks the six off-diagonal High spinners when linking is on, leaving RR, GG and BB
        /// editable so they move together. It reads IsChecked itself because the block handlers
        /// call it with null arguments whatever the box's state.
        /// </summary>
        private void cbRGBLinkedHigh_Checked(object sender, RoutedEventArgs e)
        {
            if (this.cbRGBLinkedHigh.IsChecked == true)
            {
                this.spinnerRGHigh.IsEnabled = this.spinnerRBHigh.IsEnabled = false;
                this.spinnerGRHigh.IsEnabled = this.spinnerGBHigh.IsEnabled = false;
                this.spinnerBRHigh.IsEnabled = this.spinnerBGHigh.IsEnabled = false;
            }
        }

        /// <summary>
        /// Unlocks the six off-diagonal High spinners. Linking never locks the diagonals, so they
        /// need no change.
        /// </summary>
        private void cbRGBLinkedHigh_Unchecked(object sender, RoutedEventArgs e)
        {
                this.spinnerRGHigh.IsEnabled = this.spinnerRBHigh.IsEnabled = true;
                this.spinnerGRHigh.IsEnabled = this.spinnerGBHigh.IsEnabled = true;
                this.spinnerBRHigh.IsEnabled = this.spinnerBGHigh.IsEnabled = true;
        }

        /// <summary>
        /// Set when a change arrives while backgroundWorkerApplyNowHigh is still sending. The
        /// completion handler then starts one more send with the spinners' latest values. Several
        /// changes during one send collapse into that single follow-up.
        /// </summary>
        private bool applyNowHighPending;
        /// <summary>
        /// Sends the nine High spinner values for the selected block through
        /// backgroundWorkerApplyNowHigh. If a send is running, it only records that another is
        /// needed, so at most one send is in flight and one is queued. It runs on the UI thread,
        /// where it reads the spinners and SelectedBlockID.
        /// </summary>
        private void applyNowHigh()
        {
            // BackgroundWorker throws if RunWorkerAsync is called while busy, so a busy worker
            // only sets the pending flag.
            if (backgroundWorkerApplyNowHigh.IsBusy)
            {
                applyNowHighPending = true;
                return;
            }
            using (BackgroundWorker bgworker_ApplyRGBHigh = new BackgroundWorker())
            {
                // Each handler is removed before being added, so repeated calls leave exactly one
                // DoWork and one RunWorkerCompleted subscription on the shared worker. Removing a
                // handler that is not attached does nothing.
                backgroundWorkerApplyNowHigh.DoWork -= bgworker_ApplyRGBHigh_DoWork;
                backgroundWorkerApplyNowHigh.DoWork += new DoWorkEventHandler(
                    bgworker_ApplyRGBHigh_DoWork);
                backgroundWorkerApplyNowHigh.RunWorkerCompleted -= bgworker_ApplyNowHigh_RunWorkerCompleted;
                backgroundWorkerApplyNowHigh.RunWorkerCompleted += bgworker_ApplyNowHigh_RunWorkerCompleted;
                // Snapshot taken on the UI thread. Indexes 0 to 8 hold RR, RG, RB, GR, GG, GB, BR,
                // BG, BB and index 9 the block ID, so a later block change does not alter where
                // this send goes. int.Parse accepts only integer text; a spinner showing "12.5"
                // throws here, before the worker starts.
                List<object> arguments = new List<object>
                    {                        
                        int.Parse(this.spinnerRRHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerRGHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerRBHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerGRHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerGGHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerGBHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerBRHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerBGHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerBBHigh.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        SelectedBlockID
                    };
                // The snapshot becomes e.Argument in bgworker_ApplyRGBHigh_DoWork.
                backgroundWorkerApplyNowHigh.RunWorkerAsync(arguments);
            }
        }

        /// <summary>
        /// Runs on the UI thread after each High send. If changes arrived meanwhile, it clears the
        /// flag and calls applyNowHigh again. That call finds the worker idle, because IsBusy is
        /// already false when this event is raised.
        /// </summary>
        private void bgworker_ApplyNowHigh_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (applyNowHighPending)
            {
                // The flag is cleared before the new send starts, so changes that arrive during
                // that send queue yet another one.
                applyNowHighPending = false;
                applyNowHigh();
            }
        }

        /// <summary>
        /// Spin-waits on its worker thread while both the High and the Low apply workers report
        /// busy, and returns as soon as either is idle. It does no other work, so the progress
        /// dialog of btnApply_Click stays open only that long.
        /// </summary>
        private void bgworker_WaitForApplyNowHighLow_DoWork(object sender, DoWorkEventArgs e)
        {
            while (backgroundWorkerApplyNowHigh.IsBusy == true && backgroundWorkerApplyNowLow.IsBusy == true);
        }

        /// <summary>
        /// Worker side of applyNowHigh. It takes and clears the three row flags on the UI thread,
        /// then sends one BlockGain write, carrying all nine snapshot values, for each flagged row.
        /// A successful write stores that row's three values into the fields of the snapshot's
        /// block. A refused write puts the stored values back into that row's spinners. Any
        /// exception ends the send with a "Failed to apply data." message.
        /// </summary>
        private void bgworker_ApplyRGBHigh_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                bool rChanged = false, gChanged = false, bChanged = false;
                // Read and reset happen together in one Dispatcher.Invoke, on the same thread as
                // the handlers that set the flags. A change flagged after this point is kept for
                // the next send.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    rChanged = rValueChangedHigh;
                    gChanged = gValueChangedHigh;
                    bChanged = bValueChangedHigh;
                    rValueChangedHigh = gValueChangedHigh = bValueChangedHigh = false;
                }));
                // With no row flagged, the worker returns without contacting the controller.
                if (rChanged || gChanged || bChanged)
                {
                    // Thirteen-slot write array. Slot 0 is 1; slot 1 is 1 here and 0 in the Low
                    // worker; slot 2 holds the module, slot 3 the block, and slots 4 to 12 the
                    // nine gains in RR to BB order. The array is refilled identically for each
                    // row, so each flagged row sends the same write.
                    int[] wrapperArgument = new int[13];
                    // e.Argument is the list built by applyNowHigh. Its boxed ints are unboxed
                    // with (int) casts below.
                    List<object> arguments = e.Argument as List<object>;
                    LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                    // The block comes from the snapshot, not from SelectedBlockID, so a send
                    // started for block 5 still targets block 5 if the user has moved on.
                    ManagedBlockID blockID = (ManagedBlockID)arguments[9];

                    if (rChanged)
                    {
                        wrapperArgument[0] = 1;
                        wrapperArgument[1] = 1;
                        // SelectedModuleID and currentCabinet are read on this worker thread at
                        // send time, whereas the gains were captured when the send was queued.
                        wrapperArgument[2] = (int)SelectedModuleID;
                        wrapperArgument[3] = (int)blockID;
                        wrapperArgument[4] = (int)arguments[0];
                        wrapperArgument[5] = (int)arguments[1];
                        wrapperArgument[6] = (int)arguments[2];
                        wrapperArgument[7] = (int)arguments[3];
                        wrapperArgument[8] = (int)arguments[4];
                        wrapperArgument[9] = (int)arguments[5];
                        wrapperArgument[10] = (int)arguments[6];
                        wrapperArgument[11] = (int)arguments[7];
                        wrapperArgument[12] = (int)arguments[8];
                        // The boolean result decides whether the stored fields follow the spinners
                        // or the spinners go back to the stored fields.
                        if (wrapper.SetCalibrationData(
                            ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain,
                            LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                            currentCabinet.ZoneId, currentCabinet.SetId, wrapperArgument))
                        {
                            // To store into the sent block, the code switches SelectedBlockID to
                            // it, runs the three R-row setters and restores the previous
                            // selection. All of this happens in one Invoke, so no UI code sees the
                            // temporary value. Example: sent for BlockID5 while BlockID7 is shown,
                            // block5RRHigh, block5RGHigh and block5RBHigh change, and the
                            // selection returns to 7.
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ManagedBlockID currentBlockID = SelectedBlockID;
                                SelectedBlockID = blockID;
                                SelectedBlockRRHigh = (int)arguments[0];
                                SelectedBlockRGHigh = (int)arguments[1];
                                SelectedBlockRBHigh = (int)arguments[2];
                                // Restoring the selection is required; without it the shown block
                                // and the stored selection would diverge after every apply.
                                SelectedBlockID = currentBlockID;
                            }));
                        }
                        else
                        {
                            // On refusal, the R-row spinners show the stored values of the block
                            // selected now, which may differ from the block that was sent.
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.spinnerRRHigh.SpinnerValue = this.SelectedBlockRRHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                this.spinnerRGHigh.SpinnerValue = this.SelectedBlockRGHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                this.spinnerRBHigh.SpinnerValue = this.SelectedBlockRBHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }));
                        }
                    }

                    // G row: the same write, after which GR, GG and GB are stored from arguments 3
                    // to 5.
                    if (gChanged)
                    {
                        wrapperArgument[0] = 1;
                        wrapperArgument[1] = 1;
                        wrapperArgument[2] = (int)SelectedModuleID;
                        wrapperArgument[3] = (int)blockID;
                        wrapperArgument[4] = (int)arguments[0];
                        wrapperArgument[5] = (int)arguments[1];
                        wrapperArgument[6] = (int)arguments[2];
                        wrapperArgument[7] = (int)arguments[3];
                        wrapperArgument[8] = (int)arguments[4];
                        wrapperArgument[9] = (int)arguments[5];
                        wrapperArgument[10] = (int)arguments[6];
                        wrapperArgument[11] = (int)arguments[7];
                        wrapperArgument[12] = (int)arguments[8];
                        if (wrapper.SetCalibrationData(
                            ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain,
                            LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                            currentCabinet.ZoneId, currentCabinet.SetId, wrapperArgument))
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ManagedBlockID currentBlockID = SelectedBlockID;
                                SelectedBlockID = blockID;
                                // Indexes 3 to 5 are the G row in the snapshot order set by
                                // applyNowHigh.
                                SelectedBlockGRHigh = (int)arguments[3];
                                SelectedBlockGGHigh = (int)arguments[4];
                                SelectedBlockGBHigh = (int)arguments[5];
                                SelectedBlockID = currentBlockID;
                            }));
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // Reverting the G row goes through the getters, so it reflects the
                                // last confirmed or loaded values.
                                this.spinnerGRHigh.SpinnerValue = this.SelectedBlockGRHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                this.spinnerGGHigh.SpinnerValue = this.SelectedBlockGGHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                this.spinnerGBHigh.SpinnerValue = this.SelectedBlockGBHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }));
                        }

                    }

                    // B row: the same write, after which BR, BG and BB are stored from arguments 6
                    // to 8.
                    if (bChanged)
                    {
                        wrapperArgument[0] = 1;
                        wrapperArgument[1] = 1;
                        wrapperArgument[2] = (int)SelectedModuleID;
                        wrapperArgument[3] = (int)blockID;
                        wrapperArgument[4] = (int)arguments[0];
                        wrapperArgument[5] = (int)arguments[1];
                        wrapperArgument[6] = (int)arguments[2];
                        wrapperArgument[7] = (int)arguments[3];
                        wrapperArgument[8] = (int)arguments[4];
                        wrapperArgument[9] = (int)arguments[5];
                        wrapperArgument[10] = (int)arguments[6];
                        wrapperArgument[11] = (int)arguments[7];
                        wrapperArgument[12] = (int)arguments[8];
                        if (wrapper.SetCalibrationData(
                            ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain,
                            LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                            currentCabinet.ZoneId, currentCabinet.SetId, wrapperArgument))
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ManagedBlockID currentBlockID = SelectedBlockID;
                                SelectedBlockID = blockID;
                                // Indexes 6 to 8 are the B row.
                                SelectedBlockBRHigh = (int)arguments[6];
                                SelectedBlockBGHigh = (int)arguments[7];
                                SelectedBlockBBHigh = (int)arguments[8];
                                SelectedBlockID = currentBlockID;
                            }));
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.spinnerBRHigh.SpinnerValue = this.SelectedBlockBRHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                this.spinnerBGHigh.SpinnerValue = this.SelectedBlockBGHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                this.spinnerBBHigh.SpinnerValue = this.SelectedBlockBBHigh.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }));
                        }
                    }
                }
            }
            catch
            {
                // Make changes to UI
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Shown on the UI thread through the dispatcher. The worker itself then ends
                    // normally, so its completion handler still runs and can start a queued send.
                    LEDMessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}",
                        "Failed to apply data."));
                }));
            }
        }

        /// <summary>
        /// Starts a one-off worker that resets the High gains of one block, and shows the progress
        /// dialog until bgworker_RunWorkerCompleted closes it.
        /// </summary>
        private void btnResetRGBHigh_Click(object sender, RoutedEventArgs e)
        {
            progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString(StringResources.ResetingCabinetCalibrationValue), false, null, true);
            if (progressBar != null)
            {
                using (BackgroundWorker bgworker_ResetRGBHigh = new BackgroundWorker())
                {
                    bgworker_ResetRGBHigh.DoWork += new DoWorkEventHandler(bgworker_ResetRGBHigh_DoWork);
                    bgworker_ResetRGBHigh.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_RunWorkerCompleted);
                    //async this current thread
                    bgworker_ResetRGBHigh.RunWorkerAsync(SelectedBlockID);
                    progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Sends a three-slot reset (slot 0 is 1 here and 0 in the Low reset, then the module and
        /// the block), waits, and reloads the whole module from the controller. The block is
        /// SelectedBlockID, read on this worker thread when it runs. The reload happens whatever
        /// SetCalibrationData returns, and an exception here surfaces as e.Error in
        /// bgworker_RunWorkerCompleted.
        /// </summary>
        private void bgworker_ResetRGBHigh_DoWork(object sender, DoWorkEventArgs e)
        {
            int[] wrapperArgument = new int[3];
            // 1 here against 0 in bgworker_ResetRGBLow_DoWork is the only difference between the
            // two single-block resets.
            wrapperArgument[0] = 1;
            wrapperArgument[1] = (int)SelectedModuleID;
            wrapperArgument[2] = (int)SelectedBlockID;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(
                ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain_Reset,
                LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                currentCabinet.ZoneId, currentCabinet.SetId, wrapperArgument);

            //wait for 2s for reset data to take effect
            Thread.Sleep(2000);

            // The reload runs on this worker thread. It replaces all 216 stored values, selects
            // BlockIDNone and refreshes the UI through the dispatcher, so after a reset the block
            // 1 button is shown checked.
            this.ReadBlockCalibrationData(this.SelectedModuleID, currentCabinet);
        }

        /// <summary>
        /// Same flow as btnResetRGBHigh_Click, but its worker sends the reset-all command.
        /// </summary>
        private void btnResetRGBAllHigh_Click(object sender, RoutedEventArgs e)
        {
            progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString(StringResources.ResetingCabinetCalibrationValue), false, null, true);
            if (progressBar != null)
            {
                using (BackgroundWorker bgworker_ResetRGBAllHigh = new BackgroundWorker())
                {
                    bgworker_ResetRGBAllHigh.DoWork += new DoWorkEventHandler(bgworker_ResetRGBAllHigh_DoWork);
                    bgworker_ResetRGBAllHigh.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_RunWorkerCompleted);
                    //async this current thread
                    bgworker_ResetRGBAllHigh.RunWorkerAsync();
                    progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Reset-all for the High set: the same three-slot array and pause as the single-block
        /// reset, with the block slot still filled from SelectedBlockID, followed by a full reload.
        /// </summary>
        private void bgworker_ResetRGBAllHigh_DoWork(object sender, DoWorkEventArgs e)
        {
            int[] wrapperArgument = new int[3];
            wrapperArgument[0] = 1;
            wrapperArgument[1] = (int)SelectedModuleID;
            wrapperArgument[2] = (int)SelectedBlockID;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(
                ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain_ResetAll,
                LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                currentCabinet.ZoneId, currentCabinet.SetId, wrapperArgument);
            //wait for 2s for reset data to take effect
            Thread.Sleep(2000);

           // Full reload, so every block's stored High and Low values match the controller after
           // the reset.
           this.ReadBlockCalibrationData(this.SelectedModuleID, currentCabinet);
        }
        #endregion

        #region SelectedValues variables
        /// <summary>
        /// RR Low gain of the selected block, block1RRLow to block12RRLow. It uses the same switch
        /// as the High properties, reading 0 and writing to unused when no block 1 to 12 is
        /// selected.
        /// </summary>
        public int SelectedBlockRRLow
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1RRLow;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2RRLow;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3RRLow;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4RRLow;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5RRLow;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6RRLow;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7RRLow;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8RRLow;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9RRLow;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10RRLow;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11RRLow;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12RRLow;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        // After a reload, BlockIDNone is selected and RR Low reads 0 here until a
                        // block button is checked.
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1RRLow = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2RRLow = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3RRLow = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4RRLow = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5RRLow = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6RRLow = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7RRLow = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8RRLow = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9RRLow = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10RRLow = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11RRLow = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12RRLow = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        // A write with no block selected is kept only in unused.
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// RG Low gain, stored from arguments[1] after a successful R-row write by
        /// bgworker_ApplyRGBLow_DoWork.
        /// </summary>
        public int SelectedBlockRGLow
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1RGLow;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2RGLow;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3RGLow;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4RGLow;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5RGLow;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6RGLow;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7RGLow;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8RGLow;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9RGLow;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10RGLow;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11RGLow;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12RGLow;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                // With BlockID6 selected, setting 12 changes only block6RGLow.
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1RGLow = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2RGLow = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3RGLow = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4RGLow = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5RGLow = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6RGLow = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7RGLow = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8RGLow = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9RGLow = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10RGLow = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11RGLow = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12RGLow = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// RB Low gain; on a refused R-row write it is read back into spinnerRBLow.
        /// </summary>
        public int SelectedBlockRBLow
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1RBLow;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2RBLow;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3RBLow;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4RBLow;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5RBLow;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6RBLow;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7RBLow;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8RBLow;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9RBLow;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10RBLow;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11RBLow;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12RBLow;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1RBLow = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2RBLow = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3RBLow = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4RBLow = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5RBLow = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6RBLow = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7RBLow = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8RBLow = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9RBLow = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10RBLow = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11RBLow = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12RBLow = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// GR Low gain, first value of the Low G row, stored from arguments[3].
        /// </summary>
        public int SelectedBlockGRLow
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1GRLow;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2GRLow;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3GRLow;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4GRLow;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5GRLow;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6GRLow;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7GRLow;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8GRLow;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9GRLow;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10GRLow;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11GRLow;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12GRLow;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1GRLow = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2GRLow = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3GRLow = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4GRLow = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5GRLow = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6GRLow = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7GRLow = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8GRLow = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9GRLow = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10GRLow = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11GRLow = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12GRLow = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// GG Low gain, the Low G diagonal. Its spinner moves with RR and BB Low when
        /// cbRGBLinkedLow is checked.
        /// </summary>
        public int SelectedBlockGGLow
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1GGLow;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2GGLow;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3GGLow;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4GGLow;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5GGLow;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6GGLow;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7GGLow;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8GGLow;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9GGLow;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10GGLow;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11GGLow;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12GGLow;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1GGLow = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2GGLow = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3GGLow = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4GGLow = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5GGLow = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6GGLow = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7GGLow = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8GGLow = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9GGLow = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10GGLow = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11GGLow = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12GGLow = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// GB Low gain, stored from arguments[5] once the Low G-row write succeeds.
        /// </summary>
        public int SelectedBlockGBLow
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1GBLow;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2GBLow;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3GBLow;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4GBLow;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5GBLow;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6GBLow;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7GBLow;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8GBLow;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9GBLow;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10GBLow;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11GBLow;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12GBLow;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1GBLow = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2GBLow = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3GBLow = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4GBLow = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5GBLow = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6GBLow = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7GBLow = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8GBLow = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9GBLow = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10GBLow = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11GBLow = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12GBLow = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// BR Low gain, first value of the Low B row, stored from arguments[6].
        /// </summary>
        public int SelectedBlockBRLow
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1BRLow;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2BRLow;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3BRLow;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4BRLow;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5BRLow;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6BRLow;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7BRLow;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8BRLow;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9BRLow;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10BRLow;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11BRLow;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12BRLow;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1BRLow = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2BRLow = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3BRLow = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4BRLow = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5BRLow = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6BRLow = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7BRLow = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8BRLow = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9BRLow = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10BRLow = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11BRLow = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12BRLow = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// BG Low gain, stored from arguments[7] after a successful Low B-row write.
        /// </summary>
        public int SelectedBlockBGLow
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1BGLow;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2BGLow;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3BGLow;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4BGLow;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5BGLow;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6BGLow;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7BGLow;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8BGLow;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9BGLow;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10BGLow;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11BGLow;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12BGLow;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1BGLow = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2BGLow = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3BGLow = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4BGLow = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5BGLow = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6BGLow = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7BGLow = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8BGLow = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9BGLow = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10BGLow = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11BGLow = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12BGLow = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }

        /// <summary>
        /// BB Low gain, the Low B diagonal. Changes to its spinner drive the linked shift of RR and
        /// GG Low.
        /// </summary>
        public int SelectedBlockBBLow
        {
            get
            {
                int retVal = 0;
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        retVal = block1BBLow;
                        break;
                    case ManagedBlockID.BlockID2:
                        retVal = block2BBLow;
                        break;
                    case ManagedBlockID.BlockID3:
                        retVal = block3BBLow;
                        break;
                    case ManagedBlockID.BlockID4:
                        retVal = block4BBLow;
                        break;
                    case ManagedBlockID.BlockID5:
                        retVal = block5BBLow;
                        break;
                    case ManagedBlockID.BlockID6:
                        retVal = block6BBLow;
                        break;
                    case ManagedBlockID.BlockID7:
                        retVal = block7BBLow;
                        break;
                    case ManagedBlockID.BlockID8:
                        retVal = block8BBLow;
                        break;
                    case ManagedBlockID.BlockID9:
                        retVal = block9BBLow;
                        break;
                    case ManagedBlockID.BlockID10:
                        retVal = block10BBLow;
                        break;
                    case ManagedBlockID.BlockID11:
                        retVal = block11BBLow;
                        break;
                    case ManagedBlockID.BlockID12:
                        retVal = block12BBLow;
                        break;
                    case ManagedBlockID.BlockIDNone:
                        retVal = 0;
                        break;
                    default:
                        retVal = 0;
                        break;
                }
                return retVal;
            }

            set
            {
                switch (SelectedBlockID)
                {
                    case ManagedBlockID.BlockID1:
                        block1BBLow = value;
                        break;
                    case ManagedBlockID.BlockID2:
                        block2BBLow = value;
                        break;
                    case ManagedBlockID.BlockID3:
                        block3BBLow = value;
                        break;
                    case ManagedBlockID.BlockID4:
                        block4BBLow = value;
                        break;
                    case ManagedBlockID.BlockID5:
                        block5BBLow = value;
                        break;
                    case ManagedBlockID.BlockID6:
                        block6BBLow = value;
                        break;
                    case ManagedBlockID.BlockID7:
                        block7BBLow = value;
                        break;
                    case ManagedBlockID.BlockID8:
                        block8BBLow = value;
                        break;
                    case ManagedBlockID.BlockID9:
                        block9BBLow = value;
                        break;
                    case ManagedBlockID.BlockID10:
                        block10BBLow = value;
                        break;
                    case ManagedBlockID.BlockID11:
                        block11BBLow = value;
                        break;
                    case ManagedBlockID.BlockID12:
                        block12BBLow = value;
                        break;
                    case ManagedBlockID.BlockIDNone:
                    default:
                        unused = value;
                        break;
                }
            }
        }
        #endregion
        #region Events

        /// <summary>
        /// Handles a change of RR Low, with the same logic as spinnerRRHigh_ValueChanged but
        /// governed by cbRGBLinkedLow and feeding applyNowLow. isNotification is shared with the
        /// High handlers, but it is set and cleared within one synchronous call on the UI thread,
        /// so the two sets do not see each other's value.
        /// </summary>
        private void spinnerRRLow_ValueChanged(object sender, EventArgs e)
        {
            rValueChangedLow = true;
            if (this.cbRGBLinkedLow.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerRRLow;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    // Example for the Low set: BB moves from 80 to 70, a step of -10. RR at 5
                    // would go to -5, so if Minimum is 0 it is clamped to 0.
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = (_affectedValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // Shifts GG and BB Low by RR's step, which marks all three Low rows, then
                    // sends once.
                    isNotification = true;
                    this.spinnerGGLow_ValueChanged(sender, e);
                    this.spinnerBBLow_ValueChanged(sender, e);
                    isNotification = false;
                    applyNowLow();
                }
            }
            else
            {
                // Unlinked: marks only the Low R row before sending.
                applyNowLow();
            }
        }
        /// <summary>
        /// Handles a change of RG Low: R-row flag and apply, with no propagation.
        /// </summary>
        private void spinnerRGLow_ValueChanged(object sender, EventArgs e)
        {
            rValueChangedLow = true;
            if (this.cbRGBLinkedLow.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;

                    affectedValueHolder = this.spinnerRGLow;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = (_affectedValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    applyNowLow();
                }
            }
            else
            {
                applyNowLow();
            }
        }
        /// <summary>
        /// Handles a change of RB Low: R-row flag and apply.
        /// </summary>
        private void spinnerRBLow_ValueChanged(object sender, EventArgs e)
        {
            rValueChangedLow = true;
            if (this.cbRGBLinkedLow.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerRBLow;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = (_affectedValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    applyNowLow();
                }
            }
            else
            {
                applyNowLow();
            }
        }
        /// <summary>
        /// Handles a change of GR Low: G-row flag and apply.
        /// </summary>
        private void spinnerGRLow_ValueChanged(object sender, EventArgs e)
        {
            gValueChangedLow = true;
            if (this.cbRGBLinkedLow.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerGRLow;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = (_affectedValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    applyNowLow();
                }
            }
            else
            {
                applyNowLow();
            }
        }
        /// <summary>
        /// Handles a change of GG Low. In linked mode a user change shifts RR and BB Low by the
        /// same step before one apply.
        /// </summary>
        private void spinnerGGLow_ValueChanged(object sender, EventArgs e)
        {
            gValueChangedLow = true;
            if (this.cbRGBLinkedLow.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerGGLow;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = (_affectedValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // RR and BB Low follow GG's step; for example, GG going 30 to 35 raises each
                    // by 5, clamped at Maximum.
                    isNotification = true;
                    this.spinnerRRLow_ValueChanged(sender, e);
                    this.spinnerBBLow_ValueChanged(sender, e);
                    isNotification = false;
                    applyNowLow();
                }
            }
            else
            {
                applyNowLow();
            }
        }
        /// <summary>
        /// Handles a change of GB Low: G-row flag and apply.
        /// </summary>
        private void spinnerGBLow_ValueChanged(object sender, EventArgs e)
        {
            gValueChangedLow = true;
            if (this.cbRGBLinkedLow.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerGBLow;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = (_affectedValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    applyNowLow();
                }
            }
            else
            {
                applyNowLow();
            }
        }

        /// <summary>
        /// Handles a change of BR Low: B-row flag and apply.
        /// </summary>
        private void spinnerBRLow_ValueChanged(object sender, EventArgs e)
        {
            bValueChangedLow = true;
            if (this.cbRGBLinkedLow.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerBRLow;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = (_affectedValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    applyNowLow();
                }
            }
            else
            {
                applyNowLow();
            }
        }
        /// <summary>
        /// Handles a change of BG Low: B-row flag and apply.
        /// </summary>
        private void spinnerBGLow_ValueChanged(object sender, EventArgs e)
        {
            bValueChangedLow = true;
            if (this.cbRGBLinkedLow.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerBGLow;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = (_affectedValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    applyNowLow();
                }
            }
            else
            {
                applyNowLow();
            }
        }
        /// <summary>
        /// Handles a change of BB Low, the third Low diagonal, which shifts RR and GG Low in linked
        /// mode.
        /// </summary>
        private void spinnerBBLow_ValueChanged(object sender, EventArgs e)
        {
            bValueChangedLow = true;
            if (this.cbRGBLinkedLow.IsChecked == true)
            {
                if (isNotification == true)
                {
                    LEDDisplayManagement.Controls.Spinner valueHolder, affectedValueHolder;
                    affectedValueHolder = this.spinnerBBLow;
                    valueHolder = sender as LEDDisplayManagement.Controls.Spinner;
                    double _valueDifference = valueHolder.NewValue - valueHolder.OldValue;

                    double _affectedValue = double.Parse(affectedValueHolder.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture) + _valueDifference;
                    if (_affectedValue < affectedValueHolder.Minimum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Minimum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (_affectedValue > affectedValueHolder.Maximum)
                    {
                        affectedValueHolder.SpinnerValue = affectedValueHolder.Maximum.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        affectedValueHolder.SpinnerValue = (_affectedValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    // After these calls all three Low row flags are set, so the apply below sends
                    // three writes.
                    isNotification = true;
                    this.spinnerRRLow_ValueChanged(sender, e);
                    this.spinnerGGLow_ValueChanged(sender, e);
                    isNotification = false;
                    applyNowLow();
                }
            }
            else
            {
                applyNowLow();
            }
        }
        /// <summary>
        /// Low counterpart of spinnerHigh_KeyUp, with the same test parses and the same caught
        /// parse errors.
        /// </summary>
        private void spinnerLow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Return)
            {
                //do nothing
            }
            else
            {
                var spinner = sender as LEDDisplayManagement.Controls.Spinner;
                if (spinner != null)
                {
                    if (!string.IsNullOrEmpty(spinner.spinnerText.Text))
                    {
                        try
                        {
                            Convert.ToDouble(
                                spinner.SpinnerValue,
                                System.Globalization.CultureInfo.InvariantCulture);
                            Convert.ToDouble(
                                spinner.spinnerText.Text,
                                System.Globalization.CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                            //do nothing
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Locks the six off-diagonal Low spinners while cbRGBLinkedLow is checked. It reads
        /// IsChecked itself because the block handlers call it with null arguments.
        /// </summary>
        private void cbRGBLinkedLow_Checked(object sender, RoutedEventArgs e)
        {
            if (this.cbRGBLinkedLow.IsChecked == true)
            {
                this.spinnerRGLow.IsEnabled = this.spinnerRBLow.IsEnabled = false;
                this.spinnerGRLow.IsEnabled = this.spinnerGBLow.IsEnabled = false;
                this.spinnerBRLow.IsEnabled = this.spinnerBGLow.IsEnabled = false;
            }
        }

        /// <summary>
        /// Unlocks the six off-diagonal Low spinners; the Low diagonals stay as they were.
        /// </summary>
        private void cbRGBLinkedLow_Unchecked(object sender, RoutedEventArgs e)
        {
                this.spinnerRGLow.IsEnabled = this.spinnerRBLow.IsEnabled = true;
                this.spinnerGRLow.IsEnabled = this.spinnerGBLow.IsEnabled = true;
                this.spinnerBRLow.IsEnabled = this.spinnerBGLow.IsEnabled = true;
        }

        /// <summary>
        /// Low counterpart of applyNowHighPending: one queued follow-up send at most.
        /// </summary>
        private bool applyNowLowPending;
        /// <summary>
        /// Same queueing and snapshot as applyNowHigh, applied to the Low spinners and
        /// backgroundWorkerApplyNowLow.
        /// </summary>
        private void applyNowLow()
        {
            if (backgroundWorkerApplyNowLow.IsBusy)
            {
                applyNowLowPending = true;
                return;
            }
            using (BackgroundWorker bgworker_ApplyRGBLow = new BackgroundWorker())
            {
                // Remove-then-add keeps a single subscription of each handler on the shared Low
                // worker.
                backgroundWorkerApplyNowLow.DoWork -= bgworker_ApplyRGBLow_DoWork;
                backgroundWorkerApplyNowLow.DoWork += new DoWorkEventHandler(
                    bgworker_ApplyRGBLow_DoWork);
                backgroundWorkerApplyNowLow.RunWorkerCompleted -= bgworker_ApplyNowLow_RunWorkerCompleted;
                backgroundWorkerApplyNowLow.RunWorkerCompleted += bgworker_ApplyNowLow_RunWorkerCompleted;
                // Indexes 0 to 8 hold the Low spinners in RR to BB order and index 9 the block ID
                // captured now.
                List<object> arguments = new List<object>
                    {                        
                        int.Parse(this.spinnerRRLow.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerRGLow.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerRBLow.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerGRLow.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerGGLow.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerGBLow.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerBRLow.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerBGLow.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        int.Parse(this.spinnerBBLow.SpinnerValue, System.Globalization.CultureInfo.InvariantCulture),
                        SelectedBlockID
                    };
                backgroundWorkerApplyNowLow.RunWorkerAsync(arguments);
            }

        }

        /// <summary>
        /// Starts the queued Low send, if any, once the previous one has finished and IsBusy is
        /// false.
        /// </summary>
        private void bgworker_ApplyNowLow_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (applyNowLowPending)
            {
                applyNowLowPending = false;
                applyNowLow();
            }
        }

        /// <summary>
        /// Spin-waits on its worker thread until the Low apply worker reports idle.
        /// </summary>
        private void bgworker_WaitForApplyNowLow_DoWork(object sender, DoWorkEventArgs e)
        {
            while (backgroundWorkerApplyNowLow.IsBusy == true);
        }

        /// <summary>
        /// Worker side of applyNowLow. It matches bgworker_ApplyRGBHigh_DoWork except that it
        /// consumes the Low row flags, puts 0 in slot 1 of the write array and stores into the Low
        /// fields.
        /// </summary>
        private void bgworker_ApplyRGBLow_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                bool rChanged = false, gChanged = false, bChanged = false;
                // Flags are read and cleared on the UI thread, as in the High worker, so a change
                // flagged later waits for the next send.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    rChanged = rValueChangedLow;
                    gChanged = gValueChangedLow;
                    bChanged = bValueChangedLow;
                    rValueChangedLow = gValueChangedLow = bValueChangedLow = false;
                }));
                if (rChanged || gChanged || bChanged)
                {
                    int[] wrapperArgument = new int[13];
                    List<object> arguments = e.Argument as List<object>;
                    LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                    // The target block comes from the snapshot, so a Low send keeps its block even
                    // if the selection changes during the write.
                    ManagedBlockID blockID = (ManagedBlockID)arguments[9];

                    if (rChanged)
                    {
                        wrapperArgument[0] = 1;
                        // 0 here, against 1 in the High worker, is the only difference in the
                        // write header between the two sets.
                        wrapperArgument[1] = 0;
                        wrapperArgument[2] = (int)SelectedModuleID;
                        wrapperArgument[3] = (int)blockID;
                        wrapperArgument[4] = (int)arguments[0];
                        wrapperArgument[5] = (int)arguments[1];
                        wrapperArgument[6] = (int)arguments[2];
                        wrapperArgument[7] = (int)arguments[3];
                        wrapperArgument[8] = (int)arguments[4];
                        wrapperArgument[9] = (int)arguments[5];
                        wrapperArgument[10] = (int)arguments[6];
                        wrapperArgument[11] = (int)arguments[7];
                        wrapperArgument[12] = (int)arguments[8];
                        if (wrapper.SetCalibrationData(
                            ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain,
                            LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                            currentCabinet.ZoneId, currentCabinet.SetId, wrapperArgument))
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // Stored into the snapshot's block by switching SelectedBlockID
                                // for the three setter calls, then the shown selection is
                                // restored.
                                ManagedBlockID currentBlockID = SelectedBlockID;
                                SelectedBlockID = blockID;
                                SelectedBlockRRLow = (int)arguments[0];
                                SelectedBlockRGLow = (int)arguments[1];
                                SelectedBlockRBLow = (int)arguments[2];
                                SelectedBlockID = currentBlockID;
                            }));
                        }
                        else
                        {
                            // A refused Low write shows the currently selected block's stored Low
                            // R-row values again.
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.spinnerRRLow.SpinnerValue = this.SelectedBlockRRLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                this.spinnerRGLow.SpinnerValue = this.SelectedBlockRGLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                this.spinnerRBLow.SpinnerValue = this.SelectedBlockRBLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }));
                        }
                    }

                    if (gChanged)
                    {
                        wrapperArgument[0] = 1;
                        wrapperArgument[1] = 0;
                        wrapperArgument[2] = (int)SelectedModuleID;
                        wrapperArgument[3] = (int)blockID;
                        wrapperArgument[4] = (int)arguments[0];
                        wrapperArgument[5] = (int)arguments[1];
                        wrapperArgument[6] = (int)arguments[2];
                        wrapperArgument[7] = (int)arguments[3];
                        wrapperArgument[8] = (int)arguments[4];
                        wrapperArgument[9] = (int)arguments[5];
                        wrapperArgument[10] = (int)arguments[6];
                        wrapperArgument[11] = (int)arguments[7];
                        wrapperArgument[12] = (int)arguments[8];
                        if (wrapper.SetCalibrationData(
                            ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain,
                            LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                            currentCabinet.ZoneId, currentCabinet.SetId, wrapperArgument))
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ManagedBlockID currentBlockID = SelectedBlockID;
                                SelectedBlockID = blockID;
                                // Indexes 3 to 5 are the Low G row.
                                SelectedBlockGRLow = (int)arguments[3];
                                SelectedBlockGGLow = (int)arguments[4];
                                SelectedBlockGBLow = (int)arguments[5];
                                SelectedBlockID = currentBlockID;
                            }));
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.spinnerGRLow.SpinnerValue = this.SelectedBlockGRLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                this.spinnerGGLow.SpinnerValue = this.SelectedBlockGGLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                this.spinnerGBLow.SpinnerValue = this.SelectedBlockGBLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }));
                        }

                    }

                    if (bChanged)
                    {
                        wrapperArgument[0] = 1;
                        wrapperArgument[1] = 0;
                        wrapperArgument[2] = (int)SelectedModuleID;
                        wrapperArgument[3] = (int)blockID;
                        wrapperArgument[4] = (int)arguments[0];
                        wrapperArgument[5] = (int)arguments[1];
                        wrapperArgument[6] = (int)arguments[2];
                        wrapperArgument[7] = (int)arguments[3];
                        wrapperArgument[8] = (int)arguments[4];
                        wrapperArgument[9] = (int)arguments[5];
                        wrapperArgument[10] = (int)arguments[6];
                        wrapperArgument[11] = (int)arguments[7];
                        wrapperArgument[12] = (int)arguments[8];
                        if (wrapper.SetCalibrationData(
                            ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain,
                            LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                            currentCabinet.ZoneId, currentCabinet.SetId, wrapperArgument))
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                ManagedBlockID currentBlockID = SelectedBlockID;
                                SelectedBlockID = blockID;
                                // Indexes 6 to 8 are the Low B row.
                                SelectedBlockBRLow = (int)arguments[6];
                                SelectedBlockBGLow = (int)arguments[7];
                                SelectedBlockBBLow = (int)arguments[8];
                                SelectedBlockID = currentBlockID;
                            }));
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                this.spinnerBRLow.SpinnerValue = this.SelectedBlockBRLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                this.spinnerBGLow.SpinnerValue = this.SelectedBlockBGLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                this.spinnerBBLow.SpinnerValue = SelectedBlockBBLow.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            }));
                        }
                    }
                }
            }
            catch
            {
                // Make changes to UI
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Any exception in the Low send ends in this message on the UI thread. The
                    // completion handler still runs afterwards.
                    LEDMessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}",
                        "Failed to apply data."));
                }));
            }
        }

        /// <summary>
        /// Starts a one-off worker that resets the Low gains of one block, with the shared
        /// completion handler closing the progress dialog.
        /// </summary>
        private void btnResetRGBLow_Click(object sender, RoutedEventArgs e)
        {
            progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString(StringResources.ResetingCabinetCalibrationValue), false, null, true);
            if (progressBar != null)
            {
                using (BackgroundWorker bgworker_ResetRGBLow = new BackgroundWorker())
                {
                    bgworker_ResetRGBLow.DoWork += new DoWorkEventHandler(bgworker_ResetRGBLow_DoWork);
                    bgworker_ResetRGBLow.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_RunWorkerCompleted);
                    //async this current thread
                    bgworker_ResetRGBLow.RunWorkerAsync(SelectedBlockID);
                    progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Low single-block reset: slot 0 is 0 here where the High reset uses 1, followed by the
        /// module and SelectedBlockID. After the pause the whole module is reloaded.
        /// </summary>
        private void bgworker_ResetRGBLow_DoWork(object sender, DoWorkEventArgs e)
        {
            int[] wrapperArgument = new int[3];
            wrapperArgument[0] = 0;
            wrapperArgument[1] = (int)SelectedModuleID;
            wrapperArgument[2] = (int)SelectedBlockID;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(
                ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain_Reset,
                LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                currentCabinet.ZoneId, currentCabinet.SetId, wrapperArgument);

            //wait for 2s for reset data to take effect
            Thread.Sleep(2000);

            // The reload selects BlockIDNone and refreshes the UI through the dispatcher, as after
            // a High reset.
            this.ReadBlockCalibrationData(this.SelectedModuleID, currentCabinet);
        }

        /// <summary>
        /// Same flow as btnResetRGBLow_Click, but its worker sends the reset-all command.
        /// </summary>
        private void btnResetRGBAllLow_Click(object sender, RoutedEventArgs e)
        {
            progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString(StringResources.ResetingCabinetCalibrationValue), false, null, true);
            if (progressBar != null)
            {
                using (BackgroundWorker bgworker_ResetRGBAllLow = new BackgroundWorker())
                {
                    bgworker_ResetRGBAllLow.DoWork += new DoWorkEventHandler(bgworker_ResetRGBAllLow_DoWork);
                    bgworker_ResetRGBAllLow.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_RunWorkerCompleted);
                    //async this current thread
                    bgworker_ResetRGBAllLow.RunWorkerAsync();
                    progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Reset-all for the Low set: the three-slot array with 0 in slot 0, then the pause and a
        /// full reload.
        /// </summary>
        private void bgworker_ResetRGBAllLow_DoWork(object sender, DoWorkEventArgs e)
        {
            int[] wrapperArgument = new int[3];
            wrapperArgument[0] = 0;
            wrapperArgument[1] = (int)SelectedModuleID;
            wrapperArgument[2] = (int)SelectedBlockID;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(
                ManagedCalibrationSettingCommand.CabinetCalibration_BlockGain_ResetAll,
                LEDDisplayManagement.Helpers.DeviceInfoHelper.CurrentSBox.IPAddress, currentCabinet.IPAddress,
                currentCabinet.ZoneId, currentCabinet.SetId, wrapperArgument);
            //wait for 2s for reset data to take effect
            Thread.Sleep(2000);

           // Reloads all 216 values so both sets match the controller after the reset.
           this.ReadBlockCalibrationData(this.SelectedModuleID, currentCabinet);
        }
        #endregion

        /// <summary>
        /// Empty handler: expanding the section changes no calibration state.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Empty handler: collapsing the section changes no calibration state.
        /// </summary>
        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {

        }
    }
}
