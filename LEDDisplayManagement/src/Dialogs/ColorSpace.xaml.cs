/*
 * Shows and edits the color space of the devices selected in the tree, along with a custom color
 * choice and red, green and blue delta sliders that are enabled only for one particular color
 * space. When the dialog loads, a background worker reads the current device's color space and
 * custom values. After that, each user change starts one background worker per selected device;
 * the worker stores the new value in the model, sends the command, and on failure restores the old
 * value and logs it. All workers share one completion handler that counts down the work, closes
 * the progress bar and restores the cursor. Two flags keep control updates that the user did not
 * make from being sent: the combo handlers need controlValueChangedByUser, and the slider handlers
 * need InformationVM.ExecuteCommand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for ColorSpace
    /// </summary>
    public partial class ColorSpace : BasePopupWindow
    {
        /// <summary>
        /// Number of outstanding reset workers. Only button_Reset_Click raises it, but every worker
        /// completion lowers it, so it can go below zero; the completion handler treats any value
        /// at or below zero as finished.
        /// </summary>
        int progressBarCount;
        /// <summary>
        /// Progress indicator used by the load and reset paths; the completion handler closes it
        /// and sets it to null once the count reaches zero.
        /// </summary>
        ProgressBar progressBar = null;
        /// <summary>
        /// Set by the combos' preview input events and cleared on first use, on mouse leave and on
        /// worker completion, so only a selection change that follows real user input is sent to
        /// the devices.
        /// </summary>
        bool controlValueChangedByUser = false;

        public ColorSpace()
        {
            InitializeComponent();
            // The dialog binds to the current device only, while the change handlers send to every
            // device in the tree selection.
            this.DataContext = DeviceInfoHelper.CurrentSBox;
            Loaded += ColorSpace_Loaded;
            controlValueChangedByUser = false;
            // While this is false the slider handlers send nothing; only
            // bgworker_RunWorkerCompleted sets it to true, so slider values that arrive during the
            // initial load are not written back to the devices.
            InformationVM.ExecuteCommand = false;

            // Clear the keyboard focus when the dialog background is clicked.
            this.MouseDown += (sender, e) =>
            {
                FocusManager.SetFocusedElement(this, null);
            };
        }

        /// <summary>
        /// Reads the current device's settings on a worker thread, with the wait cursor and a
        /// progress bar shown until bgworker_RunWorkerCompleted closes them.
        /// </summary>
        void ColorSpace_Loaded(object sender, RoutedEventArgs e)
        {
            // Display progress bar while loading the data.
            progressBar = new ProgressBar(LanguageHelper.GetString(1678), false);
            if (progressBar != null)
            {
                using (BackgroundWorker bgworker_LoadData = new BackgroundWorker())
                {
                    bgworker_LoadData.DoWork += bgworker_LoadData_DoWork;
                    bgworker_LoadData.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    CommonHelper.SetWaitCursor();
                    bgworker_LoadData.RunWorkerAsync();
                }
                progressBar.ShowProgress();
            }
        }

        void bgworker_LoadData_DoWork(object sender, DoWorkEventArgs e)
        {
            // Starts as the EDID value, so if GetColorSpace does not write the ref argument, the
            // lookup below resolves the EDID entry.
            int colorSpace = (int)ManagedColorSpaceType.eManagedColorSpaceType_EDID;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetColorSpace(DeviceInfoHelper.CurrentSBox.IPAddress, ref colorSpace);
            // Reverse lookup from device number to display name. If no entry has that value,
            // FirstOrDefault returns a default pair whose Key is null, and the ?? falls back to
            // UIHelpers.DefaultColorSpace.
            DeviceInfoHelper.CurrentSBox.ColorSpace = UIHelpers.ColorSpaceCombineDictionary.FirstOrDefault(x => x.Value == colorSpace).Key ?? UIHelpers.DefaultColorSpace;

            // Also reads the custom values and enables or disables the custom controls to match
            // the color space just stored.
            getColorSpaceCustomData(DeviceInfoHelper.CurrentSBox);
        }

        /// <summary>
        /// Sends the newly selected color space to each selected device, one worker per device, but
        /// only when the change followed user input on the combo.
        /// </summary>
        private void combo_ColorSpace_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser)
            {
                // Cleared at once, so any later selection change needs fresh user input before it
                // is sent.
                controlValueChangedByUser = false;
                foreach (var deviceInfoSBox in TreeViewVM.GetSelectedDeviceList())
                {
                    using (BackgroundWorker bgworker_ColorSpace = new BackgroundWorker())
                    {
                        bgworker_ColorSpace.DoWork += bgworker_ColorSpace_DoWork;
                        bgworker_ColorSpace.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                        CommonHelper.SetWaitCursor();
                        // The selected item is read here on the UI thread and passed as a string
                        // together with the device, because DoWork runs on a worker thread and
                        // cannot read the control.
                        List<object> paramList = new List<object> { cbColorSpace.SelectedItem.ToString(), deviceInfoSBox };
                        bgworker_ColorSpace.RunWorkerAsync(paramList);
                    }
                }
            }
        }

        /// <summary>
        /// If SetPictureSetting returns false, the previous name is restored and a communications
        /// log entry is added. The custom data refresh runs in both cases, so the enabled state of
        /// the controls follows the color space the model keeps.
        /// </summary>
        void bgworker_ColorSpace_DoWork(object sender, DoWorkEventArgs e)
        {
            var paramList = e.Argument as List<object>;
            var deviceInfoSBox = paramList[1] as DeviceInfo;

            string oldItem = deviceInfoSBox.ColorSpace;
            deviceInfoSBox.ColorSpace = paramList[0] as string;

            // The indexer throws KeyNotFoundException if the name is not a key of
            // ColorSpaceCombineDictionary; the mapped number is sent as a one-element array.
            var colorSpaceData = new int[] { (int)UIHelpers.ColorSpaceCombineDictionary[deviceInfoSBox.ColorSpace] };

            if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetPictureSetting(ManagedPictureSettingCommand.ePictureSettingCommand_ColorSpaceOption, deviceInfoSBox.IPAddress, false, colorSpaceData))
            {
                deviceInfoSBox.ColorSpace = oldItem;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Color Space.", true, true);
            }

            getColorSpaceCustomData(deviceInfoSBox);
        }

        /// <summary>
        /// Same gating and one-worker-per-device pattern as the color space combo, applied to the
        /// custom color choice.
        /// </summary>
        private void combo_ColorSpaceColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser)
            {
                controlValueChangedByUser = false;
                foreach (var deviceInfoSBox in TreeViewVM.GetSelectedDeviceList())
                {
                    using (BackgroundWorker bgworker_ColorSpaceColor = new BackgroundWorker())
                    {
                        bgworker_ColorSpaceColor.DoWork += bgworker_ColorSpaceColor_DoWork;
                        bgworker_ColorSpaceColor.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                        CommonHelper.SetWaitCursor();

                        List<object> paramList = new List<object> { cbColorSpaceColor.SelectedItem.ToString(), deviceInfoSBox };
                        bgworker_ColorSpaceColor.RunWorkerAsync(paramList);
                    }
                }
            }
        }

        void bgworker_ColorSpaceColor_DoWork(object sender, DoWorkEventArgs e)
        {
            var paramList = e.Argument as List<object>;
            var deviceInfoSBox = paramList[1] as DeviceInfo;

            string oldItem = deviceInfoSBox.ColorSpaceColor;
            deviceInfoSBox.ColorSpaceColor = paramList[0] as string;

            // Name-to-number lookup; a name missing from ColorSpaceColorDictionary throws
            // KeyNotFoundException.
            int colorSpaceColor = UIHelpers.ColorSpaceColorDictionary[deviceInfoSBox.ColorSpaceColor];

            if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetColorSpaceCustomData(deviceInfoSBox.IPAddress, ManagedColorSpaceCustomSetting.eColorSpaceCustomSetting_ColorSpaceColor, colorSpaceColor))
            {
                deviceInfoSBox.ColorSpaceColor = oldItem;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Color Space Color.", true, true);
                // Unlike the color space path, a failed send returns here without rereading the
                // custom data.
                return;
            }

            getColorSpaceCustomData(deviceInfoSBox);
        }

        /// <summary>
        /// Sends the red delta to each selected device whenever ExecuteCommand is true. There is no
        /// per-input flag here as there is for the combos, so any value change while the flag is
        /// set is sent.
        /// </summary>
        private void slider_Red_OnValueChanged(object sender, EventArgs e)
        {
            if (InformationVM.ExecuteCommand)
            {
                foreach (var deviceInfoSBox in TreeViewVM.GetSelectedDeviceList())
                {
                    using (BackgroundWorker bgworker_SliderRedValueChanged = new BackgroundWorker())
                    {
                        bgworker_SliderRedValueChanged.DoWork += bgworker_SliderRedValueChanged_DoWork;
                        bgworker_SliderRedValueChanged.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                        CommonHelper.SetWaitCursor();

                        // ControlValue is formatted and parsed with the invariant culture on the
                        // UI thread. It must render as a whole number, or int.Parse throws
                        // FormatException.
                        List<object> paramList = new List<object> { int.Parse(sliderRed.ControlValue.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), deviceInfoSBox };
                        bgworker_SliderRedValueChanged.RunWorkerAsync(paramList);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the new red delta, sends it, and on failure restores the old value and logs; the
        /// custom data is not reread afterwards.
        /// </summary>
        void bgworker_SliderRedValueChanged_DoWork(object sender, DoWorkEventArgs e)
        {
            var paramList = e.Argument as List<object>;
            var deviceInfoSBox = paramList[1] as DeviceInfo;

            int oldItem = deviceInfoSBox.ColorSpaceRed;
            deviceInfoSBox.ColorSpaceRed = (int)paramList[0];

            if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetColorSpaceCustomData(deviceInfoSBox.IPAddress, ManagedColorSpaceCustomSetting.eColorSpaceCustomSetting_RedDelta, deviceInfoSBox.ColorSpaceRed))
            {
                deviceInfoSBox.ColorSpaceRed = oldItem;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Color Space Red value.", true, true);
            }
        }

        /// <summary>
        /// Green counterpart of slider_Red_OnValueChanged, with the same ExecuteCommand gate and
        /// whole-number parse.
        /// </summary>
        private void slider_Green_OnValueChanged(object sender, EventArgs e)
        {
            if (InformationVM.ExecuteCommand)
            {
                foreach (var deviceInfoSBox in TreeViewVM.GetSelectedDeviceList())
                {
                    using (BackgroundWorker bgworker_SliderGreenValueChanged = new BackgroundWorker())
                    {
                        bgworker_SliderGreenValueChanged.DoWork += bgworker_SliderGreenValueChanged_DoWork;
                        bgworker_SliderGreenValueChanged.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                        CommonHelper.SetWaitCursor();

                        List<object> paramList = new List<object> { int.Parse(sliderGreen.ControlValue.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), deviceInfoSBox };
                        bgworker_SliderGreenValueChanged.RunWorkerAsync(paramList);
                    }
                }
            }
        }

        /// <summary>
        /// Same store, send and restore-on-failure steps as the red worker, using the green delta
        /// setting.
        /// </summary>
        void bgworker_SliderGreenValueChanged_DoWork(object sender, DoWorkEventArgs e)
        {
            var paramList = e.Argument as List<object>;
            var deviceInfoSBox = paramList[1] as DeviceInfo;

            int oldItem = deviceInfoSBox.ColorSpaceGreen;
            deviceInfoSBox.ColorSpaceGreen = (int)paramList[0];

            if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetColorSpaceCustomData(deviceInfoSBox.IPAddress, ManagedColorSpaceCustomSetting.eColorSpaceCustomSetting_GreenDelta, deviceInfoSBox.ColorSpaceGreen))
            {
                deviceInfoSBox.ColorSpaceGreen = oldItem;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Color Space Green value.", true, true);
            }
        }

        /// <summary>
        /// Blue counterpart of slider_Red_OnValueChanged, with the same ExecuteCommand gate and
        /// whole-number parse.
        /// </summary>
        private void slider_Blue_OnValueChanged(object sender, EventArgs e)
        {
            if (InformationVM.ExecuteCommand)
            {
                foreach (var deviceInfoSBox in TreeViewVM.GetSelectedDeviceList())
                {
                    using (BackgroundWorker bgworker_SliderBlueValueChanged = new BackgroundWorker())
                    {
                        bgworker_SliderBlueValueChanged.DoWork += bgworker_SliderBlueValueChanged_DoWork;
                        bgworker_SliderBlueValueChanged.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                        CommonHelper.SetWaitCursor();

                        List<object> paramList = new List<object> { int.Parse(sliderBlue.ControlValue.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), deviceInfoSBox };
                        bgworker_SliderBlueValueChanged.RunWorkerAsync(paramList);
                    }
                }
            }
        }

        /// <summary>
        /// Same store, send and restore-on-failure steps as the red worker, using the blue delta
        /// setting.
        /// </summary>
        void bgworker_SliderBlueValueChanged_DoWork(object sender, DoWorkEventArgs e)
        {
            var paramList = e.Argument as List<object>;
            var deviceInfoSBox = paramList[1] as DeviceInfo;

            int oldItem = deviceInfoSBox.ColorSpaceBlue;
            deviceInfoSBox.ColorSpaceBlue = (int)paramList[0];

            if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetColorSpaceCustomData(deviceInfoSBox.IPAddress, ManagedColorSpaceCustomSetting.eColorSpaceCustomSetting_BlueDelta, deviceInfoSBox.ColorSpaceBlue))
            {
                deviceInfoSBox.ColorSpaceBlue = oldItem;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Color Space Blue value.", true, true);
            }
        }

        /// <summary>
        /// Resets the custom settings of each selected device on its own worker and counts the
        /// workers, so the progress bar closes only when the last one finishes. For example, three
        /// devices raise the count to 3, and the third completion brings it back to 0.
        /// </summary>
        private void button_Reset_Click(object sender, RoutedEventArgs e)
        {
            // Display progress bar while loading the data.
            progressBarCount = 0;
            progressBar = new ProgressBar(LanguageHelper.GetString(1530), false);
            if (progressBar != null)
            {
                var deviceInfoSBoxes = TreeViewVM.GetSelectedDeviceList();
                if (deviceInfoSBoxes.Count > 0)
                {
                    foreach (var deviceInfoSBox in deviceInfoSBoxes)
                    {
                        using (BackgroundWorker bgworker_Reset = new BackgroundWorker())
                        {
                            bgworker_Reset.DoWork += bgworker_Reset_DoWork;
                            bgworker_Reset.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                            CommonHelper.SetWaitCursor();
                            bgworker_Reset.RunWorkerAsync(deviceInfoSBox);
                            progressBarCount++;
                        }
                    }
                }
                // With no devices selected no worker starts and no completion will fire, so the
                // progress bar is not shown.
                if (progressBarCount > 0)
                {
                    progressBar.ShowProgress();
                }
            }
        }

        void bgworker_Reset_DoWork(object sender, DoWorkEventArgs e)
        {
            var deviceInfoSBox = e.Argument as DeviceInfo;
            // The result of the reset command is not checked; the values are then reread from the
            // device so the model shows what the device holds after the reset.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetColorSpaceCustomData(deviceInfoSBox.IPAddress, ManagedColorSpaceCustomSetting.eColorSpaceCustomSetting_Reset, 0);

            getColorSpaceCustomData(deviceInfoSBox);
        }

        /// <summary>
        /// Runs on worker threads. When the model's color space equals localized string 1297, it
        /// reads the custom color and the three deltas into the model and enables the custom
        /// controls; for any other color space it only disables them.
        /// </summary>
        void getColorSpaceCustomData(DeviceInfo deviceInfoSBox)
        {
            if (deviceInfoSBox.ColorSpace == LanguageHelper.GetString(1297))
            {
                int colorSpaceColor = 0, colorSpaceRed = 0, colorSpaceGreen = 0, colorSpaceBlue = 0;
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetColorSpaceCustomData(deviceInfoSBox.IPAddress, ref colorSpaceColor, ref colorSpaceRed, ref colorSpaceGreen, ref colorSpaceBlue);
                // Reverse lookup; a device value with no entry in the dictionary leaves
                // ColorSpaceColor null.
                deviceInfoSBox.ColorSpaceColor = UIHelpers.ColorSpaceColorDictionary.FirstOrDefault(x => x.Value == colorSpaceColor).Key;
                deviceInfoSBox.ColorSpaceRed = colorSpaceRed;
                deviceInfoSBox.ColorSpaceGreen = colorSpaceGreen;
                deviceInfoSBox.ColorSpaceBlue = colorSpaceBlue;

                // Controls belong to the UI thread, so enabling goes through the dispatcher;
                // Invoke blocks the worker until the UI thread has applied it.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    cbColorSpaceColor.IsEnabled = true;
                    sliderRed.IsEnabled = true;
                    sliderGreen.IsEnabled = true;
                    sliderBlue.IsEnabled = true;
                    btnReset.IsEnabled = true;
                });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    cbColorSpaceColor.IsEnabled = false;
                    sliderRed.IsEnabled = false;
                    sliderGreen.IsEnabled = false;
                    sliderBlue.IsEnabled = false;
                    btnReset.IsEnabled = false;
                });

            }
        }

        /// <summary>
        /// Shared completion handler for every worker, raised on the UI thread that started the
        /// worker. Once the count is at or below zero, it restores the cursor, closes the progress
        /// bar, clears the combo flag and sets ExecuteCommand, so sliders start sending after the
        /// first load completes.
        /// </summary>
        void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBarCount--;
            if (progressBarCount <= 0)
            {
                CommonHelper.SetDefaultCursor();

                // Close progress bar
                if (progressBar != null)
                {
                    progressBar.CloseProgress();
                    progressBar = null;
                }

                controlValueChangedByUser = false;
                InformationVM.ExecuteCommand = true;
            }
        }

        /// <summary>
        /// Preview events fire before the combo handles the input, so the flag is already set when
        /// the resulting SelectionChanged arrives.
        /// </summary>
        private void combo_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            controlValueChangedByUser = true;
        }

        private void combo_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            controlValueChangedByUser = true;
        }

        private void combo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            controlValueChangedByUser = true;
        }

        /// <summary>
        /// Clears a flag left by input that changed nothing, so a later selection change not made
        /// by the user is not sent.
        /// </summary>
        private void combo_MouseLeave(object sender, MouseEventArgs e)
        {
            controlValueChangedByUser = false;
        }
    }
}
