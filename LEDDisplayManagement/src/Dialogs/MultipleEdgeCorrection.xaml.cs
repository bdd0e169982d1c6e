/*
 * Edits edge correction on the modules of every receiver under the current send box. The user
 * ticks module edges and sets an offset, and both are sent through the LED workflow wrapper. The
 * dialog hides its CabinetCalibration parent, which must be set with SetParent before it loads,
 * and clears all edge selections and zoom on load. Changing the spinner sends the selection with
 * mode 0, and Apply sends it with mode 1 behind a modal progress bar; both run
 * bgworker_Apply_DoWork on a BackgroundWorker and end in bgworker_Default_WorkCompleted. Closing
 * either shuts the parent or returns to it and reloads its module data.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for MultipleEdgeCorrection.xaml
    /// </summary>
    public partial class MultipleEdgeCorrection : BasePopupWindow
    {

        /// <summary>
        /// Decides what closing does to the parent: true closes it, while false, set only during
        /// btnSingleSelection_Click, keeps it and rereads its module edge correction data.
        /// </summary>
        private bool closeParent = true;
        /// <summary>
        /// Loaded and Closing dereference this, so SetParent must be called before the window is
        /// shown.
        /// </summary>
        private CabinetCalibration parentWindow;
        /// <summary>
        /// Set to true once any receiver has been sent edge data for at least one module; nothing
        /// in this class sets it back to false.
        /// </summary>
        public bool ModuleECChanged = false;

        public MultipleEdgeCorrection()
        {
            InitializeComponent();
            this.DataContext = ApplicationVM.Instance;
            this.Loaded += MultipleEdgeCorrection_Loaded;
            this.Closing += MultipleEdgeCorrection_Closing;
            // These models, and the UHD model when IGResolution is 1, get a larger fixed window
            // size.
            if (DeviceInfoHelper.CurrentSBox.ModelType == ModelType.WithCabinetIP8KTWL
                || DeviceInfoHelper.CurrentSBox.ModelType == ModelType.WithCabinetIP8K
                || DeviceInfoHelper.CurrentSBox.ModelType == ModelType.WithCabinetIP4KPILLAR
                || DeviceInfoHelper.CurrentSBox.ModelType == ModelType.WithCabinetIPAllInOne
                || (DeviceInfoHelper.CurrentSBox.ModelType == ModelType.WithCabinetIPUHD && DeviceInfoHelper.CurrentSBox.IGResolution == 1))
            {
                this.Width = 570;
                this.Height = 760;
            }
        }

        public void SetParent(CabinetCalibration parent)
        {
            parentWindow = parent;
        }

        private void MultipleEdgeCorrection_Loaded(object sender, RoutedEventArgs e)
        {
            // Hides the parent instead of closing it, so btnSingleSelection_Click can bring it
            // back by restoring Opacity.
            parentWindow.Opacity = 0;
            ResetAllEdges();
            // ZoomFactor 1 corresponds to 100%, the lower bound that ZoomOut steps down to.
            ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ZoomFactor = 1;
        }

        private void MultipleEdgeCorrection_Closing(object sender, CancelEventArgs e)
        {
            // Confirmation is asked only while Apply is enabled; any answer but Yes cancels the
            // close below and nothing is sent.
            if (!btnApply.IsEnabled || LEDMessageBox.Show("Are you sure you want to cancel? If you do not click Apply, the adjusted values will not be applied.", LEDMessageBoxType.YesNo) == LEDMessageBoxResult.Yes)
            {
                // A Tizen send box holds its receivers one level deeper, under its first sub
                // device; ResetAllEdges and bgworker_Apply_DoWork repeat the same descent.
                DeviceInfo device = DeviceInfoHelper.CurrentNode;
                if(device != null && device.IsTizenSBox)
                {
                    device = device.SubDevices.FirstOrDefault();
                }
                // Only the first connected receiver gets the closing command.
                var receiver = device?.SubDevices.FirstOrDefault(x => x.ConnectionStatus);
                if (receiver != null)
                {
                    LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                    // Sends the edge correction test command with the single value 2 instead of
                    // the mode, offset and module list built in bgworker_Apply_DoWork, then waits
                    // 100 ms before touching the windows.
                    wrapper.SetCalibrationData(ManagedCalibrationSettingCommand.CMD_TYPE_EC_TEST, DeviceInfoHelper.CurrentSBox.IPAddress, receiver.IPAddress, receiver.ZoneId, receiver.SetId, new int[] { 2 });
                    System.Threading.Thread.Sleep(100);
                }
                // Closing the parent ends the whole calibration flow and returns focus to the
                // owner; otherwise the parent stays open and rereads its module data.
                if (closeParent)
                {
                    parentWindow.Close();
                    if (Owner != null)
                    {
                        Owner.Focus();
                    }
                }
                else
                {
                    parentWindow.ReadModuleCalibrationECData();
                }

                // Whichever branch ran, the offset flag and every module's edge selection are
                // cleared.
                ApplicationVM.Instance.InformationVM.IsOffsetChanged = false;
                ResetAllEdges();
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Calls Reset on every module of every receiver under the current node, one level deeper
        /// for a Tizen send box; it does nothing when there is no node or the node has no sub
        /// devices.
        /// </summary>
        private void ResetAllEdges()
        {
            DeviceInfo currentNode = DeviceInfoHelper.CurrentNode;
            if (currentNode != null && currentNode.IsTizenSBox)
            {
                currentNode = currentNode.SubDevices.FirstOrDefault();
            }
            if (currentNode != null && currentNode.SubDevices.Count > 0)
            {
                foreach (DeviceInfo device in currentNode.SubDevices)
                    device.ModuleInfoCollection.ToList().ForEach(x => x.Reset());
            }
        }

        /// <summary>
        /// Each spinner change previews the offset on the hardware by sending the current selection
        /// with mode 0 and the spinner value, without a progress bar.
        /// </summary>
        private void spinner_Offset_ValueChanged(object sender, EventArgs e)
        {
            if (int.Parse(spinnerOffset.SpinnerValue) != 0) // This means Last Updated Offset value is not 0.
            {
                ApplicationVM.Instance.InformationVM.IsOffsetChanged = true; // This means value is changed from the earlier.
            }
            else
            {
                ApplicationVM.Instance.InformationVM.IsOffsetChanged = false; // This means value is reset to 0 from the earlier value.
            }

            if (DeviceInfoHelper.CurrentSBox != null)
            {
                CommonHelper.SetWaitCursor();
                using (BackgroundWorker bgWorker = new BackgroundWorker())
                {
                    bgWorker.DoWork += bgworker_Apply_DoWork;
                    bgWorker.RunWorkerCompleted += bgworker_Default_WorkCompleted;
                    // The argument list is { mode, offset text }, and bgworker_Apply_DoWork parses
                    // both with int.Parse.
                    var inputParams = new System.Collections.Generic.List<object>() { 0, spinnerOffset.SpinnerValue };
                    bgWorker.RunWorkerAsync(inputParams);
                }
            }
        }

        /// <summary>
        /// Non-null only while an Apply runs; bgworker_Default_WorkCompleted closes it and sets it
        /// back to null.
        /// </summary>
        ProgressBar progressBar;
        private void Apply_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceInfoHelper.CurrentSBox != null)
            {
                if (progressBar == null)
                {
                    progressBar = new ProgressBar(LanguageHelper.GetString("Progress_ApplyMultipleEdgeCorrection"), false);
                    if (progressBar != null)
                    {
                        CommonHelper.SetWaitCursor();
                        using (BackgroundWorker bgWorker = new BackgroundWorker())
                        {
                            bgWorker.DoWork += bgworker_Apply_DoWork;
                            bgWorker.RunWorkerCompleted += bgworker_Default_WorkCompleted;
                            var inputParams = new System.Collections.Generic.List<object>() { 1, spinnerOffset.SpinnerValue };
                            bgWorker.RunWorkerAsync(inputParams);
                        }
                        // The worker is started first, then ShowProgress blocks here modally until
                        // the completion handler calls CloseProgress.
                        progressBar.ShowProgress();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. For each receiver it builds one int array: mode, offset, a
        /// count slot, then an id and flag pair for each module with at least one selected edge.
        /// Receivers with no selected module are skipped.
        /// </summary>
        private void bgworker_Apply_DoWork(object sender, DoWorkEventArgs e)
        {
            var inputParams = e.Argument as System.Collections.Generic.List<object>;
            int LE_CAL_MODE = int.Parse(inputParams[0].ToString());
            int LE_Calibration_Top = int.Parse(inputParams[1].ToString());
            DeviceInfo parent = DeviceInfoHelper.CurrentNode;
            if (parent != null && parent.IsTizenSBox)
            {
                parent = parent.SubDevices.FirstOrDefault();
            }
            if (parent != null && parent.SubDevices.Count > 0)
            {
                foreach (DeviceInfo receiver in parent.SubDevices)
                {
                    System.Collections.Generic.List<int> moduleEdgeList = new System.Collections.Generic.List<int>();
                    LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                    moduleEdgeList.Clear();
                    moduleEdgeList.Add(LE_CAL_MODE);
                    moduleEdgeList.Add(LE_Calibration_Top);
                    moduleEdgeList.Add(0);
                    foreach (DeviceInfo.ModuleInfo module in receiver.ModuleInfoCollection)
                    {
                        // Edges are packed as bits: top 1, left 2, right 4, bottom 8. A module
                        // with top and bottom selected gets flag 9.
                        int flag = 0;
                        if (module.TopEdgeSelected)
                            flag = flag + 1;
                        if (module.LeftEdgeSelected)
                            flag = flag + 2;
                        if (module.RightEdgeSelected)
                            flag = flag + 4;
                        if (module.BottomEdgeSelected)
                            flag = flag + 8;
                        if (flag > 0)
                        {
                            moduleEdgeList.Add(module.Id);
                            moduleEdgeList.Add(flag);
                        }
                    }
                    // More than the three header values means at least one module pair was added.
                    if (moduleEdgeList.Count > 3)
                    {
                        // The count slot holds the number of ints after the header, which is twice
                        // the module count: two modules give a list of 7 and a count of 4.
                        moduleEdgeList[2] = moduleEdgeList.Count - 3;
                        wrapper.SetCalibrationData(ManagedCalibrationSettingCommand.CMD_TYPE_EC_TEST, DeviceInfoHelper.CurrentSBox.IPAddress, receiver.IPAddress, receiver.ZoneId, receiver.SetId, moduleEdgeList.ToArray());
                        ModuleECChanged = true;
                        // After an Apply, the spinner and offset flag are set back to zero on the
                        // UI thread, because this handler runs off it; this happens once for each
                        // receiver that was sent data.
                        if (LE_CAL_MODE == 1)
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                spinnerOffset.SpinnerValue = "0";
                                ApplicationVM.Instance.InformationVM.IsOffsetChanged = false;
                            }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread once the worker finishes, for both preview and Apply. It restores
        /// the cursor, closes any progress bar, which ends the modal wait in Apply_Click, and shows
        /// the message of any exception the worker threw.
        /// </summary>
        private void bgworker_Default_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CommonHelper.SetDefaultCursor();
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
            }
            if (e.Error != null)
            {
                System.Windows.MessageBox.Show(e.Error.Message);
            }
        }

        private void btnSingleSelection_Click(object sender, RoutedEventArgs e)
        {
            // Closes with closeParent false so Closing rereads the parent's data instead of
            // closing it. If the close went through, the parent is shown again, and the flag is
            // restored for later closes.
            closeParent = false;
            Close();
            if (!IsVisible)
                parentWindow.Opacity = 1;
            closeParent = true;
        }

        private void btnDeselectAll_Click(object sender, RoutedEventArgs e)
        {
            if (LEDMessageBox.Show("Do you really want to deselect all the lines? The adjusted values will not be applied to the deselected lines when you click Apply.", LEDMessageBoxType.YesNo) == LEDMessageBoxResult.Yes)
            {
                // Unlike ResetAllEdges alone, this also zeroes the spinner and clears both view
                // model flags.
                ResetAllEdges();
                spinnerOffset.SpinnerValue = "0";
                ApplicationVM.Instance.InformationVM.IsMinimumOneEdgeSelected = false;
                ApplicationVM.Instance.InformationVM.IsOffsetChanged = false;
            }
        }

        private void btn_ZoomMinus_Click(object sender, RoutedEventArgs e)
        {
            ZoomOut();
        }

        private void btn_ZoomPlus_Click(object sender, RoutedEventArgs e)
        {
            ZoomIn();
        }

        /// <summary>
        /// Acts only when the sender is a TextBox; a positive delta zooms in, a negative one zooms
        /// out, and zero does nothing.
        /// </summary>
        private void tbZoom_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!(sender is System.Windows.Controls.TextBox))
                return;
            if (e.Delta > 0)
                ZoomIn();
            else if (e.Delta < 0)
                ZoomOut();
        }

        /// <summary>
        /// Ctrl+wheel zooms and marks the event handled so it goes no further; without Ctrl the
        /// wheel event passes through untouched.
        /// </summary>
        private void ViewportCalibrationDeviceLayout_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (e.Delta > 0)
                {
                    ZoomIn();
                }
                else if (e.Delta < 0)
                {
                    ZoomOut();
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Reads the percentage from tbZoom, steps it up by 10 to at most 500 and applies it as a
        /// factor, so 110% gives ZoomFactor 1.1. At 500 the value stays and the plus button is
        /// disabled.
        /// </summary>
        private void ZoomIn()
        {
            double currentVal = double.Parse(tbZoom.Text.Trim(new[] { '%' }));
            if (currentVal < 500)
            {
                currentVal += 10;
                tbZoom.Text = currentVal.ToString() + "%";
            }
            if (currentVal == 500)
                btnZoomPlus.IsEnabled = false;
            btnZoomMinus.IsEnabled = true;
            ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ZoomFactor = currentVal / 100.0;
        }

        /// <summary>
        /// Works like ZoomIn with 100 as the floor: 110% steps to 100%, sets ZoomFactor 1.0 and
        /// disables the minus button.
        /// </summary>
        private void ZoomOut()
        {
            double currentVal = double.Parse(tbZoom.Text.Trim(new[] { '%' }));
            if (currentVal > 100)
            {
                currentVal -= 10;
                tbZoom.Text = currentVal.ToString() + "%";
            }
            if (currentVal == 100)
                btnZoomMinus.IsEnabled = false;
            btnZoomPlus.IsEnabled = true;
            ApplicationVM.Instance.ViewPortVM.CurrentViewPort.ZoomFactor = currentVal / 100.0;
        }
    }
}
