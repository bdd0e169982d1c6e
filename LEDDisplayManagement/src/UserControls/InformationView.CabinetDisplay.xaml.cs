/*
 * Handles the cabinet-display controls of the information view: the OSD, VP HDR mode and
 * auto-source toggles, the input-source, gamut and scanning-rate combo boxes, and the backlight
 * and video-phase-offset spinners. Each UI handler reads the new value on the UI thread and starts
 * one BackgroundWorker per selected device from TreeViewVM.GetSelectedDeviceList, passing a
 * two-item List<object> of value and device. The matching DoWork method unpacks that list, sends
 * the setting through the LEDWorkflowCLIWrapper singleton, then writes the value into the
 * DeviceInfo models and the cabinet database. Toggle and combo handlers share the progressBar and
 * progressBarCount fields and finish in bgworker_GroupCommands_WorkCompleted. The spinners show a
 * wait cursor instead and finish in bgworker_CursorOnly_WorkCompleted.
 */
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.MonitorMessage;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using Action = System.Action;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ProgressBar = LEDDisplayManagement.Dialogs.ProgressBar;

namespace LEDDisplayManagement.UserControls
{
    public partial class InformationView : UserControl
    {
        private void tgbtn_OSD_Click(object sender, RoutedEventArgs e)
        {
            // A non-null progressBar means a batch is still running, so the click sends nothing
            // until that batch's progress bar has been cleared.
            if (progressBar == null)
            {
                // progressBarCount counts the workers started for this batch. It is reset first so
                // a count left from an earlier batch is not carried into this one.
                progressBarCount = 0;
                progressBar = new ProgressBar(LanguageHelper.GetString("ID_MSG_NETWORK_REFRESHING"), Canceled: false);
                foreach (DeviceInfo device in TreeViewVM.GetSelectedDeviceList(true))
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += new DoWorkEventHandler(bgworker_OSDOnOff_DoWork);
                        bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);
                        // IsChecked is a nullable bool, so an indeterminate (null) state is sent
                        // as 0 (off), the same as unchecked.
                        bgworker.RunWorkerAsync(new List<object>() { tgbtnOSD.IsChecked == true ? 1 : 0, device });
                        progressBarCount++;
                    }
                }
                // When no device is selected, no worker starts. progressBar goes back to null so
                // the guard above does not block every later click.
                if (progressBarCount > 0)
                {
                    progressBar.ShowProgress();
                }
                else
                {
                    progressBar = null;
                }
            }
        }

        private void bgworker_OSDOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the list built by tgbtn_OSD_Click: index 0 is the boxed int 0 or 1
            // and index 1 is the DeviceInfo, so the order of that list must match these casts.
            List<object> parameters = e.Argument as List<object>;
            int newValue = (int)parameters[0];
            DeviceInfo node = parameters[1] as DeviceInfo;
            int[] args = new int[] { newValue };
            // One connected sub-device serves as the addressee for the whole group: the command
            // goes to that cabinet only, and its result is copied to every sub-device below.
            // Groups with no connected sub-device, or whose first connected one is an eCabinetXHB,
            // are skipped.
            DeviceInfo viewportDevice = node.SubDevices.FirstOrDefault(x => x.ConnectionStatus);
            if (viewportDevice != null && viewportDevice.DeviceType != DeviceType.eCabinetXHB)
            {
                // For a Tizen cabinet group the command is addressed through the parent's IP
                // instead of the group's own IP. Every DoWork method in this file uses the same
                // rule.
                string nodeIP = node.IsTizenCabinetGroup ? node.IPAddressParent : node.IPAddress;
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapperObj = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                ledWorkflowCLIWrapperObj.SetCabinetSetting(ManagedCabinetSettingCommand.eSET_OSD, nodeIP, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, args);
                node.SubDevices.ForEach(x => x.OSD = UIHelpers.OnOffDictionary[newValue]);
                // Passes -1 for both ids together with the node IP. This is one group-level
                // database update, not one per cabinet as in the VP HDR and gamut paths.
                ledWorkflowCLIWrapperObj.UpdateCabinetOSDDB(-1, -1, nodeIP, Convert.ToBoolean(args[0]));
            }
        }

        private void tgbtn_VPHDRMode_Click(object sender, RoutedEventArgs e)
        {
            if (progressBar == null)
            {
                progressBarCount = 0;
                // The progress message is looked up through LocalizationTable. The batch-guard,
                // counting and empty-selection handling match the OSD toggle.
                progressBar = new ProgressBar(LanguageHelper.GetString(LocalizationTable.ProgressBarMessageChangeVPHDRMode), Canceled: false);
                if (progressBar != null)
                {
                    List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(true);
                    foreach (DeviceInfo device in deviceList)
                    {
                        // Reads the toggle state once per device. Both branches wire the same
                        // handlers and differ only in the 1 or 0 put at index 0.
                        if (tgbtnVPHDRMode.IsChecked != null && (bool)tgbtnVPHDRMode.IsChecked)
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += new DoWorkEventHandler(bgworker_VPHDRModeOnOff_DoWork);
                                bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);
                                List<object> parameters = new List<object>() { 1, device };
                                bgworker.RunWorkerAsync(parameters);
                                progressBarCount++;
                            }
                        }
                        else
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += new DoWorkEventHandler(bgworker_VPHDRModeOnOff_DoWork);
                                bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);
                                List<object> parameters = new List<object>() { 0, device };
                                bgworker.RunWorkerAsync(parameters);
                                progressBarCount++;
                            }
                        }
                    }
                    if (progressBarCount > 0)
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

        private void bgworker_VPHDRModeOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> parameters = e.Argument as List<object>;
            int newValue = (int)parameters[0];
            DeviceInfo node = parameters[1] as DeviceInfo;
            int[] args = new int[] { newValue };
            // Unlike OSD, there is no device-type exclusion here. Any first connected sub-device
            // is used to send eSET_VIDEO_PHASE_NVM for the group.
            DeviceInfo viewportDevice = node.SubDevices.FirstOrDefault(x => x.ConnectionStatus);
            if (viewportDevice != null)
            {
                string nodeIP = node.IsTizenCabinetGroup ? node.IPAddressParent : node.IPAddress;
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapperObj = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                ledWorkflowCLIWrapperObj.SetCabinetSetting(ManagedCabinetSettingCommand.eSET_VIDEO_PHASE_NVM, nodeIP, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, args);
                node.SubDevices.ForEach(x => x.VPHDRMode = UIHelpers.OnOffDictionary[newValue]);

                // Each cabinet row is keyed by its own SetId and IPAddress, but every row uses the
                // ZoneId of the cabinet the command was sent to.
                foreach (DeviceInfo cabinetInDeviceList in node.SubDevices)
                {
                    if (cabinetInDeviceList != null)
                    {
                        ledWorkflowCLIWrapperObj.UpdateCabinetVPHDRModeDB(cabinetInDeviceList.SetId, viewportDevice.ZoneId, cabinetInDeviceList.IPAddress, Convert.ToBoolean(args[0]));
                    }
                }
            }
        }

        private void tgbtn_AutoSource_Click(object sender, RoutedEventArgs e)
        {
            if (progressBar == null)
            {
                progressBarCount = 0;
                progressBar = new ProgressBar(LanguageHelper.GetString(LocalizationTable.ProgressBarMessageChangeAutoSource), Canceled: false);
                if (progressBar != null)
                {
                    List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(true);
                    foreach (DeviceInfo device in deviceList)
                    {
                        // Same on/off selection as the VP HDR toggle. A null IsChecked falls to
                        // the else branch and sends 0.
                        if (tgbtnAutoSource.IsChecked != null && (bool)tgbtnAutoSource.IsChecked)
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += new DoWorkEventHandler(bgworker_AutoSourceOnOff_DoWork);
                                bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);
                                List<object> parameters = new List<object>() { 1, device };
                                bgworker.RunWorkerAsync(parameters);
                                progressBarCount++;
                            }
                        }
                        else
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += new DoWorkEventHandler(bgworker_AutoSourceOnOff_DoWork);
                                bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);
                                List<object> parameters = new List<object>() { 0, device };
                                bgworker.RunWorkerAsync(parameters);
                                progressBarCount++;
                            }
                        }
                    }
                    if (progressBarCount > 0)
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

        private void bgworker_AutoSourceOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> parameters = e.Argument as List<object>;
            int newValue = (int)parameters[0];
            DeviceInfo node = parameters[1] as DeviceInfo;
            // Auto source is sent as eSET_ENGINEERING_PARAMETERS with two values. The second value
            // stays 0 for per-cabinet sends and becomes 1 for the group-wide send below. For
            // example, turning it on for a whole group sends {1, 1}, while turning it on for
            // single cabinets sends {1, 0}.
            int[] args = new int[] { newValue, 0 };
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapperObj = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            string nodeIP = node.IsTizenCabinetGroup ? node.IPAddressParent : node.IPAddress;

            // The check uses DeviceInfoHelper.CurrentNode, the node being shown, not the node
            // passed to this worker. The group path runs for a Tizen S-Box, or when every
            // sub-device of the current node is selected in the viewport. All returns true for an
            // empty list, so a current node with no sub-devices also takes this path.
            if (DeviceInfoHelper.CurrentNode.IsTizenSBox || DeviceInfoHelper.CurrentNode.SubDevices.All(x => x.IsSelectedInViewPort))
            {
                args[1] = 1;
                DeviceInfo viewportDevice = node.SubDevices.FirstOrDefault(x => x.ConnectionStatus);
                if (viewportDevice != null)
                {
                    ledWorkflowCLIWrapperObj.SetCabinetSetting(ManagedCabinetSettingCommand.eSET_ENGINEERING_PARAMETERS, nodeIP, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, args);
                    node.SubDevices.ForEach(x => x.AutoSource = UIHelpers.OnOffDictionary[newValue]);
                    // As with OSD, the group-wide database update passes -1 for set and zone ids
                    // and relies on the node IP.
                    ledWorkflowCLIWrapperObj.UpdateCabinetAutoSourceDB(-1, -1, nodeIP, Convert.ToBoolean(args[0]));
                }
            }
            else
            {
                // Only cabinets selected in the viewport are sent a command here. Each cabinet
                // gets its own call, so one cabinet failing does not stop the others.
                foreach (DeviceInfo viewportDevice in node.SubDevices)
                {
                    if (viewportDevice.IsSelectedInViewPort)
                    {
                        // The model is updated before the send and restored from oldAutoSource if
                        // SetCabinetSetting returns false. On failure, the model keeps the earlier
                        // value and the database is not touched.
                        string oldAutoSource = viewportDevice.AutoSource;
                        viewportDevice.AutoSource = UIHelpers.OnOffDictionary[newValue];

                        if (!ledWorkflowCLIWrapperObj.SetCabinetSetting(ManagedCabinetSettingCommand.eSET_ENGINEERING_PARAMETERS, nodeIP, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, args))
                        {
                            viewportDevice.AutoSource = oldAutoSource;
                            // newValue is only ever 0 or 1 here, so the log line names the
                            // direction that failed.
                            if (newValue == 1)
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, $"Failed to set Auto Source On.", true, true);
                            }
                            else
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, $"Failed to set Auto Source Off.", true, true);
                            }
                        }
                        else
                        {
                            ledWorkflowCLIWrapperObj.UpdateCabinetAutoSourceDB(viewportDevice.SetId, viewportDevice.ZoneId, viewportDevice.IPAddress, Convert.ToBoolean(args[0]));
                        }
                    }
                }
            }
        }

        private void combo_CabinetInputSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // All three conditions must hold. controlValueChangedByUser is cleared at once, so a
            // later SelectionChanged sends nothing unless something sets the flag again.
            if (controlValueChangedByUser && InformationVM.ExecuteCommand && progressBar == null)
            {
                controlValueChangedByUser = false;
                progressBarCount = 0;
                progressBar = new ProgressBar(LanguageHelper.GetString(LocalizationTable.ProgressBarMessageChangeInputSource), Canceled: false);
                if (progressBar != null)
                {
                    List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(true);
                    foreach (DeviceInfo device in deviceList)
                    {
                        // Unlike the toggles, the combo handlers skip devices that are not
                        // connected. A selection of only disconnected devices starts no worker and
                        // clears progressBar.
                        if (device.ConnectionStatus)
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += new DoWorkEventHandler(bgworker_CabinetInputSource_DoWork);
                                bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);
                                // SelectedItem is passed as an object. The worker reads it back
                                // with "as string", so it relies on the combo's items being
                                // strings that are keys of CabinetInputSourceDictionary.
                                List<object> parameters = new List<object>() { comboCabinetInputSource.SelectedItem, device };
                                bgworker.RunWorkerAsync(parameters);
                                progressBarCount++;
                            }
                        }
                    }
                    if (progressBarCount > 0)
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

        private void bgworker_CabinetInputSource_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> parameters = e.Argument as List<object>;
            string newValue = parameters[0] as string;
            DeviceInfo node = parameters[1] as DeviceInfo;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapperObj = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            string nodeIP = node.IsTizenCabinetGroup ? node.IPAddressParent : node.IPAddress;
            // setHDBTAndDP records that an apply-to-all entry was chosen. The read-back loop then
            // refreshes every sub-device, not just those selected in the viewport.
            bool setHDBTAndDP = false;
            // The two apply-to-all entries are compared by equality. A match is rewritten to the
            // plain key, "HDBT" or "DP", before the dictionary lookup.
            if (newValue == UIHelpers.CabinetInputSourceHDBTToAll || newValue == UIHelpers.CabinetInputSourceDPToAll)
            {
                setHDBTAndDP = true;
                newValue = newValue.Replace(UIHelpers.CabinetInputSourceHDBTToAll, "HDBT");
                newValue = newValue.Replace(UIHelpers.CabinetInputSourceDPToAll, "DP");
                // In apply-to-all mode, every sub-device is sent the source, whether or not it is
                // selected in the viewport. A failure is logged and the loop goes on to the next
                // cabinet.
                foreach (DeviceInfo viewportDevice in node.SubDevices)
                {
                    int[] args = new int[] { UIHelpers.CabinetInputSourceDictionary[newValue] };
                    if (!ledWorkflowCLIWrapperObj.SetCabinetSetting(ManagedCabinetSettingCommand.eSET_INPUT_SOURCE, nodeIP, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, args))
                    {
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, $"Failed to change Input Source.", true, true);
                    }
                }
            }
            else
            {
                foreach (DeviceInfo viewportDevice in node.SubDevices)
                {
                    int[] args = new int[] { UIHelpers.CabinetInputSourceDictionary[newValue] };
                    // The && short-circuits, so cabinets not selected in the viewport are never
                    // sent the command and never logged as failures.
                    if (viewportDevice.IsSelectedInViewPort && !ledWorkflowCLIWrapperObj.SetCabinetSetting(ManagedCabinetSettingCommand.eSET_INPUT_SOURCE, nodeIP, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, args))
                    {
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, $"Failed to change Input Source.", true, true);
                    }
                }
            }

            // Blocks this worker thread, not the UI thread, for 20 seconds after all sends and
            // before reading each cabinet's input source back. The progress bar therefore stays up
            // for at least that long.
            Thread.Sleep(20 * 1000);
            foreach (DeviceInfo viewportDevice in node.SubDevices)
            {
                if (viewportDevice.IsSelectedInViewPort || setHDBTAndDP)
                {
                    // The value GetCabinetSetting returns is not used. The source id is taken
                    // afterwards from GetCabinetData for the same cabinet.
                    ledWorkflowCLIWrapperObj.GetCabinetSetting(ManagedCabinetSettingCommand.eSET_INPUT_SOURCE, nodeIP, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId);
                    ManagedCabinetData cabinetData = ledWorkflowCLIWrapperObj.GetCabinetData(nodeIP, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId);
                    if (cabinetData != null)
                    {
                        // Reverse lookup from the numeric SourceId to its label. When no entry
                        // matches, FirstOrDefault gives a default pair whose string Key is null,
                        // so the model falls back to DefaultCabinetInputSource.
                        var key = UIHelpers.CabinetInputSourceDictionary.FirstOrDefault(x => x.Value == cabinetData.SourceId).Key;
                        viewportDevice.InputSource = key != null ? key : UIHelpers.DefaultCabinetInputSource;
                    }
                }
            }

            // The combo box belongs to the UI thread, so the binding refresh is marshalled through
            // the dispatcher. UpdateTarget pulls the values just read back from the source into
            // the SelectedItem the user sees.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                comboCabinetInputSource.GetBindingExpression(Selector.SelectedItemProperty).UpdateTarget();
            }));
        }
        
        private void combo_Gamut_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser && InformationVM.ExecuteCommand && progressBar == null)
            {
                controlValueChangedByUser = false;
                progressBarCount = 0;
                // Uses the same connected-only, one-worker-per-device pattern as the input source.
                // The gamut worker is wired to the same group completion handler.
                progressBar = new ProgressBar(LanguageHelper.GetString(LocalizationTable.ProgressBarMessageChangeGamut), Canceled: false);
                if (progressBar != null)
                {
                    List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(true);
                    foreach (DeviceInfo device in deviceList)
                    {
                        if (device.ConnectionStatus)
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += new DoWorkEventHandler(bgworker_Gamut_DoWork);
                                bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);
                                List<object> parameters = new List<object>() { comboGamut.SelectedItem, device };
                                bgworker.RunWorkerAsync(parameters);
                                progressBarCount++;
                            }
                        }
                    }
                    if (progressBarCount > 0)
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

        private void bgworker_Gamut_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> parameters = e.Argument as List<object>;
            string newValue = parameters[0] as string;
            DeviceInfo node = parameters[1] as DeviceInfo;
            // The label is turned into its numeric code before anything else. A label missing from
            // GamutDictionary would throw here, inside the worker.
            int[] args = new int[] { UIHelpers.GamutDictionary[newValue] };

            // The model's Gamut is set on every sub-device before looking for a connected one. So
            // the displayed value changes even if no cabinet in the group is connected and no
            // command is sent.
            node.SubDevices.ForEach(x => x.Gamut = newValue);
            DeviceInfo viewportDevice = node.SubDevices.FirstOrDefault(x => x.ConnectionStatus);
            if (viewportDevice != null)
            {
                string nodeIP = node.IsTizenCabinetGroup ? node.IPAddressParent : node.IPAddress;
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapperObj = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                ledWorkflowCLIWrapperObj.SetCabinetSetting(ManagedCabinetSettingCommand.eSET_GAMUT, nodeIP, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, args);
                foreach (DeviceInfo cabinetInDeviceList in node.SubDevices)
                {
                    if (cabinetInDeviceList != null)
                    {
                        // Each cabinet is written with the numeric code in args[0], not the label,
                        // using its own SetId and IP and the addressed cabinet's ZoneId.
                        ledWorkflowCLIWrapperObj.UpdateCabinetGamutDB(cabinetInDeviceList.SetId, viewportDevice.ZoneId, cabinetInDeviceList.IPAddress, args[0]);
                    }
                }
            }
        }

        private void spinner_Backlight_2_OnValueChanged(object sender, EventArgs e)
        {	
            // Spinner changes send commands only when InformationVM.ExecuteCommand is set. Unlike
            // the combos, there is no progressBar or user-change guard, so each value change
            // starts a new set of workers.
            if (InformationVM.ExecuteCommand)
            {
                bool confirm = true;
                // Changing the backlight by hand conflicts with sensor-driven auto brightness on
                // the current S-Box. The user is asked first only when all three conditions hold.
                if (DeviceInfoHelper.CurrentSBox != null && ApplicationVM.Instance.SupportVM.AutoBrightness == AutoBrightnessPref.BrightnessSensor && DeviceInfoHelper.CurrentSBox.IsSelectedForAutoBrightness)
                {
                    if (LEDMessageBox.Show(LanguageHelper.GetString(LocalizationTable.MessageBoxDisableAutoBrightness), LEDMessageBoxType.YesNo) != LEDMessageBoxResult.Yes)
                    {
                        confirm = false;
                        // Declining restores the spinner to its OldValue, and no command is sent.
                        spinnerBacklight2.SpinnerValue = spinnerBacklight2.OldValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                if (confirm)
                {
                    CommonHelper.SetWaitCursor();
                    // The flag passed to the selection query depends on whether the current node
                    // is a Tizen cabinet group. Every other handler here always passes true.
                    List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(DeviceInfoHelper.CurrentNode.IsTizenCabinetGroup);
                    foreach (DeviceInfo node in deviceList)
                    {
                        // A Tizen S-Box that cannot take an LED brightness setting as a whole has
                        // auto brightness cleared at once. It then gets one worker per sub-device.
                        // Each sub-device then goes through bgworker_Backlight_DoWork on its own
                        // and takes the cabinet path unless it is itself flagged IsTizenSBox.
                        if (node.IsTizenSBox && !node.LEDBrightnessSettingSupported)
                        {
                            node.IsSelectedForAutoBrightness = false;
                            foreach (DeviceInfo device in node.SubDevices)
                            {
                                using (BackgroundWorker bgworker = new BackgroundWorker())
                                {
                                    bgworker.DoWork += new DoWorkEventHandler(bgworker_Backlight_DoWork);
                                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                                    // int.Parse with the invariant culture runs on the UI thread,
                                    // once per worker. Spinner text that is not a plain integer
                                    // throws before any worker starts.
                                    List<object> parameters = new List<object>() { int.Parse(spinnerBacklight2.SpinnerValue, CultureInfo.InvariantCulture), device };
                                    bgworker.RunWorkerAsync(parameters);
                                }
                            }
                        }
                        else
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += new DoWorkEventHandler(bgworker_Backlight_DoWork);
                                bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                                List<object> parameters = new List<object>() { int.Parse(spinnerBacklight2.SpinnerValue, CultureInfo.InvariantCulture), node };
                                bgworker.RunWorkerAsync(parameters);
                            }
                        }
                    }
                }
            }
        }

        private void bgworker_Backlight_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> parameters = e.Argument as List<object>;
            int newValue = (int)parameters[0];
            DeviceInfo node = parameters[1] as DeviceInfo;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapperObj = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            string nodeIP = node.IsTizenCabinetGroup ? node.IPAddressParent : node.IPAddress;
            // A Tizen S-Box is set with one picture-setting call addressed by node IP only. Other
            // nodes are set through a single connected cabinet, as the other cabinet settings are.
            if (node.IsTizenSBox)
            {
                int[] args = new int[] { newValue };
                if (ledWorkflowCLIWrapperObj.SetPictureSetting(ManagedPictureSettingCommand.eSET_PICTURESETTING_BACKLIGHT, nodeIP, false, args))
                {
                    // The models and database are updated only when SetPictureSetting returns
                    // true. An S-Box holds cabinet groups that in turn hold cabinets, so the value
                    // is pushed two levels down.
                    node.SubDevices.ForEach(x => x.SubDevices.ForEach(y => y.Backlight = newValue));

                    foreach (DeviceInfo cabinetGroup in node.SubDevices)
                    {
                        if (cabinetGroup != null)
                        {
                            foreach (DeviceInfo cabinetInGroup in cabinetGroup.SubDevices)
                            {
                                if (cabinetInGroup != null)
                                {
                                    // In the S-Box path, each cabinet's own ZoneId is used. The
                                    // cabinet path below uses the ZoneId of the addressed cabinet
                                    // for every row.
                                    ledWorkflowCLIWrapperObj.UpdateCabinetBacklightDB(cabinetInGroup.SetId, cabinetInGroup.ZoneId, cabinetInGroup.IPAddress, args[0]);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                int[] args = new int[] { newValue };
                DeviceInfo viewportDevice = node.SubDevices.FirstOrDefault(x => x.ConnectionStatus);
                // The && short-circuits, so no command is sent when no sub-device is connected.
                // The models and database are updated only if eSET_PREVIOUS_BACKLIGHT reports
                // success.
                if (viewportDevice != null && ledWorkflowCLIWrapperObj.SetCabinetSetting(ManagedCabinetSettingCommand.eSET_PREVIOUS_BACKLIGHT, nodeIP, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, args))
                {
                    node.SubDevices.ForEach(x => x.Backlight = newValue);

                    foreach (DeviceInfo cabinetInDeviceList in node.SubDevices)
                    {
                        if (cabinetInDeviceList != null)
                        {
                            ledWorkflowCLIWrapperObj.UpdateCabinetBacklightDB(cabinetInDeviceList.SetId, viewportDevice.ZoneId, cabinetInDeviceList.IPAddress, args[0]);
                        }
                    }
                }
            }

            // Runs after either path, whether the send succeeded or not, and clears auto
            // brightness on the device found by nodeIP. For a Tizen cabinet group, that is the
            // parent device.
            DeviceInfoHelper.GetDeviceInfo(nodeIP).IsSelectedForAutoBrightness = false;
        }
        
        private void combo_ScanningRate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser && InformationVM.ExecuteCommand && progressBar == null)
            {
                controlValueChangedByUser = false;
                progressBarCount = 0;
                // Uses the same guarded, connected-only batch as the gamut and input-source
                // combos, with the scanning-rate progress message.
                progressBar = new ProgressBar(LanguageHelper.GetString(LocalizationTable.ProgressBarMessageChangeScanningRate), Canceled: false);
                if (progressBar != null)
                {
                    List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(true);
                    foreach (DeviceInfo device in deviceList)
                    {
                        if (device.ConnectionStatus)
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += new DoWorkEventHandler(bgworker_ScanningRate_DoWork);
                                bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);
                                List<object> parameters = new List<object>() { comboScanningRate.SelectedItem, device };
                                bgworker.RunWorkerAsync(parameters);
                                progressBarCount++;
                            }
                        }
                    }
                    if (progressBarCount > 0)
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
        
        private void bgworker_ScanningRate_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> parameters = e.Argument as List<object>;
            string newValue = parameters[0] as string;
            DeviceInfo node = parameters[1] as DeviceInfo;
            // The selected label is mapped through ScanningRateDictionary to the number sent as
            // eSET_PWM and stored in the database.
            int[] args = new int[] { UIHelpers.ScanningRateDictionary[newValue] };
            DeviceInfo viewportDevice = node.SubDevices.FirstOrDefault(x => x.ConnectionStatus);
            if (viewportDevice != null)
            {
                string nodeIP = node.IsTizenCabinetGroup ? node.IPAddressParent : node.IPAddress;
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapperObj = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                ledWorkflowCLIWrapperObj.SetCabinetSetting(ManagedCabinetSettingCommand.eSET_PWM, nodeIP, viewportDevice.IPAddress, viewportDevice.ZoneId, viewportDevice.SetId, args);
                node.SubDevices.ForEach(x => x.ScanningRate = newValue);

                // Like OSD and group-wide auto source, the database is updated once for the node
                // IP, with -1 for set and zone ids.
                ledWorkflowCLIWrapperObj.UpdateCabinetScanningRateDB(-1, -1, nodeIP, args[0]);
            }
        }
        
        private void spinner_VideoPhaseOffset_OnValueChanged(object sender, EventArgs e)
        {
            // Like the backlight spinner, this uses a wait cursor and
            // bgworker_CursorOnly_WorkCompleted instead of the progress bar. Every change starts
            // one worker per selected device, with no batch guard.
            if (InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();
                List<DeviceInfo> deviceList = TreeViewVM.GetSelectedDeviceList(true);
                foreach (DeviceInfo device in deviceList)
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += new DoWorkEventHandler(bgworker_VideoPhaseOffset_DoWork);
                        bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                        // Each worker gets the spinner text parsed on the UI thread. A non-integer
                        // value throws here before that device's worker starts.
                        List<object> parameters = new List<object>() { int.Parse(spinnerVideoPhaseOffset.SpinnerValue, CultureInfo.InvariantCulture), device };
                        bgworker.RunWorkerAsync(parameters);
                    }
                }
            }
        }
    }
}
