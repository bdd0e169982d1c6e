/*
 * Applies picture and dimming settings from the information view to every device selected in the
 * tree, running each device's network work on its own BackgroundWorker so the UI thread stays
 * free. A UI handler reads the control's value on the UI thread, packs it with a DeviceInfo into a
 * List<object>, and starts one worker per selected device. The matching DoWork method unpacks the
 * list by fixed index and sends the value through the LEDWorkflowCLIWrapper singleton. In most
 * DoWork methods the model's old value is saved first, then restored and a Communications log
 * entry added when the wrapper returns false, and the value is persisted through an
 * UpdateSBox...DB call only after success. The combo handlers share the controlValueChangedByUser
 * field, which they clear before starting work, and the combo and spinner handlers all require
 * InformationVM.ExecuteCommand.
 */
using LEDDisplayManagement.Controls;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using Action = System.Action;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for InformationView.xaml.
    /// </summary>
    public partial class InformationView : UserControl
    {
        #region "COLOR TEMPARATURE"

        // Call back functions
        /// <summary>
        /// Bgworkers the color temp work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void bgworker_ColorTemp_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument list is built as { value, device }, so the indexes read here must match
            // the order used by whatever code starts this worker; argList[0] must be a boxed int
            // for the unboxing cast below to succeed.
            List<object> argList = e.Argument as List<object>;
            DeviceInfo deviceInfoSBox = argList[1] as DeviceInfo;

            // The model is updated before the device call, so the original is kept here to be put
            // back if the device does not accept the change.
            int colorTemparatureOrg = deviceInfoSBox.ColorTemperature;
            deviceInfoSBox.ColorTemperature = (int)argList[0];

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            int[] newValue = new int[1];
            // The value sent is the temperature divided by 100 with integer division: 6500 gives
            // 65, and 6550 also gives 65 because the remainder is dropped.
            newValue[0] = deviceInfoSBox.ColorTemperature / 100;
            // A false return means the setting was not applied to the device at IPAddress; the
            // call is not retried.
            bool result = ledWorkflow.SetPictureSetting(ManagedPictureSettingCommand.SRGB_COLOR_TEMPERATURE
                                                    , deviceInfoSBox.IPAddress
                                                    , false
                                                    , newValue
                                                    );
            if (!result)
            {
                // set the previous value
                deviceInfoSBox.ColorTemperature = colorTemparatureOrg;
                // Failure is only logged to the monitor window and the method returns normally, so
                // the completion handler sees no exception from this worker.
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Color Temperature.");
                return;
            }

            // The DB is written only after the device accepted the value, and it stores the
            // divided value (65 for 6500), not the full temperature.
            ledWorkflow.UpdateSBoxColorTemperatureDB(deviceInfoSBox.IPAddress, newValue[0]);
        }
        #endregion "COLOR TEMPARATURE"

        #region "GAMMA Setting"


        #region "GAMMA MODE"
        /// <summary>
        /// Handles the SelectionChanged event of the combo_GammaMode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs" /> instance containing the event data.</param>
        private void combo_GammaMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Nothing is sent unless both the class field controlValueChangedByUser and
            // InformationVM.ExecuteCommand are true.
            if (controlValueChangedByUser && InformationVM.ExecuteCommand)
            {
                // The flag is cleared at once, so any further SelectionChanged is ignored until
                // other code sets it true again; it is cleared even if the early return below is
                // taken.
                controlValueChangedByUser = false;
                if (DeviceInfoHelper.CurrentSBox == null)
                {
                    return;
                }
                // The wait cursor is set once for the whole batch, and each worker gets
                // bgworker_CursorOnly_WorkCompleted as its completion handler.
                CommonHelper.SetWaitCursor();

                // Every selected device gets the new mode, not only the current SBox; an empty
                // selection starts no workers although the wait cursor has already been set.
                List<DeviceInfo> selectedDevices = TreeViewVM.GetSelectedDeviceList(false);
                foreach (DeviceInfo deviceInfoSBox in selectedDevices)
                {
                    // One worker per device lets the devices be updated concurrently on pool
                    // threads, so the workers may finish in any order.
                    BackgroundWorker bgworker = new BackgroundWorker();
                    bgworker.DoWork += new DoWorkEventHandler(bgworker_GammaMode_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                    // The selected item is read here on the UI thread and handed over as a string,
                    // because the worker thread cannot access WPF controls.
                    bgworker.RunWorkerAsync(new List<object>() { comboGammaMode.SelectedItem.ToString(), deviceInfoSBox });
                }
            }
        }

        // Call back functions
        /// <summary>
        /// Bgworkers the gamma mode work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void bgworker_GammaMode_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argList = e.Argument as List<object>;
            DeviceInfo deviceInfoSBox = argList[1] as DeviceInfo;

            // The previous name is kept so it can be restored when the device rejects the change.
            string gammaModeOrg = deviceInfoSBox.GammaMode;
            deviceInfoSBox.GammaMode = argList[0] as string;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            int[] newValue = new int[1];
            // The display name is turned into the numeric code sent to the device through
            // UIHelpers.GammaModeDictionaryCombined, so the combo's item text must be a key of
            // that table.
            newValue[0] = UIHelpers.GammaModeDictionaryCombined[deviceInfoSBox.GammaMode];
            bool result = ledWorkflow.SetPictureSetting(ManagedPictureSettingCommand.SRGB_GAMMA_MODE
                                                    , deviceInfoSBox.IPAddress
                                                    , false
                                                    , newValue
                                                    );
            if (!result)
            {
                // set the previous value
                deviceInfoSBox.GammaMode = gammaModeOrg;
                // The failure is logged against the device's address so the monitor window shows
                // which device failed.
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Gamma Mode.");
                return;
            }

            // The numeric code, not the display name, is persisted, and only after the device
            // accepted it.
            ledWorkflow.UpdateSBoxGammaModeDB(deviceInfoSBox.IPAddress, newValue[0]);
        }
        #endregion "GAMMA MODE"

        #region "GAMMA"
        /// <summary>
        /// Handles the SelectionChanged event of the combo_Gamma control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs" /> instance containing the event data.</param>
        private void combo_Gamma_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same gating as the gamma mode handler: both the user-change flag and ExecuteCommand
            // must be true.
            if (controlValueChangedByUser && InformationVM.ExecuteCommand)
            {
                // Clearing the flag before the early return means a selection made while there is
                // no current SBox is consumed and sends nothing.
                controlValueChangedByUser = false;
                if (DeviceInfoHelper.CurrentSBox == null)
                {
                    return;
                }
                CommonHelper.SetWaitCursor();

                // Each selected device gets its own worker, in the order the tree returns them.
                List<DeviceInfo> selectedDevices = TreeViewVM.GetSelectedDeviceList(false);
                foreach (DeviceInfo deviceInfoSBox in selectedDevices)
                {
                    BackgroundWorker bgworker = new BackgroundWorker();
                    bgworker.DoWork += new DoWorkEventHandler(bgworker_Gamma_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                    // The gamma value is captured as text on the UI thread before the worker
                    // starts.
                    bgworker.RunWorkerAsync(new List<object>() { comboGamma.SelectedItem.ToString(), deviceInfoSBox });
                }
            }
        }

        // Call back functions
        /// <summary>
        /// Bgworkers the gamma work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void bgworker_Gamma_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argList = e.Argument as List<object>;
            DeviceInfo deviceInfoSBox = argList[1] as DeviceInfo;

            // The previous gamma text is saved because the model is changed before the device
            // call.
            string gammaOrg = deviceInfoSBox.Gamma;
            deviceInfoSBox.Gamma = argList[0] as string;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            int[] newValue = new int[1];
            // Gamma uses UIHelpers.GammaDictionarySubOpt1 for the name-to-code lookup, a different
            // table from the gamma mode handler.
            newValue[0] = UIHelpers.GammaDictionarySubOpt1[deviceInfoSBox.Gamma];
            bool result = ledWorkflow.SetPictureSetting(ManagedPictureSettingCommand.SRGB_GAMMA
                                                    , deviceInfoSBox.IPAddress
                                                    , false
                                                    , newValue
                                                    );
            if (!result)
            {
                // set the previous value
                deviceInfoSBox.Gamma = gammaOrg;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Gamma.");
                return;
            }

            // The gamma code is written to the DB only on success.
            ledWorkflow.UpdateSBoxGammaDB(deviceInfoSBox.IPAddress, newValue[0]);
        }
        #endregion "GAMMA"

        #region "WHITE BALANCE"

        /// <summary>
        /// Handles the Click event of the button_WhiteBalance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void button_WhiteBalance_Click(object sender, RoutedEventArgs e)
        {
            // The white balance window is created fresh on each click and shown modally;
            // ShowDialog blocks this handler until it closes, and its result is not used.
            WhiteBalance wbWindow = new WhiteBalance();
            wbWindow.Owner = Application.Current.MainWindow;
            wbWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            wbWindow.ShowDialog();
        }
        #endregion "WHITE BALANCE"

        #region "LED PICTURE SIZE"

        /// <summary>
        /// Handles the Click event of the button_LEDPictureSize control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void button_LEDPictureSize_Click(object sender, RoutedEventArgs e)
        {
            // Same modal pattern as the other setting windows: a new instance, owned by the main
            // window and centred on it.
            LEDPictureSize ledSizeWindow = new LEDPictureSize();
            ledSizeWindow.Owner = Application.Current.MainWindow;
            ledSizeWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ledSizeWindow.ShowDialog();
        }

        /// <summary>
        /// Opens the OSD window modally over the main window; the dialog result is not used.
        /// </summary>
        private void button_OSD_Click(object sender, RoutedEventArgs e)
        {
            OSD osdWindow = new OSD();
            osdWindow.Owner = Application.Current.MainWindow;
            osdWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            osdWindow.ShowDialog();
        }

        /// <summary>
        /// Opens the display orientation window modally over the main window; the dialog result is
        /// not used.
        /// </summary>
        private void button_DisplayOrientation_Click(object sender, RoutedEventArgs e)
        {
            DisplayOrientation orientationWindow = new DisplayOrientation();
            orientationWindow.Owner = Application.Current.MainWindow;
            orientationWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            orientationWindow.ShowDialog();
        }
        #endregion "LED PICTURE SIZE"

        #region "INVERSE TONE MAPPING"

        /// <summary>
        /// Handles the Click event of the button_InverseToneMapping control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void button_InverseToneMapping_Click(object sender, RoutedEventArgs e)
        {
            // The inverse tone mapping window is opened modally; any device work happens inside
            // that window, not here.
            InverseToneMapping itpWindow = new InverseToneMapping();
            itpWindow.Owner = Application.Current.MainWindow;
            itpWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            itpWindow.ShowDialog();
        }
        #endregion "INVERSE TONE MAPPING"

        #region "DYNAMIC PEAKING"

        /// <summary>
        /// Handles the Click event of the button_DynamicPeaking control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void button_DynamicPeaking_Click(object sender, RoutedEventArgs e)
        {
            // The dynamic peaking window is opened modally and its result is not used.
            DynamicPeaking dpWindow = new DynamicPeaking();
            dpWindow.Owner = Application.Current.MainWindow;
            dpWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            dpWindow.ShowDialog();
        }
        #endregion "DYNAMIC PEAKING"

        #region "COLOR MAPPING"

        /// <summary>
        /// Handles the Click event of the button_ColorMappingDetail control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void button_ColorMappingDetail_Click(object sender, RoutedEventArgs e)
        {
            // The color mapping window is opened modally and its result is not used.
            ColorMapping cmWindow = new ColorMapping();
            cmWindow.Owner = Application.Current.MainWindow;
            cmWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            cmWindow.ShowDialog();
        }
        #endregion "COLOR MAPPING"
        #endregion "GAMMA Setting"

        #region "DIMMER SETTING"

        #region "MODE"

        /// <summary>
        /// Handles the SelectionChanged event of the combo_DimmingOptions control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs" /> instance containing the event data.</param>
        private void combo_DimmingOptions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The progressBar field doubles as a busy flag: while it is non-null, further
            // selection changes are ignored, so a second dimming batch cannot start on top of one
            // still running.
            if (controlValueChangedByUser && InformationVM.ExecuteCommand && progressBar == null)
            {
                controlValueChangedByUser = false;
                // progressBarCount is a class field rather than a local; it is reset here and
                // counts the workers started in this batch.
                progressBarCount = 0;
                // The dialog is created before any worker starts but shown only after all of them
                // have been queued.
                progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString("LangKey_MessageBox_PleaseWait"), false);

                if (this.progressBar != null)
                {
                    List<DeviceInfo> selectedDevices = TreeViewVM.GetSelectedDeviceList(false);
                    foreach (DeviceInfo deviceInfoSBox in selectedDevices)
                    {
                        BackgroundWorker bgworker = new BackgroundWorker();
                        bgworker.DoWork += new DoWorkEventHandler(bgworker_DimmingOptions_DoWork);
                        // Dimming workers use bgworker_GroupCommands_WorkCompleted instead of the
                        // cursor-only completion handler used by the other settings.
                        bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);

                        // The selected item is passed as the raw object; the worker casts it with
                        // as string, so the combo items must be strings for the dictionary lookup.
                        bgworker.RunWorkerAsync(new List<object>() { comboDimmingOptions.SelectedItem, deviceInfoSBox });

                        // Incremented after RunWorkerAsync, once per selected device; e.g. three
                        // selected devices leave the count at 3.
                        progressBarCount++;
                    }

                    // With no selected devices nothing will run, so the field is reset to null
                    // instead of showing the dialog; without that reset the progressBar == null
                    // guard would block every later selection change.
                    if (this.progressBarCount > 0)
                    {
                        progressBar.ShowProgress();
                    }
                    else
                    {
                        progressBar = null;
                    }
                }
            }
        }

        // Call back functions
        /// <summary>
        /// Bgworkers the dimming options work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void bgworker_DimmingOptions_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argList = e.Argument as List<object>;
            // The mode name arrives as the first list item and the device as the second.
            string dimmingMode = argList[0] as string;
            DeviceInfo deviceInfoSBox = argList[1] as DeviceInfo;

            // Unlike the picture settings, the model's DimmingMode is not changed before the
            // device call; it is set only at the end, after every step has run.
            string dimmingModeOrg = deviceInfoSBox.DimmingMode;
            int[] newValue = new int[1];
            // The mode name is converted to its numeric code before any device call, using
            // UIHelpers.DimmingOptionsDictionary.
            newValue[0] = UIHelpers.DimmingOptionsDictionary[dimmingMode];

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            // SetDimmingSetting takes no extra flag, unlike SetPictureSetting; a false return
            // means the mode was not applied.
            bool result = ledWorkflow.SetDimmingSetting(ManagedDimmingSettingCommand.DIMMING_MODE
                                                    , deviceInfoSBox.IPAddress
                                                    , newValue
                                                    );
            if (!result)
            {
                // set the previous value
                deviceInfoSBox.DimmingMode = dimmingModeOrg;
                // The failure is logged and the method returns before the save, DB update and
                // refresh.
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Dimming Mode.");
                return;
            }

            // After the mode is accepted, a SAVE_TO_DISK command is sent to the same address with
            // the same array, and the DB update and refresh follow whatever it returns.
            ledWorkflow.SetDimmingSetting(ManagedDimmingSettingCommand.SAVE_TO_DISK, deviceInfoSBox.IPAddress, newValue);
            // The numeric mode code is persisted, not the display name.
            ledWorkflow.UpdateSBoxDimmingOptionDB(deviceInfoSBox.IPAddress, newValue[0]);
            // Refresh connection data
            ApplicationVM.Instance.RefreshConnectionData(deviceInfoSBox.IPAddress);
            // The model takes the new mode name last, after the connection data has been
            // refreshed.
            deviceInfoSBox.DimmingMode = dimmingMode;
        }
        #endregion "MODE"

        #region "NOTIFY LIGHT SENSOR ERROR"

        /// <summary>
        /// Handles the Click event of the tgbtn_NotifyLightSensorError control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void tgbtn_NotifyLightSensorError_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the combo handlers, this toggle checks neither controlValueChangedByUser nor
            // ExecuteCommand; only a current SBox is required.
            if (DeviceInfoHelper.CurrentSBox == null)
            {
                return;
            }

            // The wait cursor is set before the loop, so it is set even if the selection is empty.
            CommonHelper.SetWaitCursor();

            List<DeviceInfo> selectedDevices = TreeViewVM.GetSelectedDeviceList(false);
            foreach (DeviceInfo deviceInfoSBox in selectedDevices)
            {
                // IsChecked is a nullable bool and GetValueOrDefault maps null to false, so an
                // indeterminate toggle sends 0; each device receives the same value.
                if (tgbtnNotifyLightSensorError.IsChecked.GetValueOrDefault())
                {
                    BackgroundWorker bgworker = new BackgroundWorker();
                    bgworker.DoWork += new DoWorkEventHandler(bgworker_NotifyLightSensorError_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);

                    // The flag travels as a boxed int, 1 for on and 0 for off, which the worker
                    // unboxes with an int cast.
                    bgworker.RunWorkerAsync(new List<object>() { 1, deviceInfoSBox });
                }
                else
                {
                    BackgroundWorker bgworker = new BackgroundWorker();
                    bgworker.DoWork += new DoWorkEventHandler(bgworker_NotifyLightSensorError_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);

                    bgworker.RunWorkerAsync(new List<object>() { 0, deviceInfoSBox });
                }
            }
        }

        // Call back functions
        /// <summary>
        /// Bgworkers the notify light sensor error work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void bgworker_NotifyLightSensorError_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argList = e.Argument as List<object>;
            // The cast requires a boxed int; the click handler passes the literals 1 or 0.
            int notifyLightSensorError = (int)argList[0];
            DeviceInfo deviceInfoSBox = argList[1] as DeviceInfo;

            int[] newValue = new int[1];
            newValue[0] = notifyLightSensorError;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            // Convert.ToBoolean maps 0 to false and any non-zero value to true, so 1 enables
            // notification.
            deviceInfoSBox.NotifyLightSensorError = Convert.ToBoolean(notifyLightSensorError);

            // When enabled and the sensor status is anything other than the exact string OK, the
            // fault status is rebuilt; when disabled, or when the status is OK, light sensor
            // faults are removed from the list instead.
            if (deviceInfoSBox.NotifyLightSensorError && deviceInfoSBox.SLightSensorOrBrightnessSensorStatus != "OK")
            {
                // Dispatcher.Invoke runs the update on the UI thread and blocks this worker until
                // it finishes; the ref argument passes the lambda's captured local.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    ApplicationVM.UpdateSBoxLightSensorStatusFaultStatus(ref deviceInfoSBox);
                }));
            }
            else
            {
                // The list is walked from the end so each RemoveAt leaves the indexes still to be
                // visited unchanged; e.g. with light sensor faults at 1 and 3, removing 3 first
                // keeps the one at 1 in place.
                for (int i = deviceInfoSBox.DeviceFaultList.Count - 1; i >= 0; i--)
                {
                    // Faults are matched by their localized type text from LanguageHelper, so the
                    // comparison uses the string for the current language.
                    if (deviceInfoSBox.DeviceFaultList[i].ErrType == LanguageHelper.GetString("LangKey_LightSensor"))
                    {
                        // The lambda captures the loop variable i, which is shared across
                        // iterations; the removal hits the intended index because Invoke is
                        // synchronous and completes before i changes.
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            deviceInfoSBox.DeviceFaultList.RemoveAt(i);
                        }));
                    }
                }
            }

            // No device command is sent in this method; only the model, the fault list and the DB
            // are updated, and the DB write runs in both branches.
            ledWorkflow.UpdateSBoxNotifyLightSensorErrorDB(deviceInfoSBox.IPAddress, Convert.ToBoolean(newValue[0]));
        }
        #endregion "NOTIFY LIGHT SENSOR ERROR"

        #region "RAMPING"

        /// <summary>
        /// Handles the Click event of the tgbtn_Ramping control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void tgbtn_Ramping_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the light sensor toggle: only a current SBox is checked, not the
            // user-change flag or ExecuteCommand.
            if (DeviceInfoHelper.CurrentSBox == null)
            {
                return;
            }

            CommonHelper.SetWaitCursor();

            List<DeviceInfo> selectedDevices = TreeViewVM.GetSelectedDeviceList(false);
            foreach (DeviceInfo deviceInfoSBox in selectedDevices)
            {
                // A null IsChecked counts as off and sends 0.
                if (tgbtnRamping.IsChecked.GetValueOrDefault())
                {
                    BackgroundWorker bgworker = new BackgroundWorker();
                    bgworker.DoWork += new DoWorkEventHandler(bgworker_Ramping_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);

                    // Ramping on is sent as the boxed int 1.
                    bgworker.RunWorkerAsync(new List<object>() { 1, deviceInfoSBox });
                }
                else
                {
                    BackgroundWorker bgworker = new BackgroundWorker();
                    bgworker.DoWork += new DoWorkEventHandler(bgworker_Ramping_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);

                    // Ramping off is sent as the boxed int 0.
                    bgworker.RunWorkerAsync(new List<object>() { 0, deviceInfoSBox });
                }
            }
        }

        // Call back functions
        /// <summary>
        /// Bgworkers the ramping work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void bgworker_Ramping_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argList = e.Argument as List<object>;
            // The cast requires a boxed int; the click handler passes 1 or 0.
            int rampingMode = (int)argList[0];
            DeviceInfo deviceInfoSBox = argList[1] as DeviceInfo;

            int[] newValue = new int[1];
            newValue[0] = rampingMode;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            // The current ramping state is saved before the model is changed so it can be restored
            // on failure.
            bool currRampingSetting = deviceInfoSBox.Ramping;
            deviceInfoSBox.Ramping = Convert.ToBoolean(rampingMode);

            // The same one-element array sent to the device is later used for the DB write.
            bool result = ledWorkflow.SetDimmingSetting(ManagedDimmingSettingCommand.RAMPING, deviceInfoSBox.IPAddress, newValue);
            if (!result)
            {
                deviceInfoSBox.Ramping = currRampingSetting;
                // The log text depends on the requested state: 1 logs the failure to turn ramping
                // on, 0 the failure to turn it off.
                if (rampingMode == 1)
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to set Ramping On.");
                }
                else
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to set Ramping Off.");
                }
                return;
            }

            // The DB gets a bool built from the sent value, 1 becoming true and 0 false, only
            // after the device accepted it.
            ledWorkflow.UpdateSBoxRampingDB(deviceInfoSBox.IPAddress, Convert.ToBoolean(newValue[0]));
        }
        #endregion "RAMPING"

        #region "BRIGHTNESS CONTROL"

        #region "LUMEN"

        /// <summary>
        /// Handles the OnValueChanged event of the spinner_Lumen control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void spinner_Lumen_OnValueChanged(object sender, EventArgs e)
        {
            // Spinner changes are sent whenever ExecuteCommand is true; there is no user-change
            // flag or current SBox check here.
            if (InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();

                List<DeviceInfo> selectedDevices = TreeViewVM.GetSelectedDeviceList(false);
                foreach (DeviceInfo deviceInfoSBox in selectedDevices)
                {
                    BackgroundWorker bgworker = new BackgroundWorker();
                    bgworker.DoWork += new DoWorkEventHandler(bgworker_Lumen_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                    // Min and max are both read and sent together on every change; int.Parse with
                    // invariant culture throws FormatException on the UI thread if a spinner holds
                    // non-numeric text.
                    bgworker.RunWorkerAsync(new List<object> { int.Parse(spinnerLumenMin.SpinnerValue, CultureInfo.InvariantCulture)
                                                                    , int.Parse(spinnerLumenMax.SpinnerValue, CultureInfo.InvariantCulture)
                                                                    , deviceInfoSBox
                    });
                }
            }
        }

        // Call back functions
        /// <summary>
        /// Bgworkers the lumen work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void bgworker_Lumen_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argList = e.Argument as List<object>;
            // The device is the third item because this list is { min, max, device }.
            DeviceInfo deviceInfoSBox = argList[2] as DeviceInfo;

            // Both old values are saved, since a single device command covers both of them.
            int lumenMinOrg = deviceInfoSBox.LumenMin;
            int lumenMaxOrg = deviceInfoSBox.LumenMax;

            deviceInfoSBox.LumenMin = (int)argList[0];
            deviceInfoSBox.LumenMax = (int)argList[1];

            // Min and max go in one two-element array, in that order, as a single LUMEN command.
            int[] newValue = new int[2];
            newValue[0] = deviceInfoSBox.LumenMin;
            newValue[1] = deviceInfoSBox.LumenMax;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            bool result = ledWorkflow.SetDimmingSetting(ManagedDimmingSettingCommand.LUMEN
                                                           , deviceInfoSBox.IPAddress
                                                           , newValue
                                                           );

            if (!result)
            {
                // Both values are restored together because the device accepted or rejected them
                // as one command.
                deviceInfoSBox.LumenMin = lumenMinOrg;
                deviceInfoSBox.LumenMax = lumenMaxOrg;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Lumen.");
                return;
            }

            // The pair is persisted with one DB call per field, min first.
            ledWorkflow.UpdateSBoxLumenMinDB(deviceInfoSBox.IPAddress, newValue[0]);
            ledWorkflow.UpdateSBoxLumenMaxDB(deviceInfoSBox.IPAddress, newValue[1]);
        }
        #endregion "LUMEN"

        #region "BRIGHTNESS OUTPUT"

        /// <summary>
        /// Handles the OnValueChanged event of the spinner_BrightnessOutput control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void spinner_BrightnessOutput_OnValueChanged(object sender, EventArgs e)
        {
            // Same gating as the lumen spinner: only ExecuteCommand is checked.
            if (InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();

                List<DeviceInfo> selectedDevices = TreeViewVM.GetSelectedDeviceList(false);
                foreach (DeviceInfo deviceInfoSBox in selectedDevices)
                {
                    BackgroundWorker bgworker = new BackgroundWorker();
                    bgworker.DoWork += new DoWorkEventHandler(bgworker_BrightnessOutput_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                    // Min, max and default are all parsed on the UI thread and sent together
                    // whichever spinner changed.
                    bgworker.RunWorkerAsync(new List<object> { int.Parse(spinnerBrightnessOutputMin.SpinnerValue, CultureInfo.InvariantCulture)
                                                                    , int.Parse(spinnerBrightnessOutputMax.SpinnerValue, CultureInfo.InvariantCulture)
                                                                    , int.Parse(spinnerBrightnessOutputDefault.SpinnerValue, CultureInfo.InvariantCulture)
                                                                    , deviceInfoSBox
                    });
                }
            }
        }

        // Call back functions
        /// <summary>
        /// Bgworkers the brightness output work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void bgworker_BrightnessOutput_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argList = e.Argument as List<object>;
            // The device is the fourth item because this list is { min, max, default, device }.
            DeviceInfo deviceInfoSBox = argList[3] as DeviceInfo;

            // All three old values are saved so a rejected command can be rolled back as a whole.
            int brightnessOutputMinOrg = deviceInfoSBox.BrightnessOutputMin;
            int brightnessOutputMaxOrg = deviceInfoSBox.BrightnessOutputMax;
            int brightnessOutputDefaultOrg = deviceInfoSBox.BrightnessOutputDefault;

            deviceInfoSBox.BrightnessOutputMin = (int)argList[0];
            deviceInfoSBox.BrightnessOutputMax = (int)argList[1];
            deviceInfoSBox.BrightnessOutputDefault = (int)argList[2];

            // The array order min, max, default must match the order the BRIGHTNESS_OUTPUT command
            // takes its values.
            int[] newValue = new int[3];
            newValue[0] = deviceInfoSBox.BrightnessOutputMin;
            newValue[1] = deviceInfoSBox.BrightnessOutputMax;
            newValue[2] = deviceInfoSBox.BrightnessOutputDefault;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            bool result = ledWorkflow.SetDimmingSetting(ManagedDimmingSettingCommand.BRIGHTNESS_OUTPUT
                                                           , deviceInfoSBox.IPAddress
                                                           , newValue
                                                           );

            if (!result)
            {
                // All three fields are restored, since the device accepted or rejected them
                // together.
                deviceInfoSBox.BrightnessOutputMin = brightnessOutputMinOrg;
                deviceInfoSBox.BrightnessOutputMax = brightnessOutputMaxOrg;
                deviceInfoSBox.BrightnessOutputDefault = brightnessOutputDefaultOrg;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Brightness Output.");
                return;
            }

            // Each of the three fields is persisted with its own DB call, in array order.
            ledWorkflow.UpdateSBoxBrightnessOutputMinDB(deviceInfoSBox.IPAddress, newValue[0]);
            ledWorkflow.UpdateSBoxBrightnessOutputMaxDB(deviceInfoSBox.IPAddress, newValue[1]);
            ledWorkflow.UpdateSBoxBrightnessOutputDefaultDB(deviceInfoSBox.IPAddress, newValue[2]);
        }
        #endregion "BRIGHTNESS OUTPUT"

        #region "RAMP TIME"

        /// <summary>
        /// Handles the OnValueChanged event of the spinner_RampTime control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void spinner_RampTime_OnValueChanged(object sender, EventArgs e)
        {
            // Only ExecuteCommand gates the ramp time change.
            if (InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();

                List<DeviceInfo> selectedDevices = TreeViewVM.GetSelectedDeviceList(false);
                foreach (DeviceInfo deviceInfoSBox in selectedDevices)
                {
                    BackgroundWorker bgworker = new BackgroundWorker();
                    bgworker.DoWork += new DoWorkEventHandler(bgworker_RampTime_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                    // The ramp time is parsed with invariant culture on the UI thread; non-numeric
                    // text throws before any worker starts.
                    bgworker.RunWorkerAsync(new List<object> { int.Parse(spinnerRampTime.SpinnerValue, CultureInfo.InvariantCulture)
                                                                    , deviceInfoSBox
                    });
                }
            }
        }

        // Call back functions
        /// <summary>
        /// Bgworkers the ramp time work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void bgworker_RampTime_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argList = e.Argument as List<object>;
            // The device is the second item in the list { rampTime, device }.
            DeviceInfo deviceInfoSBox = argList[1] as DeviceInfo;

            // The old ramp time is saved because the model is updated before the device call.
            int rampTimeOrg = deviceInfoSBox.RampTime;
            deviceInfoSBox.RampTime = (int)argList[0];

            int[] newValue = new int[1];
            newValue[0] = deviceInfoSBox.RampTime;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            bool result = ledWorkflow.SetDimmingSetting(ManagedDimmingSettingCommand.RAMP_TIME
                                                           , deviceInfoSBox.IPAddress
                                                           , newValue
                                                           );

            if (!result)
            {
                deviceInfoSBox.RampTime = rampTimeOrg;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Ramp Time.");
                return;
            }

            // The ramp time is persisted only after the device accepted it.
            ledWorkflow.UpdateSBoxRampTimeDB(deviceInfoSBox.IPAddress, newValue[0]);
        }
        #endregion "RAMP TIME"

        #region "LOCATION"

        /// <summary>
        /// Handles the Click event of the button_Location control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void button_Location_Click(object sender, RoutedEventArgs e)
        {
            DimmingLocation dimmingLocationWindow = new DimmingLocation();
            dimmingLocationWindow.Owner = Application.Current.MainWindow;
            dimmingLocationWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog returns a nullable bool; only an explicit true continues, while false or
            // null leave the sunrise and sunset data untouched.
            bool? retVal = dimmingLocationWindow.ShowDialog();

            if (retVal.GetValueOrDefault())
            {
                // A new SunriseSunsetVM is created on each confirmed location change, and its two
                // calls run in this order on that fresh instance.
                SunriseSunsetVM sunriseSunsetVM = new SunriseSunsetVM();
                //No etu data so createing it first.
                sunriseSunsetVM.CreateSunriseSunsetTimes();

                sunriseSunsetVM.SetSunriseSunsetTimes();
            }
        }
        #endregion "LOCATION"

        #region "SUNRISE SUNSET TIMES"

        /// <summary>
        /// Handles the Click event of the button_SunriseSunsetTimes control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void button_SunriseSunsetTimes_Click(object sender, RoutedEventArgs e)
        {
            // Without a current SBox the click does nothing.
            if (DeviceInfoHelper.CurrentSBox == null)
            {
                return;
            }
            // IsNullOrWhiteSpace treats a blank location the same as none, so the user must set a
            // location before the times window can open.
            if (string.IsNullOrWhiteSpace(DeviceInfoHelper.CurrentSBox.DimmingLocation))
            {
                LEDMessageBox.Show("Please set Location first.");
                return;
            }
            // Opened modally over the main window; its result is not used.
            SunriseSunset sunriseSunsetWindow = new SunriseSunset();
            sunriseSunsetWindow.Owner = Application.Current.MainWindow;
            sunriseSunsetWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            sunriseSunsetWindow.ShowDialog();
        }
        #endregion "SUNRISE SUNSET TIMES"

        #region "MANUAL SETTINGS"

        /// <summary>
        /// Handles the Click event of the button_ManualSettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void button_ManualSettings_Click(object sender, RoutedEventArgs e)
        {
            // The manual settings window is opened modally and its result is not used.
            ManualSettings manualSettings = new ManualSettings();
            manualSettings.Owner = Application.Current.MainWindow;
            manualSettings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            manualSettings.ShowDialog();
        }
        #endregion "MANUAL SETTINGS"

        #region "CURRENT BRIGHTNESS"

        /// <summary>
        /// Handles the OnValueChanged event of the spinner_CurrentBrightness control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void spinner_CurrentBrightness_OnValueChanged(object sender, EventArgs e)
        {
            // Only ExecuteCommand gates the current brightness change.
            if (InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();

                List<DeviceInfo> selectedDevices = TreeViewVM.GetSelectedDeviceList(false);
                foreach (DeviceInfo deviceInfoSBox in selectedDevices)
                {
                    BackgroundWorker bgworker = new BackgroundWorker();
                    bgworker.DoWork += new DoWorkEventHandler(bgworker_CurrentBrightness_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                    // The spinner value is a percentage, parsed with invariant culture on the UI
                    // thread.
                    bgworker.RunWorkerAsync(new List<object> { int.Parse(spinnerCurrentBrightness.SpinnerValue, CultureInfo.InvariantCulture)
                                                                    , deviceInfoSBox
                    });
                }
            }
        }

        // Call back functions
        /// <summary>
        /// Bgworkers the current brightness work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void bgworker_CurrentBrightness_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argList = e.Argument as List<object>;
            DeviceInfo deviceInfoSBox = argList[1] as DeviceInfo;

            // The old raw brightness is saved; the percentage is not saved because it is
            // recomputed from the model on failure.
            int currentBrightnessOrg = deviceInfoSBox.CurrentBrightness;
            // The percentage is pushed to InformationVM from the worker thread before the device
            // call.
            ApplicationVM.Instance.InformationVM.CurrentBrightnessPercent = (int)argList[0];
            // The percentage is scaled to a 0 to 1000 range, multiplying first so no precision is
            // lost: 75 becomes 75 * 1000 / 100 = 750, 33 becomes 330, and 100 becomes 1000.
            deviceInfoSBox.CurrentBrightness = ((int)argList[0]) * 1000 / 100;

            int[] newValue = new int[1];
            newValue[0] = deviceInfoSBox.CurrentBrightness;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            // The scaled value, not the percentage, is sent to the device.
            bool result = ledWorkflow.SetDimmingSetting(ManagedDimmingSettingCommand.CURRENT_BRIGHTNESS
                                                           , deviceInfoSBox.IPAddress
                                                           , newValue
                                                           );

            if (!result)
            {

                // The raw value is restored first so that CurrentBrightnessPercent on the model,
                // read on the next line, is based on the old value.
                deviceInfoSBox.CurrentBrightness = currentBrightnessOrg;
                ApplicationVM.Instance.InformationVM.CurrentBrightnessPercent = deviceInfoSBox.CurrentBrightnessPercent;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Current Brightness.");
                return;
            }
            // The scaled value is persisted, e.g. 750 for 75 percent.
            ledWorkflow.UpdateSBoxCurrentBrightnessDB(deviceInfoSBox.IPAddress, newValue[0]);
        }
        #endregion "CURRENT BRIGHTNESS"
        #endregion "BRIGHTNESS CONTROL"

        #region "PERFORMANCE COMPENSATION SETTINGS"
        /// <summary>
        /// Works like the other combo handlers but has no current SBox check; the tone goes to
        /// every selected device.
        /// </summary>
        private void combo_ColorTone_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser && InformationVM.ExecuteCommand)
            {
                // The flag is cleared so a further selection change is ignored until other code
                // sets it true again.
                controlValueChangedByUser = false;
                CommonHelper.SetWaitCursor();

                List<DeviceInfo> selectedDevices = TreeViewVM.GetSelectedDeviceList(false);
                foreach (DeviceInfo deviceInfoSBox in selectedDevices)
                {
                    BackgroundWorker bgworker = new BackgroundWorker();
                    bgworker.DoWork += new DoWorkEventHandler(bgworker_ColorTone_DoWork);
                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                    // The tone name is read as text on the UI thread for each worker.
                    bgworker.RunWorkerAsync(new List<object>() { comboColorTone.SelectedItem.ToString(), deviceInfoSBox });
                }
            }
        }

        /// <summary>
        /// Sends a color tone to one device; the code depends on the device's picture mode, and
        /// only failure is handled.
        /// </summary>
        private void bgworker_ColorTone_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> argList = e.Argument as List<object>;
            DeviceInfo deviceInfoSBox = argList[1] as DeviceInfo;

            // The previous tone is saved because the model is changed before the device call.
            string colorToneOrg = deviceInfoSBox.ColorTone;
            deviceInfoSBox.ColorTone = argList[0] as string;

            int[] newValue = new int[1];
            // The code depends on the device's picture mode: with PicModeText true the text-mode
            // table is used, otherwise the video-mode table, so the same tone name can send
            // different codes.
            newValue[0] = deviceInfoSBox.PicModeText ? UIHelpers.ColorTonePicModeTextDictionary[deviceInfoSBox.ColorTone]
                                                     : UIHelpers.ColorTonePicModeVideoDictionary[deviceInfoSBox.ColorTone];
            // On success nothing is written to the DB; a false return restores the tone and logs
            // the failure.
            if (!LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetPictureSetting(ManagedPictureSettingCommand.COLOR_TONE, deviceInfoSBox.IPAddress, false, newValue))
            {
                // set the previous value
                deviceInfoSBox.ColorTone = colorToneOrg;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Color Tone.");
            }
        }
        #endregion
        #endregion "DIMMER SETTING"
    }
}
