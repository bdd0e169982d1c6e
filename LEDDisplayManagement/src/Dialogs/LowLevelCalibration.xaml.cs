/*
 * Drives a dialog for per-module RGB offset calibration of LED cabinets. The user steps through
 * the cabinets under the current node, sorted by set ID, and picks one of up to 48 module buttons
 * laid out to match the cabinet's module grid. They then edit R, G and B offsets and preview,
 * apply or reset them on the device. Each device call runs on a BackgroundWorker behind the shared
 * progressBar, and its success path marshals back to the UI thread to update per-module offset
 * arrays and per-module button-enable arrays, so switching modules restores each module's own
 * values and button states. isModuleDataChanged records previewed but unapplied modules, and
 * cabinet switching and closing consult it through handlePendingPreviewedChanges. Export writes
 * every cabinet's rows between <ModuleRGB> markers in a text file, import parses that layout and
 * sends each row back, and separate toggles send test patterns or a screen-blank command to the
 * cabinet's parent device.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using LEDWorkflowCLIWrapper;
using Application = System.Windows.Application;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for LowLevelCalibration.xaml
    /// </summary>
    public partial class LowLevelCalibration : BasePopupWindow
    {
        /// <summary>
        /// Sizes every per-module array and matches the 48 module toggle buttons tgbtnM01 to
        /// tgbtnM48; slots beyond a cabinet's module count keep their default values.
        /// </summary>
        private static int MODULE_MAX = 48;
        /// <summary>
        /// Cleared while tgbtnMX_Checked re-checks its own button, so the Checked event raised by
        /// that assignment returns at once instead of running the selection logic a second time.
        /// </summary>
        private bool handleEvent = true;
        /// <summary>
        /// Shared by the background operations; each completion handler closes it and sets it back
        /// to null, and export and import only start while it is null.
        /// </summary>
        private ProgressBar progressBar;
        /// <summary>
        /// One-shot flag for toggleButton_Checked: it is set false just before the handler
        /// re-checks the clicked pattern button, and the Checked event raised by that re-check
        /// takes the else branch, which sets it true again.
        /// </summary>
        private bool handleEventPattern = true;
        /// <summary>
        /// Position of currentCabinet in allCabinets; it stays -1 when there is no current cabinet
        /// or it is not in the list, in which case Increment moves to index 0 and Decrement does
        /// nothing.
        /// </summary>
        private int currentCabinetIndex = -1;
        private DeviceInfo currentCabinet;
        /// <summary>
        /// Filled once on load and then sorted by SetId; Increment, Decrement and the export walk
        /// this list.
        /// </summary>
        private List<DeviceInfo> allCabinets = new List<DeviceInfo>();

        /// <summary>
        /// True for a module whose offsets were previewed on the device but neither applied nor
        /// reset; any true entry makes handlePendingPreviewedChanges prompt the user.
        /// </summary>
        private bool[] isModuleDataChanged = new bool[MODULE_MAX];
        /// <summary>
        /// These five arrays remember, per module, whether each action button should be enabled, so
        /// tgbtnMX_Checked can restore the buttons when the user returns to that module.
        /// </summary>
        private bool[] previewEnabled = new bool[MODULE_MAX];
        private bool[] applyEnabled = new bool[MODULE_MAX];
        private bool[] applyAllEnabled = new bool[MODULE_MAX];
        private bool[] resetEnabled = new bool[MODULE_MAX];
        private bool[] resetAllEnabled = new bool[MODULE_MAX];

        /// <summary>
        /// Module whose offsets the spinners show; the SelectedModule properties and the enable
        /// arrays all index with this value minus one, so an ID whose integer value is 5 uses slot
        /// 4.
        /// </summary>
        public ManagedModuleID SelectedModuleID { get; set; }

        /// <summary>
        /// Each channel is kept as a pair (R1/R2, G1/G2, B1/B2); the TextChanged handlers always
        /// write the same value to both halves, and preview sends both.
        /// </summary>
        public int SelectedModuleR1 { get => R1[(int)(SelectedModuleID - 1)]; set => R1[(int)(SelectedModuleID - 1)] = value; }
        public int SelectedModuleR2 { get => R2[(int)(SelectedModuleID - 1)]; set => R2[(int)(SelectedModuleID - 1)] = value; }
        public int SelectedModuleG1 { get => G1[(int)(SelectedModuleID - 1)]; set => G1[(int)(SelectedModuleID - 1)] = value; }
        public int SelectedModuleG2 { get => G2[(int)(SelectedModuleID - 1)]; set => G2[(int)(SelectedModuleID - 1)] = value; }
        public int SelectedModuleB1 { get => B1[(int)(SelectedModuleID - 1)]; set => B1[(int)(SelectedModuleID - 1)] = value; }
        public int SelectedModuleB2 { get => B2[(int)(SelectedModuleID - 1)]; set => B2[(int)(SelectedModuleID - 1)] = value; }

        /// <summary>
        /// Offset store per module, zeroed for all modules by ResetandUpdateUIValues and for one
        /// module by a successful apply or reset.
        /// </summary>
        private int[] R1 = new int[MODULE_MAX];
        private int[] R2 = new int[MODULE_MAX];
        private int[] G1 = new int[MODULE_MAX];
        private int[] G2 = new int[MODULE_MAX];
        private int[] B1 = new int[MODULE_MAX];
        private int[] B2 = new int[MODULE_MAX];

        /// <summary>
        /// Setup that needs the current cabinet waits for Loaded; Closing is hooked so pending
        /// previewed changes are dealt with before the window goes away.
        /// </summary>
        public LowLevelCalibration()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(LowLevelCalibrationLoaded);
            Closing += LowLevelCalibration_Closing;

        }

        /// <summary>
        /// Reads the current cabinet and node from DeviceInfoHelper, lays out the module grid,
        /// collects and sorts the node's cabinets and disables the action buttons. It then resets
        /// all offsets on the device and clears the local ones, so each session starts from zero
        /// offsets.
        /// </summary>
        private void LowLevelCalibrationLoaded(object sender, RoutedEventArgs e)
        {
            currentCabinet = DeviceInfoHelper.CurrentCabinet;
            SelectedModuleID = 0;
            // Needs currentCabinet assigned first, because the grid layout comes from its
            // ModuleType.
            UpdateUIControls();
            DeviceInfo deviceInfoSBox = DeviceInfoHelper.CurrentNode;
            if (deviceInfoSBox != null)
            {
                // With IsTizenSBox set, the cabinets sit one level deeper, under the node's first
                // sub-device, and the list stays empty if the node has no sub-devices; otherwise
                // the node's direct sub-devices are the cabinets.
                if (deviceInfoSBox.IsTizenSBox)
                {
                    if (deviceInfoSBox.SubDevices.Count > 0)
                        foreach (DeviceInfo deviceInfo in deviceInfoSBox.SubDevices[0].SubDevices)
                        {
                            allCabinets.Add(deviceInfo);
                        }
                }
                else
                {
                    foreach (DeviceInfo deviceInfo in deviceInfoSBox.SubDevices)
                    {
                        allCabinets.Add(deviceInfo);
                    }
                }
                // Sorting makes the arrow buttons step in set ID order; cabinets with set IDs 3,
                // 1, 2 become 1, 2, 3, and index 0 is set ID 1.
                allCabinets = allCabinets.OrderBy(x => x.SetId).ToList();

                if (currentCabinet != null)
                {
                    // IndexOf searches the sorted list, so the index is the sorted position; it is
                    // -1 if the current cabinet is not among the node's cabinets.
                    currentCabinetIndex = allCabinets.IndexOf(currentCabinet);
                    tbCabinetID.Text = currentCabinet.SetId.ToString(CultureInfo.InvariantCulture);
                }

                // The action buttons stay disabled until a module is edited and previewed.
                btnPreview.IsEnabled = btnApply.IsEnabled = false;
                btnApplyAll.IsEnabled = btnReset.IsEnabled = false;
                btnResetAll.IsEnabled = false;
            }

            // resetAllAsync only starts the device reset on a worker and returns;
            // ResetandUpdateUIValues clears the local arrays at once without waiting for the
            // device.
            resetAllAsync();
            ResetandUpdateUIValues();
        }

        /// <summary>
        /// Closing is cancelled only when the pending-changes prompt is answered with neither Yes
        /// nor No; with nothing pending the window closes normally.
        /// </summary>
        private void LowLevelCalibration_Closing(object sender, CancelEventArgs e)
        {
            if (!handlePendingPreviewedChanges())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Shared Checked handler for the module buttons: the button's Content text is parsed as a
        /// ManagedModuleID member name, so each button's Content must match an enum member or
        /// Enum.Parse throws.
        /// </summary>
        private void tgbtnMX_Checked(object sender, RoutedEventArgs e)
        {
            if (!handleEvent)
            {
                return;
            }
            ToggleButton button = sender as ToggleButton;
            SelectedModuleID = (ManagedModuleID)System.Enum.Parse(typeof(ManagedModuleID), button.Content.ToString());
            // Unchecking every button also unchecks this one, so it is checked again below with
            // handleEvent cleared to keep the resulting Checked event from re-entering.
            UncheckAllModules();
            handleEvent = false;
            button.IsChecked = true;
            handleEvent = true;
            valR.IsEnabled = true;
            valG.IsEnabled = true;
            valB.IsEnabled = true;
            // Button states come from the per-module arrays, so a module previewed earlier gets
            // Apply and Reset back when it is selected again.
            btnPreview.IsEnabled = previewEnabled[(int)(SelectedModuleID - 1)];
            btnApply.IsEnabled = applyEnabled[(int)(SelectedModuleID - 1)];
            btnApplyAll.IsEnabled = applyAllEnabled[(int)(SelectedModuleID - 1)];
            btnReset.IsEnabled = resetEnabled[(int)(SelectedModuleID - 1)];
            btnResetAll.IsEnabled = resetAllEnabled[(int)(SelectedModuleID - 1)];
            // The spinners show the first half of each pair; the second halves always mirror them.
            UpdateUIValues();
        }

        /// <summary>
        /// Leaves nothing editable while no module is checked; tgbtnMX_Checked re-enables the
        /// spinners and restores the module's button states after its own uncheck pass.
        /// </summary>
        private void tgbtn_Unchecked(object sender, RoutedEventArgs e)
        {
            valR.IsEnabled = false;
            valG.IsEnabled = false;
            valB.IsEnabled = false;
            btnPreview.IsEnabled = false;
            btnApply.IsEnabled = false;
            btnApplyAll.IsEnabled = false;
            btnReset.IsEnabled = false;
            btnResetAll.IsEnabled = false;
        }

        /// <summary>
        /// Both arrow handlers settle pending previewed changes first; if the user dismisses the
        /// prompt, the cabinet does not change.
        /// </summary>
        private void repeatButton_Right_Click(object sender, RoutedEventArgs e)
        {
            if (handlePendingPreviewedChanges())
                Increment();
        }

        private void repeatButton_Left_Click(object sender, RoutedEventArgs e)
        {
            if (handlePendingPreviewedChanges())
                Decrement();
        }

        /// <summary>
        /// Moves to the next cabinet in set ID order if there is one. Selection goes back to the
        /// first module, the cabinet ID box is updated, the action buttons are disabled and the new
        /// cabinet's offsets are reset on the device and locally. With three cabinets and the index
        /// at 2, nothing happens.
        /// </summary>
        private void Increment()
        {
            if (currentCabinetIndex < allCabinets.Count - 1)
            {
                SelectedModuleID = ManagedModuleID.MODULE_01;
                tgbtnM01.IsChecked = true;
                currentCabinetIndex++;
                currentCabinet = allCabinets.ElementAt(currentCabinetIndex);
                tbCabinetID.Text = currentCabinet.SetId.ToString(CultureInfo.InvariantCulture);
                btnPreview.IsEnabled = btnApply.IsEnabled = false;
                btnApplyAll.IsEnabled = btnReset.IsEnabled = false;
                btnResetAll.IsEnabled = false;
                resetAllAsync();
                ResetandUpdateUIValues();
            }
        }

        /// <summary>
        /// Mirror of Increment toward the previous cabinet; at index 0, or at -1 when the current
        /// cabinet was not found, nothing changes.
        /// </summary>
        private void Decrement()
        {
            if (currentCabinetIndex > 0)
            {
                SelectedModuleID = ManagedModuleID.MODULE_01;
                tgbtnM01.IsChecked = true;
                currentCabinetIndex--;
                currentCabinet = allCabinets.ElementAt(currentCabinetIndex);
                tbCabinetID.Text = currentCabinet.SetId.ToString(CultureInfo.InvariantCulture);
                btnPreview.IsEnabled = btnApply.IsEnabled = false;
                btnApplyAll.IsEnabled = btnReset.IsEnabled = false;
                btnResetAll.IsEnabled = false;
                resetAllAsync();
                ResetandUpdateUIValues();
            }
        }

        /// <summary>
        /// Sizes the UniformGrid of module buttons from the cabinet's ModuleType; a type not listed
        /// falls to default and leaves the grid's existing Columns and Rows in place.
        /// </summary>
        private void UpdateUIControls()
        {
            // currentCabinet must be set here; in each case name the first number is the column
            // count and the second the row count, so M4x3 gives 4 columns by 3 rows.
            switch (currentCabinet.ModuleType)
            {
                case ModuleType.M2x3:
                    uGrid.Columns = 2; uGrid.Rows = 3;
                    break;
                case ModuleType.M2x4:
                    uGrid.Columns = 2; uGrid.Rows = 4;
                    break;
                case ModuleType.M4x3:
                    uGrid.Columns = 4; uGrid.Rows = 3;
                    break;
                case ModuleType.M8x3:
                    uGrid.Columns = 8; uGrid.Rows = 3;
                    break;
                case ModuleType.M1x3:
                    uGrid.Columns = 1; uGrid.Rows = 3;
                    break;
                case ModuleType.M8x6:
                    uGrid.Columns = 8; uGrid.Rows = 6;
                    break;
                case ModuleType.M4x6:
                    uGrid.Columns = 4; uGrid.Rows = 6;
                    break;
                case ModuleType.M4x12:
                    uGrid.Columns = 4; uGrid.Rows = 12;
                    break;
                case ModuleType.M2x2:
                    uGrid.Columns = 2; uGrid.Rows = 2;
                    break;
                case ModuleType.M1x2:
                    uGrid.Columns = 1; uGrid.Rows = 2;
                    break;
                case ModuleType.M3x3:
                    uGrid.Columns = 3; uGrid.Rows = 3;
                    break;
                case ModuleType.M3x6:
                    uGrid.Columns = 3; uGrid.Rows = 6;
                    break;
                case ModuleType.M2x6:
                    uGrid.Columns = 2; uGrid.Rows = 6;
                    break;
                case ModuleType.M3x2:
                    uGrid.Columns = 3; uGrid.Rows = 2;
                    break;
                case ModuleType.M3x7:
                    uGrid.Columns = 3; uGrid.Rows = 7;
                    break;
                case ModuleType.M4x8:
                    uGrid.Columns = 4; uGrid.Rows = 8;
                    break;
                case ModuleType.M1x9:
                    uGrid.Columns = 1; uGrid.Rows = 9;
                    break;
                case ModuleType.M4x9:
                    uGrid.Columns = 4; uGrid.Rows = 9;
                    break;
                case ModuleType.M6x6:
                    uGrid.Columns = 6; uGrid.Rows = 6;
                    break;
                case ModuleType.M7x7:
                    uGrid.Columns = 7; uGrid.Rows = 7;
                    break;
                case ModuleType.M8x8:
                    uGrid.Columns = 8; uGrid.Rows = 8;
                    break;
                case ModuleType.M9x9:
                    uGrid.Columns = 9; uGrid.Rows = 9;
                    break;
                case ModuleType.M4x2:
                    uGrid.Columns = 4; uGrid.Rows = 2;
                    break;
                case ModuleType.M5x6:
                    uGrid.Columns = 5; uGrid.Rows = 6;
                    break;
                case ModuleType.M5x4:
                    uGrid.Columns = 5; uGrid.Rows = 4;
                    break;
                case ModuleType.M8x1:
                    uGrid.Columns = 8; uGrid.Rows = 1;
                    break;
                default:
                    break;
            }
            // The grid holds 48 buttons; those beyond the cabinet's modules are collapsed.
            for (int i = 0; i < uGrid.Children.Count; i++)
            {
                // Buttons are visible up to Columns times Rows. M4x3 gives 12, so buttons 1 to 12
                // show and 13 to 48 collapse; M9x9 gives 81, more than the 48 children, so all of
                // them stay visible.
                uGrid.Children[i].Visibility = i < uGrid.Columns * uGrid.Rows ? Visibility.Visible : Visibility.Collapsed;
            }
            // Clears every button, then checks only the one matching SelectedModuleID; MODULE_NONE
            // also checks the first button, so a cleared selection lands on module 1.
            UncheckAllModules();
            tgbtnM01.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_01 || SelectedModuleID == ManagedModuleID.MODULE_NONE ? true : false;
            tgbtnM02.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_02 ? true : false;
            tgbtnM03.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_03 ? true : false;
            tgbtnM04.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_04 ? true : false;
            tgbtnM05.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_05 ? true : false;
            tgbtnM06.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_06 ? true : false;
            tgbtnM07.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_07 ? true : false;
            tgbtnM08.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_08 ? true : false;
            tgbtnM09.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_09 ? true : false;
            tgbtnM10.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_10 ? true : false;
            tgbtnM11.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_11 ? true : false;
            tgbtnM12.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_12 ? true : false;
            tgbtnM13.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_13 ? true : false;
            tgbtnM14.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_14 ? true : false;
            tgbtnM15.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_15 ? true : false;
            tgbtnM16.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_16 ? true : false;
            tgbtnM17.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_17 ? true : false;
            tgbtnM18.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_18 ? true : false;
            tgbtnM19.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_19 ? true : false;
            tgbtnM20.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_20 ? true : false;
            tgbtnM21.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_21 ? true : false;
            tgbtnM22.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_22 ? true : false;
            tgbtnM23.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_23 ? true : false;
            tgbtnM24.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_24 ? true : false;
            tgbtnM25.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_25 ? true : false;
            tgbtnM26.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_26 ? true : false;
            tgbtnM27.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_27 ? true : false;
            tgbtnM28.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_28 ? true : false;
            tgbtnM29.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_29 ? true : false;
            tgbtnM30.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_30 ? true : false;
            tgbtnM31.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_31 ? true : false;
            tgbtnM32.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_32 ? true : false;
            tgbtnM33.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_33 ? true : false;
            tgbtnM34.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_34 ? true : false;
            tgbtnM35.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_35 ? true : false;
            tgbtnM36.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_36 ? true : false;
            tgbtnM37.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_37 ? true : false;
            tgbtnM38.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_38 ? true : false;
            tgbtnM39.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_39 ? true : false;
            tgbtnM40.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_40 ? true : false;
            tgbtnM41.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_41 ? true : false;
            tgbtnM42.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_42 ? true : false;
            tgbtnM43.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_43 ? true : false;
            tgbtnM44.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_44 ? true : false;
            tgbtnM45.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_45 ? true : false;
            tgbtnM46.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_46 ? true : false;
            tgbtnM47.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_47 ? true : false;
            tgbtnM48.IsChecked = SelectedModuleID == ManagedModuleID.MODULE_48 ? true : false;
        }

        /// <summary>
        /// Writes the selected module's first-half offsets into the spinners as decimal text; the
        /// TextChanged handlers parse that text back with int.Parse.
        /// </summary>
        private void UpdateUIValues()
        {
            valR.SpinnerValue = SelectedModuleR1.ToString();
            valB.SpinnerValue = SelectedModuleB1.ToString();
            valG.SpinnerValue = SelectedModuleG1.ToString();
        }

        /// <summary>
        /// Zeroes all six offset arrays and every pending-change flag for all 48 slots, then
        /// refreshes the spinners; the enable arrays are left to the callers.
        /// </summary>
        private void ResetandUpdateUIValues()
        {
            for (int i = 0; i < MODULE_MAX; i++)
            {
                R1[i] = 0;
                R2[i] = 0;
                G1[i] = 0;
                G2[i] = 0;
                B1[i] = 0;
                B2[i] = 0;
                isModuleDataChanged[i] = false;
            }
            UpdateUIValues();
        }

        /// <summary>
        /// Clears all 48 module buttons, including collapsed ones.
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
        /// Any spinner edit marks the current module as needing a preview and enables Preview. The
        /// text is read with int.Parse, so non-numeric text throws here. Both halves of the red
        /// pair get the value: typing 12 sets R1 and R2 to 12.
        /// </summary>
        private void valR_TextChanged(object sender, EventArgs e)
        {
            btnPreview.IsEnabled = true;
            previewEnabled[(int)(SelectedModuleID - 1)] = true;
            SelectedModuleR1 = int.Parse(valR.SpinnerValue);
            SelectedModuleR2 = SelectedModuleR1;
        }

        /// <summary>
        /// Same as valR_TextChanged for the green pair.
        /// </summary>
        private void valG_TextChanged(object sender, EventArgs e)
        {
            btnPreview.IsEnabled = true;
            previewEnabled[(int)(SelectedModuleID - 1)] = true;
            SelectedModuleG1 = int.Parse(valG.SpinnerValue);
            SelectedModuleG2 = SelectedModuleG1;
        }

        /// <summary>
        /// Same as valR_TextChanged for the blue pair.
        /// </summary>
        private void valB_TextChanged(object sender, EventArgs e)
        {
            btnPreview.IsEnabled = true;
            previewEnabled[(int)(SelectedModuleID - 1)] = true;
            SelectedModuleB1 = int.Parse(valB.SpinnerValue);
            SelectedModuleB2 = SelectedModuleB1;
        }

        /// <summary>
        /// Runs the preview on a background worker so the device call does not block the UI;
        /// bgworker_RunWorkerCompleted closes the progress bar when the worker ends.
        /// </summary>
        private void btnPreview_Click(object sender, RoutedEventArgs e)
        {
            progressBar = new ProgressBar("Previewing...", false);
            if (progressBar != null)
            {
                using (var worker = new System.ComponentModel.BackgroundWorker())
                {
                    worker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    worker.DoWork += bgworker_Preview_DoWork;
                    worker.RunWorkerAsync();
                    progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Sends the selected module's offsets with the preview-shot command to the cabinet's
        /// parent device, addressing the cabinet by IP, zone and set ID. The payload is [module ID,
        /// R1, R2, G1, G2, B1, B2]; module value 3 with red 10 and the rest 0 gives {3, 10, 10, 0,
        /// 0, 0, 0}.
        /// </summary>
        private void bgworker_Preview_DoWork(object sender, DoWorkEventArgs e)
        {
            int[] inputData = new int[7];
            inputData[0] = (int)SelectedModuleID;
            inputData[1] = SelectedModuleR1;
            inputData[2] = SelectedModuleR2;
            inputData[3] = SelectedModuleG1;
            inputData[4] = SelectedModuleG2;
            inputData[5] = SelectedModuleB1;
            inputData[6] = SelectedModuleB2;
            if (LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(ManagedCalibrationSettingCommand.CALIBRATION_PRV_SHOT_COMMAND,
                DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, inputData))
            {
                // The worker thread cannot touch WPF controls, so the state changes go through the
                // dispatcher. A successful preview enables Apply, Apply All, Reset and Reset All
                // for this module and disables Preview until the next edit. It also marks the
                // module pending, so leaving the cabinet or closing prompts the user.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    previewEnabled[(int)(SelectedModuleID - 1)] = false;
                    applyAllEnabled[(int)(SelectedModuleID - 1)] = true;
                    applyEnabled[(int)(SelectedModuleID - 1)] = true;
                    resetAllEnabled[(int)(SelectedModuleID - 1)] = true;
                    resetEnabled[(int)(SelectedModuleID - 1)] = true;
                    btnApply.IsEnabled = true;
                    btnApplyAll.IsEnabled = true;
                    btnReset.IsEnabled = true;
                    btnResetAll.IsEnabled = true;
                    btnPreview.IsEnabled = false;
                    isModuleDataChanged[(int)(SelectedModuleID - 1)] = true;
                });
            }
            else
            {
                // On failure only a communication log entry is written; the module's button states
                // stay as they were.
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                    DeviceInfoHelper.CurrentCabinetGroup.IPAddress,
                    string.Format(CultureInfo.InvariantCulture, "Failed to preview Low Level Calibration data."), true);
            }
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Same worker pattern as preview; the shared completion handler closes the progress
            // bar.
            progressBar = new ProgressBar("Applying...", false);
            if (progressBar != null)
            {
                using (var worker = new System.ComponentModel.BackgroundWorker())
                {
                    worker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    worker.DoWork += bgworker_Apply_DoWork;
                    worker.RunWorkerAsync();
                    progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// The apply payload is just the module ID; no offsets are sent.
        /// </summary>
        private void bgworker_Apply_DoWork(object sender, DoWorkEventArgs e)
        {
            int[] inputData = new int[1];
            inputData[0] = (int)SelectedModuleID;
            if (LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(ManagedCalibrationSettingCommand.CALIBRATION_PRV_APPLY_COMMAND,
                DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, inputData))
            {
                // On success that module's local offsets go to zero and its pending flag clears;
                // only Apply is disabled, so Apply All, Reset and Reset All keep their states.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    R1[(int)(SelectedModuleID - 1)] = 0;
                    R2[(int)(SelectedModuleID - 1)] = 0;
                    B1[(int)(SelectedModuleID - 1)] = 0;
                    B2[(int)(SelectedModuleID - 1)] = 0;
                    G1[(int)(SelectedModuleID - 1)] = 0;
                    G2[(int)(SelectedModuleID - 1)] = 0;
                    isModuleDataChanged[(int)(SelectedModuleID - 1)] = false;
                    applyEnabled[(int)(SelectedModuleID - 1)] = false;
                    btnApply.IsEnabled = false;
                    UpdateUIValues();
                });
            }
            else
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                    DeviceInfoHelper.CurrentCabinetGroup.IPAddress,
                    string.Format(CultureInfo.InvariantCulture, "Failed to apply Low Level Calibration data."), true);
            }
        }

        private void btnApplyAll_Click(object sender, RoutedEventArgs e)
        {
            applyAllAsync();
        }

        /// <summary>
        /// Also called from handlePendingPreviewedChanges when the user answers Yes; it starts the
        /// worker and returns without waiting for the device.
        /// </summary>
        private void applyAllAsync()
        {
            progressBar = new ProgressBar("Applying...", false);
            if (progressBar != null)
            {
                using (var worker = new System.ComponentModel.BackgroundWorker())
                {
                    worker.DoWork += bgworker_ApplyAll_DoWork;
                    worker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    worker.RunWorkerAsync();
                    progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Apply-all sends a null payload to the cabinet.
        /// </summary>
        private void bgworker_ApplyAll_DoWork(object sender, DoWorkEventArgs e)
        {
            if (LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(ManagedCalibrationSettingCommand.CALIBRATION_PRV_APPLY_ALL_COMMAND,
                DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, null))
            {
                // On success all local offsets and pending flags are cleared, along with the Apply
                // and Apply All states of every module; the Preview, Reset and Reset All states
                // are kept.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ResetandUpdateUIValues();
                    btnApply.IsEnabled = false;
                    btnApplyAll.IsEnabled = false;
                    Array.Clear(applyEnabled, 0, MODULE_MAX);
                    Array.Clear(applyAllEnabled, 0, MODULE_MAX);
                });
            }
            else
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                    DeviceInfoHelper.CurrentCabinetGroup.IPAddress,
                    string.Format(CultureInfo.InvariantCulture, "Failed to apply all Low Level Calibration data."), true);
            }
        }

        /// <summary>
        /// Same worker pattern as preview, with a localized progress text.
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            progressBar = new ProgressBar(LanguageHelper.GetString(DataStringResourceID.ID01683), false);
            if (progressBar != null)
            {
                using (var worker = new System.ComponentModel.BackgroundWorker())
                {
                    worker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    worker.DoWork += bgworker_Reset_DoWork;
                    worker.RunWorkerAsync();
                    progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Resets one module: only the module ID is sent with the reset command.
        /// </summary>
        private void bgworker_Reset_DoWork(object sender, DoWorkEventArgs e)
        {
            int[] inputData = new int[1];
            inputData[0] = (int)SelectedModuleID;
            if (LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(ManagedCalibrationSettingCommand.CALIBRATION_PRV_APPLY_RESET_COMMAND,
                DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, inputData))
            {
                // On success the module's offsets and pending flag are cleared, and Preview,
                // Apply, Apply All and Reset go off for it; Reset All stays enabled so the
                // remaining modules can still be reset together.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    R1[(int)(SelectedModuleID - 1)] = 0;
                    R2[(int)(SelectedModuleID - 1)] = 0;
                    B1[(int)(SelectedModuleID - 1)] = 0;
                    B2[(int)(SelectedModuleID - 1)] = 0;
                    G1[(int)(SelectedModuleID - 1)] = 0;
                    G2[(int)(SelectedModuleID - 1)] = 0;
                    isModuleDataChanged[(int)(SelectedModuleID - 1)] = false;
                    btnPreview.IsEnabled = false;
                    btnApply.IsEnabled = false;
                    btnApplyAll.IsEnabled = false;
                    btnReset.IsEnabled = false;
                    previewEnabled[(int)(SelectedModuleID - 1)] = false;
                    applyEnabled[(int)(SelectedModuleID - 1)] = false;
                    applyAllEnabled[(int)(SelectedModuleID - 1)] = false;
                    resetEnabled[(int)(SelectedModuleID - 1)] = false;
                    UpdateUIValues();
                });
            }
            else
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                    DeviceInfoHelper.CurrentCabinetGroup.IPAddress,
                    string.Format(CultureInfo.InvariantCulture, "Failed to reset Low Level Calibration data."), true);
            }
        }

        private void btnResetAll_Click(object sender, RoutedEventArgs e)
        {
            resetAllAsync();
        }

        /// <summary>
        /// Used on load, on every cabinet switch, from Reset All, and when the user answers No to
        /// the pending-changes prompt.
        /// </summary>
        private void resetAllAsync()
        {
            progressBar = new ProgressBar(LanguageHelper.GetString(DataStringResourceID.ID01683), false);
            if (progressBar != null)
            {
                using (var worker = new System.ComponentModel.BackgroundWorker())
                {
                    worker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    worker.DoWork += bgworker_ResetAll_DoWork;
                    worker.RunWorkerAsync();
                    progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Clearing, on either success path, covers all offsets, pending flags, every enable array
        /// and all five action buttons.
        /// </summary>
        private void bgworker_ResetAll_DoWork(object sender, DoWorkEventArgs e)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper instance = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // For a cabinet whose DeviceType is eCabinetIWA no command is sent and only the local
            // state is cleared.
            if (currentCabinet.DeviceType == DeviceType.eCabinetIWA)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ResetandUpdateUIValues();
                    Array.Clear(previewEnabled, 0, MODULE_MAX);
                    Array.Clear(applyEnabled, 0, MODULE_MAX);
                    Array.Clear(applyAllEnabled, 0, MODULE_MAX);
                    Array.Clear(resetEnabled, 0, MODULE_MAX);
                    Array.Clear(resetAllEnabled, 0, MODULE_MAX);
                    btnPreview.IsEnabled = false;
                    btnApply.IsEnabled = false;
                    btnApplyAll.IsEnabled = false;
                    btnReset.IsEnabled = false;
                    btnResetAll.IsEnabled = false;
                });
            }
            else if (instance.SetCalibrationData(ManagedCalibrationSettingCommand.CALIBRATION_PRV_RESET_ALL_COMMAND,
                DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress, currentCabinet.IPAddress, currentCabinet.ZoneId, currentCabinet.SetId, null))
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ResetandUpdateUIValues();
                    Array.Clear(previewEnabled, 0, MODULE_MAX);
                    Array.Clear(applyEnabled, 0, MODULE_MAX);
                    Array.Clear(applyAllEnabled, 0, MODULE_MAX);
                    Array.Clear(resetEnabled, 0, MODULE_MAX);
                    Array.Clear(resetAllEnabled, 0, MODULE_MAX);
                    btnPreview.IsEnabled = false;
                    btnApply.IsEnabled = false;
                    btnApplyAll.IsEnabled = false;
                    btnReset.IsEnabled = false;
                    btnResetAll.IsEnabled = false;
                });
            }
            else
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                    DeviceInfoHelper.CurrentCabinetGroup.IPAddress,
                    string.Format(CultureInfo.InvariantCulture, "Failed to reset all Low Level Calibration data."), true);
            }
        }

        /// <summary>
        /// Export starts only if a folder was chosen and progressBar is null; the chosen path goes
        /// to the worker as its argument. An exception while showing the dialog or starting the
        /// worker shows the export failure message.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                dialog.RootFolder = Environment.SpecialFolder.Desktop;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK 
                    && !string.IsNullOrWhiteSpace(dialog.SelectedPath) && progressBar == null)
                {
                    progressBar = new ProgressBar("Exporting...", false);
                    if (progressBar != null)
                    {
                        using (var worker = new System.ComponentModel.BackgroundWorker())
                        {
                            worker.RunWorkerCompleted += bgworker_Export_RunWorkerCompleted;
                            worker.DoWork += bgworker_Export_DoWork;
                            worker.RunWorkerAsync(dialog.SelectedPath);
                            progressBar.ShowProgress();
                        }
                    }
                }
            }
            catch (Exception)
            {
                LEDMessageBox.Show(LanguageHelper.GetString(DataStringResourceID.ID01706));
            }
        }

        /// <summary>
        /// Logs start and end around the synchronous export on the worker thread; its bool result
        /// becomes e.Result for the completion handler.
        /// </summary>
        private void bgworker_Export_DoWork(object sender, DoWorkEventArgs e)
        {
            string folderPath = e.Argument.ToString();
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                DeviceInfoHelper.CurrentCabinetGroup.IPAddress,
                string.Format(CultureInfo.InvariantCulture, "Export Low Level Calibration data start."), true);
            // The file name uses CurrentSBox and CurrentCabinetGroup, while the rows come from
            // allCabinets as collected from the current node on load.
            e.Result = ExportCalibrationDataSync(DeviceInfoHelper.CurrentSBox, DeviceInfoHelper.CurrentCabinetGroup, folderPath);
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                        DeviceInfoHelper.CurrentCabinetGroup.IPAddress,
                        string.Format(CultureInfo.InvariantCulture, "Export Low Level Calibration data end."), true);
        }

        /// <summary>
        /// Restores the default cursor and closes the progress bar, then logs and shows the success
        /// or failure message chosen by the export result.
        /// </summary>
        private void bgworker_Export_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CommonHelper.SetDefaultCursor();
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
            }
            if (e.Result != null)
            {
                if ((bool)e.Result)
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                        DeviceInfoHelper.CurrentCabinetGroup.IPAddress,
                        string.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(DataStringResourceID.ID01708),
                        Array.Empty<object>()), true);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(DataStringResourceID.ID01708), LEDMessageBoxType.Close);
                    });
                }
                else
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                        DeviceInfoHelper.CurrentCabinetGroup.IPAddress,
                        string.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(DataStringResourceID.ID01706),
                        Array.Empty<object>()), true);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(DataStringResourceID.ID01706), LEDMessageBoxType.Close);
                    });
                }
            }
        }

        /// <summary>
        /// Writes the rows of every cabinet in allCabinets to one text file in folderPath. It
        /// returns true only if all reads and writes finish without an exception, and false
        /// otherwise; the writer is closed in both cases.
        /// </summary>
        public bool ExportCalibrationDataSync(DeviceInfo deviceInfoSBox, DeviceInfo deviceInfoCabinetGroup, string folderPath)
        {
            bool ret = false;
            StreamWriter streamWriter = null;
            try
            {
                // The name joins the prefix, the node and cabinet-group names and addresses and a
                // timestamp, separated by underscores.
                string lowLevelFormat = FileConst.FILE_CALIB_LL_NAME_PREFIX
                    + deviceInfoSBox.Name + "_"
                    + deviceInfoSBox.IPAddress + "_"
                    + deviceInfoCabinetGroup.Name + "_"
                    + deviceInfoCabinetGroup.IPAddress + "_"
                    + DateTime.Now.ToString(FileConst.FILE_DATESTAMP_FORMAT, CultureInfo.InvariantCulture);
                // Colons are not allowed in Windows file names, so "::" collapses to one space and
                // any remaining ':' becomes a space; a part such as "a::b" becomes "a b".
                lowLevelFormat = lowLevelFormat.Replace("::", " ").Replace(":", " ");
                streamWriter = new StreamWriter(
                    folderPath + "\\"
                    + lowLevelFormat
                    + FileConst.FILE_EXTENSION_TEXT);

                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workflowWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

                string moduleData = string.Empty;
                // The opening marker is not written on its own: it stays in moduleData and goes
                // out with the first data row, and its embedded line break puts it on a line of
                // its own.
                moduleData += "<ModuleRGB>\r\n";
                foreach (DeviceInfo deviceCabinet in allCabinets)
                {
                    // For eCX4B-series nodes each cabinet line gets the zone in front, as in
                    // "ZoneId=2, CabinetID=5"; import still finds the ID because it reads only the
                    // text after "CabinetID=".
                    if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                    {
                        moduleData += "ZoneId=" + deviceCabinet.ZoneId + ", ";
                    }
                    moduleData += string.Format(CultureInfo.InvariantCulture, "CabinetID={0}\r\n", deviceCabinet.SetId);
                    // Reads the rows for this cabinet's ModuleCount modules from the cabinet,
                    // addressed through its parent device.
                    Collection<List<int>> data = workflowWrapper.GetLowLevelCalibrationData(
                        DeviceInfoHelper.GetDeviceInfoParent(deviceCabinet.IPAddress).IPAddress,
                        deviceCabinet.IPAddress, deviceCabinet.ZoneId, deviceCabinet.SetId, deviceCabinet.ModuleCount);

                    for (int i = 0; i < data.Count; i++)
                    {
                        // Each row is written as its ints joined with ", ", and the first row of a
                        // cabinet carries the pending CabinetID line in front of it. If a cabinet
                        // returns no rows, its CabinetID line stays in moduleData and is written
                        // with the next cabinet's first row or with the closing marker.
                        List<string> stringList = data.ElementAt(i).ConvertAll(x => x.ToString());
                        string tempString = string.Join(", ", stringList);
                        moduleData += tempString;
                        if (!string.IsNullOrWhiteSpace(moduleData))
                        {
                            streamWriter.WriteLine(moduleData);
                            moduleData = string.Empty;
                        }
                    }
                }
                // The closing marker is appended to whatever text is left, so it comes after the
                // last row.
                moduleData += "</ModuleRGB>";
                streamWriter.WriteLine(moduleData);
                moduleData = string.Empty;
                ret = true;
            }
            catch
            {
                ret = false;
            }

            if (streamWriter != null)
            {
                streamWriter.Close();
                streamWriter = null;
            }

            return ret;
        }

        /// <summary>
        /// Parses the file on the UI thread and rejects it with the import-format message at the
        /// first problem. The parsed rows go to a worker only if both markers were seen and
        /// progressBar is null.
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                    DeviceInfoHelper.CurrentCabinetGroup.IPAddress,
                    string.Format(CultureInfo.InvariantCulture, "Import Low Level Calibration data start."), true);
                string readText = string.Empty;
                System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                dialog.Filter = "Files (*.txt, *.csv)|*.txt; *.csv";
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK 
                    && !string.IsNullOrWhiteSpace(dialog.FileName))
                {
                    // The whole file is trimmed and split on \n; each line is trimmed again below,
                    // which also drops the \r of Windows line endings.
                    readText = File.ReadAllText(dialog.FileName).Trim();
                    string[] lines = readText.Split('\n');

                    // counter is the 1-based row number within the current cabinet, or 0 before
                    // the first CabinetID line. cabinetList holds the IDs in file order,
                    // moduleRGBValues one payload per data row, and packetType each row's counter
                    // value.
                    int counter = 0;
                    int cabinetID;
                    List<int> cabinetList = new List<int>();
                    List<List<int>> moduleRGBValues = new List<List<int>>();
                    List<int> packetType = new List<int>();
                    bool moduleDataStart = false;
                    bool moduleDataEnd = false;
                    foreach (string line in lines)
                    {
                        string trimmedLine = line.Trim();
                        // Marker lines only set flags; other lines are parsed the same way
                        // wherever they sit relative to the markers.
                        if (trimmedLine == "<ModuleRGB>")
                        {
                            moduleDataStart = true;
                            continue;
                        }
                        else if(trimmedLine == "</ModuleRGB>")
                        {
                            moduleDataEnd = true;
                            continue;
                        }
                        else if (trimmedLine == null)
                        {
                            LEDMessageBox.Show(LanguageHelper.GetString(DataStringResourceID.ID01713));
                            break;
                        }

                        if (trimmedLine.Contains("CabinetID="))
                        {
                            // A CabinetID line is accepted only as the first one, or right after
                            // exactly ModuleCount data rows, where ModuleCount comes from
                            // DeviceInfoHelper.CurrentCabinet for every cabinet. With 12 modules,
                            // rows 1 to 12 leave counter at 13, which matches 12 + 1; only 11 rows
                            // leave it at 12 and the file is rejected.
                            if (counter == 0 || counter == DeviceInfoHelper.CurrentCabinet.ModuleCount + 1)
                            {
                                counter = 1;
                            }
                            else
                            {
                                LEDMessageBox.Show(LanguageHelper.GetString(DataStringResourceID.ID01713));
                                return;
                            }
                            // "CabinetID=" is 10 characters, so the ID is everything after it: for
                            // "ZoneId=2, CabinetID=5" that is "5". Non-numeric text makes
                            // int.Parse throw, and the catch below reports it as a format error.
                            int cabinetStart = trimmedLine.IndexOf("CabinetID=") + 10;
                            string cabinetSubstring = trimmedLine.Substring(cabinetStart);
                            // The ID must belong to a cabinet in the current cabinet group;
                            // otherwise the file is rejected.
                            if (DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.SetId == int.Parse(cabinetSubstring))
                                == null)
                            {
                                LEDMessageBox.Show(LanguageHelper.GetString(DataStringResourceID.ID01713));
                                return;
                            }
                            cabinetID = int.Parse(cabinetSubstring);
                            cabinetList.Add(cabinetID);
                        }
                        else
                        {
                            // Any other line is a data row: spaces are removed and it is split on
                            // commas. The payload is [number of values, row number, values...], so
                            // row 2 reading "10, 20, 30" becomes {3, 2, 10, 20, 30}.
                            trimmedLine = trimmedLine.Replace(" ", "");
                            string[] pieces = trimmedLine.Split(',');
                            packetType.Add(counter);
                            List<int> rgbValues = new List<int>();
                            rgbValues.Add(pieces.Length);
                            rgbValues.Add(counter);
                            for (int i=0; i<pieces.Length; i++)
                            {
                                // Each value must lie between 0 and 65535. An empty or non-numeric
                                // piece, such as one from a blank line, throws in int.Parse and
                                // ends in the catch.
                                if (int.Parse(pieces[i]) < 0 || int.Parse(pieces[i]) > 65535)
                                {
                                    LEDMessageBox.Show(LanguageHelper.GetString(DataStringResourceID.ID01713));
                                    return;
                                }
                                else
                                    rgbValues.Add(int.Parse(pieces[i]));
                            }
                            moduleRGBValues.Add(rgbValues);
                            counter++;
                        }
                    }
                    // A file that lacks either marker is rejected even if all its rows parsed.
                    if (progressBar == null && moduleDataStart && moduleDataEnd)
                    {
                        progressBar = new ProgressBar("Importing...", false);
                        if (progressBar != null)
                        {
                            using (var worker = new System.ComponentModel.BackgroundWorker())
                            {
                                worker.RunWorkerCompleted += bgworker_Import_RunWorkerCompleted;
                                worker.DoWork += bgworker_Import_DoWork;
                                // The three lists travel as one argument and are unpacked by
                                // position in bgworker_Import_DoWork.
                                List<object> args = new List<object>() { packetType, cabinetList, moduleRGBValues };
                                worker.RunWorkerAsync(args);
                                progressBar.ShowProgress();
                            }
                        }
                    }
                    else
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(DataStringResourceID.ID01713));
                        return;
                    }
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                        DeviceInfoHelper.CurrentCabinetGroup.IPAddress,
                        string.Format(CultureInfo.InvariantCulture, "Import Low Level Calibration data end."), true);
                }
            }
            catch (Exception)
            {
                LEDMessageBox.Show(LanguageHelper.GetString(DataStringResourceID.ID01713));
            }
        }

        /// <summary>
        /// Sends each row in file order with the import command, using the row's stored payload. A
        /// row numbered 1 starts a new cabinet, taken from cabinetList in order, so the k-th row 1
        /// pairs with the k-th CabinetID line. Rows are skipped while no cabinet has been looked
        /// up. The first failed send stops the loop with Result false, and if nothing is sent
        /// Result stays null.
        /// </summary>
        private void bgworker_Import_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;
            List<int> packetType = args[0] as List<int>;
            List<int> cabinetList = args[1] as List<int>;
            List<List<int>> moduleRGBValues = args[2] as List<List<int>>;

            DeviceInfo deviceInfoCabinet = null;
            int cabinetIndex = 0;
            for (int i = 0; i < packetType.Count; i++)
            {
                if (packetType[i] == 1)
                {
                    // A set ID that is no longer in the current cabinet group yields null here, so
                    // that cabinet's rows are skipped.
                    deviceInfoCabinet = DeviceInfoHelper.CurrentCabinetGroup.SubDevices.FirstOrDefault(x => x.SetId == cabinetList[cabinetIndex]);
                    cabinetIndex++;
                }
                if (deviceInfoCabinet != null)
                {
                    if (LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCalibrationData(ManagedCalibrationSettingCommand.CALIBRATION_PRV_IMPORT_COMMAND,
                        DeviceInfoHelper.GetDeviceInfoParent(deviceInfoCabinet.IPAddress).IPAddress, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, moduleRGBValues[i].ToArray()))
                    {
                        e.Result = true;
                    }
                    else
                    {
                        e.Result = false;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Closes the progress bar and reports the import outcome; a null Result, when no row was
        /// sent, shows no message.
        /// </summary>
        private void bgworker_Import_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
            }
            if (e.Result != null)
            {
                if ((bool)e.Result)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        LEDMessageBox.Show("The data has been successfully imported.", LEDMessageBoxType.Close);
                    });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        LEDMessageBox.Show("Failed to import data.", LEDMessageBoxType.Close);
                    });
                }
            }
        }

        /// <summary>
        /// Returns true when nothing is pending or the user picks Yes (apply all) or No (reset
        /// all); any other answer returns false so the caller stops. The chosen action only starts
        /// on a worker, so it may still be running when the caller goes on.
        /// </summary>
        private bool handlePendingPreviewedChanges()
        {
            bool ret = true;
            if (isModuleDataChanged.Any(x => x == true))
            {
                LEDMessageBoxResult result = LEDMessageBox.Show("Offset values are not applied. Do you want to apply the changed values?", LEDMessageBoxType.YesNo);
                if (result == LEDMessageBoxResult.Yes)
                {
                    applyAllAsync();
                    ret = true;
                }
                else if (result == LEDMessageBoxResult.No)
                {
                    resetAllAsync();
                    ret = true;
                }
                else
                {
                    ret = false;
                }
            }
            return ret;
        }
        /// <summary>
        /// Completion handler shared by preview, apply, apply all, reset, reset all and the pattern
        /// commands; it only closes the progress bar, because the success paths already updated the
        /// UI through the dispatcher.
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
        /// Clears the pattern toggles and sends the screen-blank command with the single byte 0xff
        /// to the cabinet's parent device.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            reset();
            progressBar = new ProgressBar(LanguageHelper.GetString(DataStringResourceID.ID01156), false);
            if (progressBar != null)
            {
                using (var worker = new System.ComponentModel.BackgroundWorker())
                {
                    worker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    worker.DoWork += bgworker_TestPatternOff_DoWork;
                    List<object> args = new List<object> { 0xff };
                    worker.RunWorkerAsync(args);
                    progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// The pattern toggles act as a radio group: reset() unchecks all four, including the
        /// sender, and the sender is checked again with handleEventPattern cleared.
        /// </summary>
        private void toggleButton_Checked(object sender, RoutedEventArgs e)
        {
            if (handleEventPattern)
            {
                reset();
                ToggleButton button = sender as ToggleButton;
                if (button != null)
                {
                    handleEventPattern = false;
                    button.IsChecked = true;
                    progressBar = new ProgressBar(LanguageHelper.GetString(DataStringResourceID.ID01156), false);
                    if (progressBar != null)
                    {
                        using (var worker = new System.ComponentModel.BackgroundWorker())
                        {
                            worker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                            worker.DoWork += bgworker_TestPattern_DoWork;
                            // The button's Tag holds the pattern number as hex text parsed to a
                            // byte, so a Tag of "0A" gives 10; a Tag that is not hex or is above
                            // FF throws.
                            List<object> args = new List<object> { (byte.Parse(button.Tag.ToString(), System.Globalization.NumberStyles.HexNumber)) };
                            worker.RunWorkerAsync(args);
                            progressBar.ShowProgress();
                        }
                    }
                }
            }
            else
            {
                handleEventPattern = true;
            }
        }

        /// <summary>
        /// Sends the pattern byte as a one-byte payload with the AGINGTEST system-setting command
        /// to the cabinet's parent device; a failure is only logged.
        /// </summary>
        private void bgworker_TestPattern_DoWork(object sender, DoWorkEventArgs e)
        {
            Byte patternnumber = Convert.ToByte((e.Argument as List<object>).ElementAt(0));
            byte[] inputData = new byte[1];
            inputData[0] = patternnumber;
            if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetSystemSetting(
                ManagedSystemSettingCommand.SERIES2_SYSTEM_SETTING_CMD_AGINGTEST,
                DeviceInfoHelper.GetDeviceInfoParent(
                    currentCabinet.IPAddress).IPAddress, false, inputData))
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                    "Failed to set Low Level Calibration test pattern.", true, true);
            }
        }

        /// <summary>
        /// Same as bgworker_TestPattern_DoWork but with SS_CMD_SCREENBLANK_ONOFF; it logs the same
        /// failure text.
        /// </summary>
        private void bgworker_TestPatternOff_DoWork(object sender, DoWorkEventArgs e)
        {
            Byte patternnumber = Convert.ToByte((e.Argument as List<object>).ElementAt(0));
            byte[] inputData = new byte[1];
            inputData[0] = patternnumber;
            if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetSystemSetting(
                ManagedSystemSettingCommand.SS_CMD_SCREENBLANK_ONOFF,
                DeviceInfoHelper.GetDeviceInfoParent(
                    currentCabinet.IPAddress).IPAddress, false, inputData))
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, DeviceInfoHelper.GetDeviceInfoParent(currentCabinet.IPAddress).IPAddress,
                    "Failed to set Low Level Calibration test pattern.", true, true);
            }
        }

        /// <summary>
        /// Unchecks the four pattern toggles tb1 to tb4 without changing handleEventPattern.
        /// </summary>
        private void reset()
        {
            tb1.IsChecked = false;
            tb2.IsChecked = false;
            tb3.IsChecked = false;
            tb4.IsChecked = false;
        }
    }
}
