/*
 * Edits the nine color calibration coefficients of one LED cabinet through nine spinners, sends
 * changes to the device with LEDWorkflowCLIWrapper, and lets the user step through the alive
 * cabinets of the current node. Each spinner change marks its row (R, G or B) as dirty. In linked
 * mode it also shifts the other two diagonal spinners by the same amount. It then calls applyNow,
 * which snapshots all nine values and runs one shared BackgroundWorker to write the dirty rows.
 * That worker updates the confirmed cabinet fields or reverts the spinners, clears dirty flags on
 * the UI thread, and reruns once if a change arrived meanwhile. Apply waits for that worker under
 * a progress dialog, and Reset sends a restore command and reads the values back.
 */
using LEDDisplayManagement.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.Controls;
using LEDDisplayManagement.Dialogs;
using LEDWorkflowCLIWrapper;

namespace LEDDisplayManagement.UserControls
{
    public partial class CabinetCalibrationTemplate : UserControl
    {
        #region Data members

        /// <summary>
        /// Set to true while a diagonal handler (RR, GG or BB) calls the other diagonal handlers in
        /// linked mode, so those calls only shift their own spinner and return instead of
        /// propagating again or starting a write.
        /// </summary>
        private bool isNotification = false;
        /// <summary>
        /// Set by SetParent; Increment and Decrement call ReadCalibrationData on it, so it must be
        /// set before the user navigates between cabinets.
        /// </summary>
        private CabinetCalibration parentWindow;
        /// <summary>
        /// Shared by the Apply and Reset buttons; created on the UI thread before the worker starts
        /// and closed and cleared in bgworker_RunWorkerCompleted.
        /// </summary>
        private LEDDisplayManagement.Dialogs.ProgressBar progressBar;
        /// <summary>
        /// Cabinet whose IP address, zone and SetId address every read and write below; changed
        /// only by the constructor, Increment and Decrement.
        /// </summary>
        private DeviceInfo currentCabinet;
        
        /// <summary>
        /// Last coefficients known to be on the device, filled by ReadCabinetCalibrationData or by
        /// a successful write in bgworker_ApplyWB_DoWork. They are used to put the spinners back
        /// when a write fails. The first letter picks the row, matching row index 0, 1 or 2 in the
        /// calibration write.
        /// </summary>
        private int cabinetRR = 0;
        private int cabinetRG = 0;
        private int cabinetRB = 0;
        private int cabinetGR = 0;
        private int cabinetGG = 0;
        private int cabinetGB = 0;
        private int cabinetBR = 0;
        private int cabinetBG = 0;
        private int cabinetBB = 0;

        /// <summary>
        /// Per-row dirty flags, set by any spinner change in that row and cleared only when a write
        /// finishes and the spinners still show exactly the values that were sent.
        /// </summary>
        private bool rValueChanged = false;
        private bool gValueChanged = false;
        private bool bValueChanged = false;

        /// <summary>
        /// Stays -1 when no current cabinet is set or it is not in allCabinets; Increment then
        /// moves to index 0 and Decrement does nothing.
        /// </summary>
        private int currentCabinetIndex = -1;
        /// <summary>
        /// Alive cabinets of the selected node, sorted by SetId in the constructor; this order
        /// defines what Increment and Decrement step through.
        /// </summary>
        private readonly List<DeviceInfo> allCabinets = new List<DeviceInfo>();

        /// <summary>
        /// Single long-lived worker for spinner-driven writes; checking IsBusy on it in applyNow
        /// keeps two writes from running at once.
        /// </summary>
        BackgroundWorker backgroundWorkerApplyNow = new BackgroundWorker();
        /// <summary>
        /// Records that a change came in while backgroundWorkerApplyNow was busy; the completion
        /// handler consumes it and starts one more write with the latest spinner values.
        /// </summary>
        private bool applyNowPending = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the cabinet list and selects the current cabinet; calibration values are not read
        /// here, so the spinners show 0 until ReadCabinetCalibrationData runs.
        /// </summary>
        public CabinetCalibrationTemplate()
        {
            InitializeComponent();

            #region Init UI values
            spinnerRR.SpinnerValue = spinnerRG.SpinnerValue = spinnerRB.SpinnerValue = "0";
            spinnerGR.SpinnerValue = spinnerGG.SpinnerValue = spinnerGB.SpinnerValue = "0";
            spinnerBR.SpinnerValue = spinnerBG.SpinnerValue = spinnerBB.SpinnerValue = "0";

            // A node without children, or a null node, leaves allCabinets empty, so navigation
            // then does nothing.
            var selectedNode = DeviceInfoHelper.CurrentNode;
            if (selectedNode != null)
            {
                // For this node type the cabinets hang under the first sub-device rather than
                // under the node itself; with no sub-devices the list stays empty.
                if (selectedNode.IsTizenSBox)
                {
                    if (selectedNode.SubDevices.Count > 0)
                    {
                        foreach (var cabinet in selectedNode.SubDevices[0].SubDevicesAlive)
                        {
                            allCabinets.Add(cabinet);
                        }
                    }
                }
                else
                {
                    foreach (var cabinet in selectedNode.SubDevicesAlive)
                    {
                        allCabinets.Add(cabinet);
                    }
                }
            }
            // Sorting by SetId makes navigation order follow cabinet IDs. For example, cabinets
            // found as 3, 1, 2 are stepped 1, 2, 3.
            allCabinets = allCabinets.OrderBy(x => x.SetId).ToList();
            currentCabinet = DeviceInfoHelper.CurrentCabinet;
            if (currentCabinet != null)
            {
                // IndexOf uses the list's equality for DeviceInfo; a cabinet not found gives -1,
                // which Increment and Decrement handle as described above.
                currentCabinetIndex = allCabinets.IndexOf(currentCabinet);
                tbCabinetID.Text = currentCabinet.SetId.ToString(CultureInfo.InvariantCulture);
            }

            #endregion
        }

        #endregion

        #region Methods

        /// <summary>
        /// Must be called before Increment or Decrement, which dereference the parent without a
        /// null check.
        /// </summary>
        public void SetParent(CabinetCalibration parent)
        {
            this.parentWindow = parent;
        }

        /// <summary>
        /// Refreshes only the CabinetRGBCC value of currentCabinet. It first issues the on/off read
        /// command, then fetches the cabinet data and copies the value. A null result leaves the
        /// old value in place, and the bool result of the read command is not checked.
        /// </summary>
        public void ResetCabinetRGBCCOnOff()
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // Every device call resolves the parent controller's IP from the cabinet's own IP; a
            // null currentCabinet throws here.
            ledWorkflowCLIWrapper.GetCabinetSetting(ManagedCabinetSettingCommand.GetCabinetRGBCCOnOff,
                   DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                   currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId);
            // The same parent and cabinet addressing is used for both calls, so both address the
            // same cabinet.
            var cabinetData = ledWorkflowCLIWrapper.GetCabinetData(DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                   currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId);
            if (cabinetData != null)
                currentCabinet.CabinetRGBCC = cabinetData.CabinetRGBCC;
        }

        /// <summary>
        /// Can run off the UI thread (bgworker_ResetRGB_DoWork calls it), so it stores values in
        /// fields first and touches the spinners only through the dispatcher. Any exception,
        /// including a null result, ends in a "Failed to load data." message instead of
        /// propagating.
        /// </summary>
        public void ReadCabinetCalibrationData(DeviceInfo deviceInfoCabinet)
        {
            try
            {
                // Addressing comes from currentCabinet except the zone, which comes from the
                // argument; callers in this file pass currentCabinet itself.
                var rbgData = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetCabinetCalibrationData(
                    DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                    currentCabinet.IPAddress, deviceInfoCabinet.ZoneId, currentCabinet.SetId);

                // These fields become the new baseline that failed writes revert to.
                cabinetRR = rbgData.m_nCabinetRR;
                cabinetRG = rbgData.m_nCabinetRG;
                cabinetRB = rbgData.m_nCabinetRB;
                cabinetGR = rbgData.m_nCabinetGR;
                cabinetGG = rbgData.m_nCabinetGG;
                cabinetGB = rbgData.m_nCabinetGB;
                cabinetBR = rbgData.m_nCabinetBR;
                cabinetBG = rbgData.m_nCabinetBG;
                cabinetBB = rbgData.m_nCabinetBB;

                // Invoke is synchronous, so the spinners show the new values before this method
                // returns to its worker.
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    UpdateUI();
                })
               , null);
            }
            catch
            {
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    var message = String.Format(CultureInfo.CurrentCulture, "Failed to load data.");
                    MessageBox.LEDMessageBox.Show(message);
                })
                , null);
            }
        }

        /// <summary>
        /// Copies the confirmed fields into the spinners as invariant-culture integers, the format
        /// that int.Parse in applyNow and RowMatches expects.
        /// </summary>
        private void UpdateUI()
        {
            spinnerRR.SpinnerValue = cabinetRR.ToString(CultureInfo.InvariantCulture);
            spinnerRG.SpinnerValue = cabinetRG.ToString(CultureInfo.InvariantCulture);
            spinnerRB.SpinnerValue = cabinetRB.ToString(CultureInfo.InvariantCulture);
            spinnerGR.SpinnerValue = cabinetGR.ToString(CultureInfo.InvariantCulture);
            spinnerGG.SpinnerValue = cabinetGG.ToString(CultureInfo.InvariantCulture);
            spinnerGB.SpinnerValue = cabinetGB.ToString(CultureInfo.InvariantCulture);
            spinnerBR.SpinnerValue = cabinetBR.ToString(CultureInfo.InvariantCulture);
            spinnerBG.SpinnerValue = cabinetBG.ToString(CultureInfo.InvariantCulture);
            spinnerBB.SpinnerValue = cabinetBB.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Completion handler for the Apply and Reset workers. It closes the progress dialog that
        /// the button handler opened. Only exceptions that escaped the DoWork method appear in
        /// e.Error; both DoWork paths that show their own message box catch and swallow theirs.
        /// </summary>
        private void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
            }
            if (e.Error != null)
            {
                MessageBox.LEDMessageBox.Show(e.Error.Message);
            }
        }

        /// <summary>
        /// Checks whether three spinners still show the three values sent from data[start] onward.
        /// The list holds boxed ints, so the (int) casts unbox. Non-integer spinner text makes
        /// int.Parse throw.
        /// </summary>
        private static bool RowMatches(List<object> data, int start, Spinner s1, Spinner s2, Spinner s3)
        {
            return int.Parse(s1.SpinnerValue, CultureInfo.InvariantCulture) == (int)data[start]
                && int.Parse(s2.SpinnerValue, CultureInfo.InvariantCulture) == (int)data[start + 1]
                && int.Parse(s3.SpinnerValue, CultureInfo.InvariantCulture) == (int)data[start + 2];
        }

        #endregion

        #region Events

        /// <summary>
        /// Diagonal spinner: in linked mode a user change here also moves GG and BB by the same
        /// delta before one write is started for all rows.
        /// </summary>
        private void spinnerRR_ValueChanged(object sender, EventArgs e)
        {
            // Set before the linked branch, so even a propagated call marks its row dirty and the
            // single applyNow of the initiating handler writes all three rows.
            rValueChanged = true;
            if (cbRGBLinked.IsChecked == true)
            {
                // Propagated call: sender is the spinner the user actually moved, passed through
                // by the initiating handler, so its delta is applied to this spinner.
                if (isNotification)
                {
                    Spinner spinner = spinnerRR;
                    Spinner spinnerValueChnaged = sender as Spinner;
                    // Example: the user raises GG from 100 to 105, giving a delta of 5, and RR at
                    // 98 becomes 103. If RR were at 252 with a Maximum of 255, it would be clamped
                    // to 255 instead of 257.
                    double value = spinnerValueChnaged.NewValue - spinnerValueChnaged.OldValue;
                    // The current text is parsed with the invariant culture and written back the
                    // same way, keeping the format int.Parse expects later.
                    double newSpinnerValue = double.Parse(spinner.SpinnerValue, CultureInfo.InvariantCulture) + value;
                    if (newSpinnerValue < spinner.Minimum)
                    {
                        spinner.SpinnerValue = spinner.Minimum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else if (newSpinnerValue > spinner.Maximum)
                    {
                        spinner.SpinnerValue = spinner.Maximum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else
                        spinner.SpinnerValue = newSpinnerValue.ToString(CultureInfo.InvariantCulture);
                    // Every propagated path returns without calling applyNow; only the initiating
                    // handler starts the write.
                    return;
                }
                else
                {
                    // The flag makes the two calls below take their propagation branch; it is
                    // reset afterwards so the next user change is treated as an initiating one
                    // again.
                    isNotification = true;
                    spinnerGG_ValueChanged(sender, e);
                    spinnerBB_ValueChanged(sender, e);
                    isNotification = false;
                }
            }

            // Reached for an unlinked change or an initiating linked change; applyNow coalesces
            // rapid changes while a write is running.
            applyNow();
        }

        /// <summary>
        /// Off-diagonal spinner: in linked mode cbRGBLinked_Checked disables it, so user changes
        /// only arrive when unlinked and go straight to applyNow. The propagation branch follows
        /// the same delta-and-clamp steps as the diagonal handlers.
        /// </summary>
        private void spinnerRG_ValueChanged(object sender, EventArgs e)
        {
            rValueChanged = true;
            if (cbRGBLinked.IsChecked == true)
            {
                if (isNotification)
                {
                    Spinner spinner = spinnerRG;
                    Spinner spinnerValueChnaged = sender as Spinner;
                    double value = spinnerValueChnaged.NewValue - spinnerValueChnaged.OldValue;
                    double newSpinnerValue = double.Parse(spinner.SpinnerValue, CultureInfo.InvariantCulture) + value;
                    if (newSpinnerValue < spinner.Minimum)
                    {
                        spinner.SpinnerValue = spinner.Minimum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else if (newSpinnerValue > spinner.Maximum)
                    {
                        spinner.SpinnerValue = spinner.Maximum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else
                        spinner.SpinnerValue = newSpinnerValue.ToString(CultureInfo.InvariantCulture);
                    return;
                }
            }

            applyNow();
        }

        private void spinnerRB_ValueChanged(object sender, EventArgs e)
        {
            rValueChanged = true;
            if (cbRGBLinked.IsChecked == true)
            {
                if (isNotification)
                {
                    Spinner spinner = spinnerRB;
                    Spinner spinnerValueChnaged = sender as Spinner;
                    double value = spinnerValueChnaged.NewValue - spinnerValueChnaged.OldValue;
                    double newSpinnerValue = double.Parse(spinner.SpinnerValue, CultureInfo.InvariantCulture) + value;
                    if (newSpinnerValue < spinner.Minimum)
                    {
                        spinner.SpinnerValue = spinner.Minimum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else if (newSpinnerValue > spinner.Maximum)
                    {
                        spinner.SpinnerValue = spinner.Maximum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else
                        spinner.SpinnerValue = newSpinnerValue.ToString(CultureInfo.InvariantCulture);
                    return;
                }
            }

            applyNow();
        }

        /// <summary>
        /// First spinner of the G row; it marks only the G row dirty and otherwise follows the same
        /// steps as spinnerRG_ValueChanged.
        /// </summary>
        private void spinnerGR_ValueChanged(object sender, EventArgs e)
        {
            gValueChanged = true;
            if (cbRGBLinked.IsChecked == true)
            {
                if (isNotification)
                {
                    Spinner spinner = spinnerGR;
                    Spinner spinnerValueChnaged = sender as Spinner;
                    double value = spinnerValueChnaged.NewValue - spinnerValueChnaged.OldValue;
                    double newSpinnerValue = double.Parse(spinner.SpinnerValue, CultureInfo.InvariantCulture) + value;
                    if (newSpinnerValue < spinner.Minimum)
                    {
                        spinner.SpinnerValue = spinner.Minimum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else if (newSpinnerValue > spinner.Maximum)
                    {
                        spinner.SpinnerValue = spinner.Maximum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else
                        spinner.SpinnerValue = newSpinnerValue.ToString(CultureInfo.InvariantCulture);
                    return;
                }
            }

            applyNow();
        }

        /// <summary>
        /// Diagonal spinner for the G row; as the initiator in linked mode it shifts RR and BB by
        /// its own delta.
        /// </summary>
        private void spinnerGG_ValueChanged(object sender, EventArgs e)
        {
            gValueChanged = true;
            if (cbRGBLinked.IsChecked == true)
            {
                if (isNotification)
                {
                    Spinner spinner = spinnerGG;
                    Spinner spinnerValueChnaged = sender as Spinner;
                    double value = spinnerValueChnaged.NewValue - spinnerValueChnaged.OldValue;
                    double newSpinnerValue = double.Parse(spinner.SpinnerValue, CultureInfo.InvariantCulture) + value;
                    if (newSpinnerValue < spinner.Minimum)
                    {
                        spinner.SpinnerValue = spinner.Minimum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else if (newSpinnerValue > spinner.Maximum)
                    {
                        spinner.SpinnerValue = spinner.Maximum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else
                        spinner.SpinnerValue = newSpinnerValue.ToString(CultureInfo.InvariantCulture);
                    return;
                }
                else
                {
                    // The order RR, then BB only affects which row's spinner moves first; all
                    // three dirty flags are set before applyNow runs.
                    isNotification = true;
                    spinnerRR_ValueChanged(sender, e);
                    spinnerBB_ValueChanged(sender, e);
                    isNotification = false;
                }
            }

            applyNow();
        }

        private void spinnerGB_ValueChanged(object sender, EventArgs e)
        {
            gValueChanged = true;
            if (cbRGBLinked.IsChecked == true)
            {
                if (isNotification)
                {
                    Spinner spinner = spinnerGB;
                    Spinner spinnerValueChnaged = sender as Spinner;
                    double value = spinnerValueChnaged.NewValue - spinnerValueChnaged.OldValue;
                    double newSpinnerValue = double.Parse(spinner.SpinnerValue, CultureInfo.InvariantCulture) + value;
                    if (newSpinnerValue < spinner.Minimum)
                    {
                        spinner.SpinnerValue = spinner.Minimum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else if (newSpinnerValue > spinner.Maximum)
                    {
                        spinner.SpinnerValue = spinner.Maximum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else
                        spinner.SpinnerValue = newSpinnerValue.ToString(CultureInfo.InvariantCulture);
                    return;
                }
            }

            applyNow();
        }

        /// <summary>
        /// First spinner of the B row; it marks only the B row dirty and otherwise follows the same
        /// steps as spinnerRG_ValueChanged.
        /// </summary>
        private void spinnerBR_ValueChanged(object sender, EventArgs e)
        {
            bValueChanged = true;
            if (cbRGBLinked.IsChecked == true)
            {
                if (isNotification)
                {
                    Spinner spinner = spinnerBR;
                    Spinner spinnerValueChnaged = sender as Spinner;
                    double value = spinnerValueChnaged.NewValue - spinnerValueChnaged.OldValue;
                    double newSpinnerValue = double.Parse(spinner.SpinnerValue, CultureInfo.InvariantCulture) + value;
                    if (newSpinnerValue < spinner.Minimum)
                    {
                        spinner.SpinnerValue = spinner.Minimum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else if (newSpinnerValue > spinner.Maximum)
                    {
                        spinner.SpinnerValue = spinner.Maximum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else
                        spinner.SpinnerValue = newSpinnerValue.ToString(CultureInfo.InvariantCulture);
                    return;
                }
            }

            applyNow();
        }

        private void spinnerBG_ValueChanged(object sender, EventArgs e)
        {
            bValueChanged = true;
            if (cbRGBLinked.IsChecked == true)
            {
                if (isNotification)
                {
                    Spinner spinner = spinnerBG;
                    Spinner spinnerValueChnaged = sender as Spinner;
                    double value = spinnerValueChnaged.NewValue - spinnerValueChnaged.OldValue;
                    double newSpinnerValue = double.Parse(spinner.SpinnerValue, CultureInfo.InvariantCulture) + value;
                    if (newSpinnerValue < spinner.Minimum)
                    {
                        spinner.SpinnerValue = spinner.Minimum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else if (newSpinnerValue > spinner.Maximum)
                    {
                        spinner.SpinnerValue = spinner.Maximum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else
                        spinner.SpinnerValue = newSpinnerValue.ToString(CultureInfo.InvariantCulture);
                    return;
                }
            }

            applyNow();
        }

        /// <summary>
        /// Diagonal spinner for the B row; as the initiator in linked mode it shifts RR and GG by
        /// its own delta.
        /// </summary>
        private void spinnerBB_ValueChanged(object sender, EventArgs e)
        {
            bValueChanged = true;
            if (cbRGBLinked.IsChecked == true)
            {
                if (isNotification)
                {
                    Spinner spinner = spinnerBB;
                    Spinner spinnerValueChnaged = sender as Spinner;
                    double value = spinnerValueChnaged.NewValue - spinnerValueChnaged.OldValue;
                    double newSpinnerValue = double.Parse(spinner.SpinnerValue, CultureInfo.InvariantCulture) + value;
                    if (newSpinnerValue < spinner.Minimum)
                    {
                        spinner.SpinnerValue = spinner.Minimum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else if (newSpinnerValue > spinner.Maximum)
                    {
                        spinner.SpinnerValue = spinner.Maximum.ToString(CultureInfo.InvariantCulture);
                        return;
                    }
                    else
                        spinner.SpinnerValue = newSpinnerValue.ToString(CultureInfo.InvariantCulture);
                    return;
                }
                else
                {
                    // Same propagation as in spinnerRR_ValueChanged, with this spinner as the
                    // source of the delta.
                    isNotification = true;
                    spinnerRR_ValueChanged(sender, e);
                    spinnerGG_ValueChanged(sender, e);
                    isNotification = false;
                }
            }

            applyNow();
        }

        /// <summary>
        /// Ignores arrow and Return keys and probes both the bound value and the raw text as
        /// invariant doubles. Results and conversion errors are discarded, so no state changes.
        /// </summary>
        void spinner_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != System.Windows.Input.Key.Up && e.Key != System.Windows.Input.Key.Down && e.Key != System.Windows.Input.Key.Return)
            {
                Spinner spinner = sender as Spinner;
                if ((spinner != null) && (!string.IsNullOrEmpty(spinner.spinnerText.Text)))
                {
                    try
                    {
                        Convert.ToDouble(spinner.SpinnerValue, CultureInfo.InvariantCulture);
                        Convert.ToDouble(spinner.spinnerText.Text, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Left repeat button steps to the previous cabinet in SetId order.
        /// </summary>
        private void repeatButton_Left_Click(object sender, RoutedEventArgs e)
        {
            Decrement();
        }

        /// <summary>
        /// Right repeat button steps to the next cabinet in SetId order.
        /// </summary>
        private void repeatButton_Right_Click(object sender, RoutedEventArgs e)
        {
            Increment();
        }

        /// <summary>
        /// Leaves only the diagonal spinners editable in linked mode, so every user change goes
        /// through a diagonal handler that propagates its delta to the other two.
        /// </summary>
        private void cbRGBLinked_Checked(object sender, RoutedEventArgs e)
        {
            if (cbRGBLinked.IsChecked == true)
            {
                // Disable Spinners
                spinnerRG.IsEnabled = spinnerRB.IsEnabled = false;
                spinnerGR.IsEnabled = spinnerGB.IsEnabled = false;
                spinnerBR.IsEnabled = spinnerBG.IsEnabled = false;
            }
        }

        /// <summary>
        /// Makes all nine spinners editable again; their handlers then skip propagation because
        /// cbRGBLinked is unchecked.
        /// </summary>
        private void cbRGBLinked_Unchecked(object sender, RoutedEventArgs e)
        {
            // Enable Spinners
            spinnerRG.IsEnabled = spinnerRB.IsEnabled = true;
            spinnerGR.IsEnabled = spinnerGB.IsEnabled = true;
            spinnerBR.IsEnabled = spinnerBG.IsEnabled = true;
        }

        /// <summary>
        /// Runs on the UI thread after each spinner-driven write. A pending request starts one more
        /// write that reads the spinners as they are now, so intermediate values are skipped and
        /// only the latest one is sent.
        /// </summary>
        private void backgroundWorkerApplyNow_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (applyNowPending)
            {
                applyNowPending = false;
                applyNow();
            }
        }

        /// <summary>
        /// Runs on the UI thread. It snapshots the nine spinner values, and this snapshot is what
        /// the worker sends and later compares against.
        /// </summary>
        private void applyNow()
        {
            // While a write is running, only the pending flag is set; several changes during one
            // write result in a single follow-up write.
            if (backgroundWorkerApplyNow.IsBusy)
            {
                applyNowPending = true;
                return;
            }
            using (BackgroundWorker bgworker = new BackgroundWorker())
            {
                // Removing before adding keeps exactly one copy of each handler on the shared
                // worker, however many times applyNow runs; removing a handler that was never
                // added has no effect.
                backgroundWorkerApplyNow.DoWork -= new DoWorkEventHandler(bgworker_ApplyWB_DoWork);
                backgroundWorkerApplyNow.DoWork += new DoWorkEventHandler(bgworker_ApplyWB_DoWork);
                backgroundWorkerApplyNow.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(backgroundWorkerApplyNow_RunWorkerCompleted);
                backgroundWorkerApplyNow.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerApplyNow_RunWorkerCompleted);

                // Row-major order RR, RG, RB, GR, GG, GB, BR, BG, BB: indexes 0–2, 3–5 and 6–8 are
                // the R, G and B rows read by bgworker_ApplyWB_DoWork and RowMatches. Non-integer
                // spinner text throws here on the UI thread.
                List<object> argsValues = new List<object>
                        {
                            int.Parse(spinnerRR.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerRG.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerRB.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerGR.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerGG.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerGB.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerBR.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerBG.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerBB.SpinnerValue, CultureInfo.InvariantCulture),
                        };
                backgroundWorkerApplyNow.RunWorkerAsync(argsValues);
            }
        }

        /// <summary>
        /// Nothing is written by this button itself; it shows a progress dialog until the
        /// spinner-driven write that is in progress finishes.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            {
                // Created before the worker starts so bgworker_RunWorkerCompleted always finds a
                // dialog to close.
                progressBar = new LEDDisplayManagement.Dialogs.ProgressBar(LanguageHelper.GetString("LID_StaticTxt_Applying"), false, null, true);
                if (progressBar != null)
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        // The wait runs on a worker thread, keeping the UI thread free to process
                        // the completion of backgroundWorkerApplyNow.
                        bgworker.DoWork += new DoWorkEventHandler(bgworker_WaitForApplyNow_DoWork);
                        bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_RunWorkerCompleted);

                        // This snapshot is passed to the worker, but the wait method does not read
                        // its argument.
                        List<object> argsValues = new List<object>
                        {
                            int.Parse(spinnerRR.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerRG.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerRB.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerGR.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerGG.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerGB.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerBR.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerBG.SpinnerValue, CultureInfo.InvariantCulture),
                            int.Parse(spinnerBB.SpinnerValue, CultureInfo.InvariantCulture),
                        };
                        bgworker.RunWorkerAsync(argsValues);

                        // Shown after RunWorkerAsync, and bgworker_RunWorkerCompleted closes it
                        // once the wait ends.
                        progressBar.ShowProgress();
                    }
                }
            }
        }

        /// <summary>
        /// Returns as soon as backgroundWorkerApplyNow reports not busy; it returns at once if no
        /// write is running.
        /// </summary>
        private void bgworker_WaitForApplyNow_DoWork(object sender, DoWorkEventArgs e)
        {
            // Polls IsBusy in a tight loop with no sleep, using a thread-pool thread for as long
            // as the write takes.
            while (backgroundWorkerApplyNow.IsBusy)
            {
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and sends each dirty row as its own command. Success stores
        /// the row as confirmed, and failure puts that row's spinners back to the confirmed values.
        /// Dirty flags are then cleared on the UI thread for rows that still match the snapshot.
        /// Any exception shows "Failed to apply data." and leaves every flag set.
        /// </summary>
        private void bgworker_ApplyWB_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // With no dirty row nothing is sent; a write started only by an off-row path would
                // still find its own flag set.
                if (rValueChanged == true || gValueChanged == true || bValueChanged == true)
                {
                    // Layout: element 0 is the row index (0 = R, 1 = G, 2 = B) and elements 1–3
                    // are that row's three coefficients. The array is reused, and every element is
                    // overwritten for each row.
                    int[] calibrationData =  new int[4];
                    var dataPassed = e.Argument as List<object>;
                    LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

                    // Example: a snapshot of 100, 5, 0 for R sends { 0, 100, 5, 0 }.
                    if (rValueChanged == true)
                    {
                        calibrationData[0] = 0;
                        calibrationData[1] = (int)dataPassed[0];
                        calibrationData[2] = (int)dataPassed[1];
                        calibrationData[3] = (int)dataPassed[2];
                        // The bool result decides between accepting the values and reverting the
                        // row; the parent controller IP is looked up again for each row.
                        if (ledWorkflowCLIWrapper.SetCalibrationData((ManagedCalibrationSettingCommand)ExecCommand.ColorCoeSetCommand, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, calibrationData))
                        {
                            // These fields are written from the worker thread and read on the UI
                            // thread by the revert lambdas and UpdateUI.
                            cabinetRR = (int)dataPassed[0];
                            cabinetRG = (int)dataPassed[1];
                            cabinetRB = (int)dataPassed[2];
                        }
                        else
                        {
                            // The revert uses the confirmed fields, which are unchanged because
                            // the write failed; the spinners then differ from the snapshot, so
                            // this row stays dirty below.
                            Application.Current.Dispatcher.Invoke(new System.Action(() =>
                            {
                                // Revert UI to Actual
                                spinnerRR.SpinnerValue = cabinetRR.ToString(CultureInfo.InvariantCulture);
                                spinnerRG.SpinnerValue = cabinetRG.ToString(CultureInfo.InvariantCulture);
                                spinnerRB.SpinnerValue = cabinetRB.ToString(CultureInfo.InvariantCulture);
                            })
                           , null);
                        }
                    }

                    // G row, sent with row index 1 and snapshot indexes 3–5.
                    if (gValueChanged == true)
                    {
                        calibrationData[0] = 1;
                        calibrationData[1] = (int)dataPassed[3];
                        calibrationData[2] = (int)dataPassed[4];
                        calibrationData[3] = (int)dataPassed[5];
                        if (ledWorkflowCLIWrapper.SetCalibrationData((ManagedCalibrationSettingCommand)ExecCommand.ColorCoeSetCommand, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, calibrationData))
                        {
                            cabinetGR = (int)dataPassed[3];
                            cabinetGG = (int)dataPassed[4];
                            cabinetGB = (int)dataPassed[5];
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(new System.Action(() =>
                            {
                                // Revert UI to Actual
                                spinnerGR.SpinnerValue = cabinetGR.ToString(CultureInfo.InvariantCulture);
                                spinnerGG.SpinnerValue = cabinetGG.ToString(CultureInfo.InvariantCulture);
                                spinnerGB.SpinnerValue = cabinetGB.ToString(CultureInfo.InvariantCulture);
                            })
                           , null);
                        }
                    }

                    // B row, sent with row index 2 and snapshot indexes 6–8.
                    if (bValueChanged == true)
                    {
                        calibrationData[0] = 2;
                        calibrationData[1] = (int)dataPassed[6];
                        calibrationData[2] = (int)dataPassed[7];
                        calibrationData[3] = (int)dataPassed[8];
                        if (ledWorkflowCLIWrapper.SetCalibrationData((ManagedCalibrationSettingCommand)ExecCommand.ColorCoeSetCommand, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, calibrationData))
                        {
                            cabinetBR = (int)dataPassed[6];
                            cabinetBG = (int)dataPassed[7];
                            cabinetBB = (int)dataPassed[8];
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(new System.Action(() =>
                            {
                                // Revert UI to Actual
                                spinnerBR.SpinnerValue = cabinetBR.ToString(CultureInfo.InvariantCulture);
                                spinnerBG.SpinnerValue = cabinetBG.ToString(CultureInfo.InvariantCulture);
                                spinnerBB.SpinnerValue = cabinetBB.ToString(CultureInfo.InvariantCulture);
                            })
                           , null);
                        }
                    }
                    // Flags are cleared on the UI thread, where the spinners are changed. A row
                    // edited by the user during the write no longer matches and stays dirty for
                    // the pending follow-up write. For example, R sent as 100 while the spinner
                    // now shows 102 keeps rValueChanged true.
                    Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                        // Each row is checked on its own, so one failed or newer row does not keep
                        // the other rows dirty.
                        if (RowMatches(dataPassed, 0, spinnerRR, spinnerRG, spinnerRB)) rValueChanged = false;
                        if (RowMatches(dataPassed, 3, spinnerGR, spinnerGG, spinnerGB)) gValueChanged = false;
                        if (RowMatches(dataPassed, 6, spinnerBR, spinnerBG, spinnerBB)) bValueChanged = false;
                    })
                   , null);
                }
            }
            catch
            {
                // Exceptions are swallowed here, so RunWorkerCompleted sees no error and no second
                // message is shown.
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    var message = String.Format(CultureInfo.CurrentCulture, "Failed to apply data.");
                    MessageBox.LEDMessageBox.Show(message);
                })
                , null);
            }
        }

        /// <summary>
        /// Runs the restore command and the readback under a progress dialog that
        /// bgworker_RunWorkerCompleted closes.
        /// </summary>
        private void btnResetRGB_Click(object sender, RoutedEventArgs e)
        {
            {
                progressBar = new LEDDisplayManagement.Dialogs.ProgressBar(LanguageHelper.GetString("LID_StaticTxt_Reseting"), false, null, true);
                if (progressBar != null)
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        // No argument is passed; the restore works on currentCabinet as it is when
                        // the worker runs.
                        bgworker.DoWork += new DoWorkEventHandler(bgworker_ResetRGB_DoWork);
                        bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_RunWorkerCompleted);
                        bgworker.RunWorkerAsync();
                        progressBar.ShowProgress();
                    }
                }
            }
        }

        /// <summary>
        /// Sends the restore command without coefficient data, then reloads the coefficients so the
        /// spinners and confirmed fields show what the device now holds.
        /// </summary>
        private void bgworker_ResetRGB_DoWork(object sender, DoWorkEventArgs e)
        {
            // The bool result is not checked; exceptions thrown here reach e.Error and are shown
            // by bgworker_RunWorkerCompleted.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(
                (ManagedCalibrationSettingCommand)ExecCommand.ColorCoeRestoreCommand, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, null);
            // The readback starts two seconds after the restore command, blocking only this worker
            // thread.
            System.Threading.Thread.Sleep(2000);
            // This call catches its own failures and updates the spinners through the dispatcher,
            // so the dialog closes even when the read fails.
            ReadCabinetCalibrationData(currentCabinet);
        }


        /// <summary>
        /// Left and Right arrows in the cabinet ID box step to the previous or next cabinet; other
        /// keys reach the text box as usual.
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

                default:
                    break;
            }
        }

        /// <summary>
        /// Moves to the next cabinet in SetId order, asks the parent window to reload calibration
        /// for it, and shows its SetId. Dirty flags and confirmed fields are not reset here.
        /// </summary>
        private void Increment()
        {
            // Example: with three cabinets, index 2 is the last one and nothing happens; from -1
            // it moves to index 0.
            if (currentCabinetIndex < allCabinets.Count - 1)
            {
                currentCabinetIndex++;
                currentCabinet = allCabinets.ElementAt(currentCabinetIndex);
                // Needs parentWindow from SetParent; a null parent throws here after
                // currentCabinet has already changed.
                parentWindow.ReadCalibrationData(ManagedModuleID.ModuleCabinet, currentCabinet, true, true);

                tbCabinetID.Text = currentCabinet.SetId.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Mirror of Increment toward lower SetIds; it does nothing at index 0 or -1.
        /// </summary>
        private void Decrement()
        {
            // Example: index 1 moves to index 0, while index 0 stays put.
            if (currentCabinetIndex > 0)
            {
                currentCabinetIndex--;
                currentCabinet = allCabinets.ElementAt(currentCabinetIndex);
                parentWindow.ReadCalibrationData(ManagedModuleID.ModuleCabinet, currentCabinet, true, true);

                tbCabinetID.Text = currentCabinet.SetId.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Steps cabinets with the mouse wheel, but only while the cabinet ID box has focus, so
        /// scrolling over it without focus does nothing here.
        /// </summary>
        private void tbCabinetID_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!(sender is TextBox))
                return;

            // Returns without setting Handled, so an unfocused box lets the wheel event route on
            // as usual.
            if (!tbCabinetID.IsFocused)
                return;

            // Positive delta (wheel away from the user) moves to the next cabinet and negative to
            // the previous; a zero delta does neither but is still marked handled.
            if (e.Delta > 0)
            {
                // Scroll up
                Increment();
            }
            else if (e.Delta < 0)
            {
                //Scroll down
                Decrement();
            }
            // Marking the routed event handled stops it from bubbling to parent elements, for
            // example an enclosing scroll viewer.
            e.Handled = true;
        }

        /// <summary>
        /// Collapses the calibration expander again right after it opens unless the current cabinet
        /// reports CabinetRGBCCSupported as exactly true.
        /// </summary>
        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            // With no current cabinet the expander is allowed to stay open.
            if ((currentCabinet != null) && (currentCabinet.CabinetRGBCCSupported != true))
            {
                expanderCabinetCalibration.IsExpanded = false;
            }
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
