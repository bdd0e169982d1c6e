/*
 * Maintenance actions for the information view: it turns three cabinet correction features on or
 * off, refreshes devices and cabinet settings, opens maintenance dialogs, tracks user edits on
 * combo boxes, and scrolls the view by dragging. Each toggle click starts one BackgroundWorker per
 * selected device, and each worker sends the command to the cabinets of that device. The shared
 * fields progressBar and progressBarCount tie a batch together: progressBarCount is raised once
 * per started worker and lowered in bgworker_GroupCommands_WorkCompleted, which closes the dialog
 * when it reaches zero. Because a new batch starts only while progressBar is null, a second click
 * cannot start another batch until the current one has finished.
 */
using LDMSFileUtility;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Binding = System.Windows.Data.Binding;
using BindingFlags = System.Reflection.BindingFlags;
using Cursors = System.Windows.Input.Cursors;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;
using Size = System.Windows.Size;

namespace LEDDisplayManagement.UserControls
{
    public partial class InformationView
    {
        #region CabinetRGBCC

        /// <summary>
        /// Worker body that switches Cabinet RGB CC for the cabinets of one device; the argument is
        /// a list holding the state (1 on, 0 off) and the DeviceInfo. It runs on a worker thread,
        /// and any exception it throws reaches the completion handler as e.Error.
        /// </summary>
        void bgworker_CabinetRGBCCOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;
            int buttonState = (int)args[0];
            DeviceInfo selectedDevice = args[1] as DeviceInfo;
            // data[0] carries the requested state and data[1] marks the scope: 1 for one command
            // covering the whole device, and 0 for commands sent to single cabinets.
            int[] data = new int[2] { 0, 0 };
            data[0] = buttonState;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledwf = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            // For a Tizen cabinet group the command goes to the parent address rather than to the
            // group's own address.
            String ipAddress = selectedDevice.IsTizenCabinetGroup ? selectedDevice.IPAddressParent : selectedDevice.IPAddress;

            // Takes the whole-device path when the current node is a Tizen SBox or when every live
            // cabinet is selected. All() is true for an empty list, so a device with no live
            // cabinets also ends up here, and because FirstOrDefault then returns null, nothing is
            // sent.
            if (DeviceInfoHelper.CurrentNode.IsTizenSBox || selectedDevice.SubDevicesOwnAlive.All(x => x.IsSelectedInViewPort))
            {
                data[1] = 1;

                // The first connected cabinet only supplies the addressing; with data[1] set to 1,
                // the one call covers the whole device.
                DeviceInfo cabinet = selectedDevice.SubDevicesOwnAlive.FirstOrDefault(x => x.ConnectionStatus == true);
                if (cabinet != null)
                {
                    if (ledwf.SetCabinetSetting(ManagedCabinetSettingCommand.SetCabinetRGBCC, ipAddress, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, data))
                    {
                        // The local flags and the stored state change only after the device
                        // accepts the command. The DB update passes -1 for the set and zone ids
                        // together with the device address, so the entry is stored for the whole
                        // device.
                        selectedDevice.SubDevicesOwnAlive.ForEach(x => x.CabinetRGBCC = Convert.ToBoolean(buttonState));
                        ledwf.UpdateCabinetCabinetRGBCCDB(-1, -1, ipAddress, Convert.ToBoolean(data[0]));
                    }
                }
            }
            else
            {
                // Partial selection: only the cabinets picked in the viewport are sent the
                // command, one call each, and cabinets that are not selected keep their state.
                foreach (DeviceInfo cabinet in selectedDevice.SubDevicesOwnAlive)
                {
                    if (cabinet.IsSelectedInViewPort)
                    {
                        bool oldValue = cabinet.CabinetRGBCC;
                        // The flag is set before the call so the UI shows the new state at once,
                        // and it is put back to oldValue if the device rejects the command.
                        cabinet.CabinetRGBCC = Convert.ToBoolean(buttonState);
                        if (!ledwf.SetCabinetSetting(ManagedCabinetSettingCommand.SetCabinetRGBCC, ipAddress, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, data))
                        {
                            cabinet.CabinetRGBCC = oldValue;
                            if (buttonState == 1)
                            {
                                // A failure is logged for that cabinet only and the loop goes on,
                                // so one unreachable cabinet does not stop the rest.
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, "Failed to set Cabinet RGB CC On.", true, true);
                            }
                            else
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, "Failed to set Cabinet RGB CC Off.", true, true);
                            }
                        }
                        else
                        {
                            // On success the stored state is updated for this one cabinet, using
                            // its own set, zone and address.
                            ledwf.UpdateCabinetCabinetRGBCCDB(cabinet.SetId, cabinet.ZoneId, cabinet.IPAddress, Convert.ToBoolean(data[0]));
                        }
                    }
                }
            }
        }
        #endregion

        #region BlockGradationRGBCC

        /// <summary>
        /// Starts one worker per device that was selected one level up. The progressBar null check
        /// stops a second batch from starting while the dialog of an earlier one is still open.
        /// </summary>
        private void tgbtn_BlockGradationRGBCC_Click(object sender, RoutedEventArgs e)
        {
            if ((DeviceInfoHelper.CurrentSBox != null) && progressBar == null)
            {
                // The count is reset here and raised once per started worker. Completion events
                // are raised on the UI thread and cannot run before this handler returns, so the
                // count always reaches its full value before any completion lowers it.
                progressBarCount = 0;
                progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString("ID_MSG_NETWORK_REFRESHING"));

                if (progressBar != null)
                {
                    List<DeviceInfo> previousLevelSelectedDeviceList = TreeViewVM.GetSelectedDeviceList(true);

                    foreach (DeviceInfo device in previousLevelSelectedDeviceList)
                    {
                        // The toggle's state decides the argument: a checked button sends 1 (on),
                        // and an unchecked or indeterminate one sends 0 (off).
                        if (tgbtnBlockGradationRGBCC.IsChecked == true)
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += bgworker_BlockGradationRGBCCOnOff_DoWork;
                                bgworker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                                List<object> arguments = new List<object> { 1, device };
                                bgworker.RunWorkerAsync(arguments);
                                progressBarCount++;
                            }
                        }
                        else
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += bgworker_BlockGradationRGBCCOnOff_DoWork;
                                bgworker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                                List<object> arguments = new List<object> { 0, device };
                                bgworker.RunWorkerAsync(arguments);
                                progressBarCount++;
                            }
                        }
                    }

                    // If no device was selected no worker was started, so the dialog is dropped
                    // without being shown and the next click can start a batch.
                    if (progressBarCount > 0) progressBar.ShowProgress();
                    else progressBar = null;
                }
            }
        }

        /// <summary>
        /// Worker body for Block Gradation RGB CC. It follows the same whole-device and per-cabinet
        /// logic as the Cabinet RGB CC worker and differs only in the command, the flag and the DB
        /// update it uses.
        /// </summary>
        void bgworker_BlockGradationRGBCCOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;
            int buttonState = (int)args[0];
            DeviceInfo selectedDevice = args[1] as DeviceInfo;
            int[] data = new int[2] { 0, 0 };
            data[0] = buttonState;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledwf = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            String ipAddress = selectedDevice.IsTizenCabinetGroup ? selectedDevice.IPAddressParent : selectedDevice.IPAddress;

            // The whole-device path is taken for a Tizen SBox or when all live cabinets are
            // selected; an empty cabinet list also lands here and sends nothing.
            if (DeviceInfoHelper.CurrentNode.IsTizenSBox || selectedDevice.SubDevicesOwnAlive.All(x => x.IsSelectedInViewPort))
            {
                data[1] = 1;

                DeviceInfo cabinet = selectedDevice.SubDevicesOwnAlive.FirstOrDefault(x => x.ConnectionStatus == true);
                if (cabinet != null)
                {
                    // One command covers every live cabinet of the device, and on success all
                    // local flags and the device-wide DB entry (ids -1, -1) are updated.
                    if (ledwf.SetCabinetSetting(ManagedCabinetSettingCommand.SetCabinetBlockGradationRGBCC, ipAddress, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, data))
                    {
                        selectedDevice.SubDevicesOwnAlive.ForEach(x => x.BlockGradationRGBCC = Convert.ToBoolean(buttonState));
                        ledwf.UpdateCabinetBlockGradationRGBCCDB(-1, -1, ipAddress, Convert.ToBoolean(data[0]));
                    }
                }
            }
            else
            {
                foreach (DeviceInfo cabinet in selectedDevice.SubDevicesOwnAlive)
                {
                    if (cabinet.IsSelectedInViewPort)
                    {
                        // Per-cabinet path: the flag is set first and restored if the call fails,
                        // and the failure is logged for that cabinet while the loop continues.
                        bool oldValue = cabinet.BlockGradationRGBCC;
                        cabinet.BlockGradationRGBCC = Convert.ToBoolean(buttonState);
                        if (!ledwf.SetCabinetSetting(ManagedCabinetSettingCommand.SetCabinetBlockGradationRGBCC, ipAddress, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, data))
                        {
                            cabinet.BlockGradationRGBCC = oldValue;
                            if (buttonState == 1)
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, "Failed to set Gradation CC On.", true, true);
                            }
                            else
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, "Failed to set Gradation CC Off.", true, true);
                            }
                        }
                        else
                        {
                            // Only cabinets whose command succeeded have their stored state
                            // updated.
                            ledwf.UpdateCabinetBlockGradationRGBCCDB(cabinet.SetId, cabinet.ZoneId, cabinet.IPAddress, Convert.ToBoolean(data[0]));
                        }
                    }
                }
            }
        }
        #endregion

        #region ModuleEC

        /// <summary>
        /// Starts the edge-correction batch in the same way as the gradation toggle, one worker per
        /// previously selected device, with the progress bar built using an extra false argument.
        /// </summary>
        private void tgbtn_ModuleEC_Click(object sender, RoutedEventArgs e)
        {
            if ((DeviceInfoHelper.CurrentSBox != null) && progressBar == null)
            {
                progressBarCount = 0;
                progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString("ID_MSG_NETWORK_REFRESHING"), false);

                if (progressBar != null)
                {
                    List<DeviceInfo> previousLevelSelectedDeviceList = TreeViewVM.GetSelectedDeviceList(true);

                    foreach (DeviceInfo device in previousLevelSelectedDeviceList)
                    {
                        // The checked state maps to 1 and any other state to 0, and that value is
                        // passed to the worker.
                        if (tgbtnModuleEC.IsChecked == true)
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += bgworker_ModuleECOnOff_DoWork;
                                bgworker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                                List<object> arguments = new List<object> { 1, device };
                                bgworker.RunWorkerAsync(arguments);
                                progressBarCount++;
                            }
                        }
                        else
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += bgworker_ModuleECOnOff_DoWork;
                                bgworker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                                List<object> arguments = new List<object> { 0, device };
                                bgworker.RunWorkerAsync(arguments);
                                progressBarCount++;
                            }
                        }
                    }

                    // Shows the dialog only if a worker was started; otherwise progressBar is
                    // cleared so that later clicks are not blocked.
                    if (progressBarCount > 0) progressBar.ShowProgress();
                    else progressBar = null;
                }
            }
        }

        /// <summary>
        /// Worker body for module edge correction, which sends SetCabinetEdgeCorrection and stores
        /// the result through UpdateCabinetModuleECDB. Its flow matches the two RGB CC workers
        /// above.
        /// </summary>
        void bgworker_ModuleECOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;
            int buttonState = (int)args[0];
            DeviceInfo selectedDevice = args[1] as DeviceInfo;
            int[] data = new int[2] { 0, 0 };
            data[0] = buttonState;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledwf = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            String ipAddress = selectedDevice.IsTizenCabinetGroup ? selectedDevice.IPAddressParent : selectedDevice.IPAddress;

            // If the node is a Tizen SBox or all live cabinets are selected, a single device-wide
            // command is sent through the first connected cabinet.
            if (DeviceInfoHelper.CurrentNode.IsTizenSBox || selectedDevice.SubDevicesOwnAlive.All(x => x.IsSelectedInViewPort))
            {
                data[1] = 1;

                DeviceInfo cabinet = selectedDevice.SubDevicesOwnAlive.FirstOrDefault(x => x.ConnectionStatus == true);
                if (cabinet != null)
                {
                    if (ledwf.SetCabinetSetting(ManagedCabinetSettingCommand.SetCabinetEdgeCorrection, ipAddress, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, data))
                    {
                        // The ModuleEC flags and the device-wide DB entry change only after the
                        // device accepts the command.
                        selectedDevice.SubDevicesOwnAlive.ForEach(x => x.ModuleEC = Convert.ToBoolean(buttonState));
                        ledwf.UpdateCabinetModuleECDB(-1, -1, ipAddress, Convert.ToBoolean(data[0]));
                    }
                }
            }
            else
            {
                foreach (DeviceInfo cabinet in selectedDevice.SubDevicesOwnAlive)
                {
                    if (cabinet.IsSelectedInViewPort)
                    {
                        // Optimistic update for a single selected cabinet: the old value is
                        // restored and a failure logged if the call fails.
                        bool oldValue = cabinet.ModuleEC;
                        cabinet.ModuleEC = Convert.ToBoolean(buttonState);
                        if (!ledwf.SetCabinetSetting(ManagedCabinetSettingCommand.SetCabinetEdgeCorrection, ipAddress, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, data))
                        {
                            cabinet.ModuleEC = oldValue;
                            if (buttonState == 1)
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, "Failed to set Edge Correction On.", true, true);
                            }
                            else
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, "Failed to set Edge Correction Off.", true, true);
                            }
                        }
                        else
                        {
                            // On success the cabinet's own row is updated, keyed by its set id,
                            // zone id and address.
                            ledwf.UpdateCabinetModuleECDB(cabinet.SetId, cabinet.ZoneId, cabinet.IPAddress, Convert.ToBoolean(data[0]));
                        }
                    }
                }
            }
        }
        #endregion

        #region Calibration Data

        /// <summary>
        /// A new view model is created on every click, so no import state is kept between clicks.
        /// </summary>
        private void button_ImportCalibData_Click(object sender, RoutedEventArgs e)
        {
            ImportExportCalibSettingsVM vm = new ImportExportCalibSettingsVM();
            vm.ImportCalibrationData();
        }

        /// <summary>
        /// The export runs on a fresh view model as well and keeps no state between clicks.
        /// </summary>
        private void button_ExportCalibData_Click(object sender, RoutedEventArgs e)
        {
            ImportExportCalibSettingsVM vm = new ImportExportCalibSettingsVM();
            vm.ExportCalibrationData();
        }
        #endregion

        #region Report

        /// <summary>
        /// Opens the report window as a modal dialog centred on the main window, which blocks this
        /// view until it closes.
        /// </summary>
        private void button_Report_Click(object sender, RoutedEventArgs e)
        {
            ExportReport win = new ExportReport();
            win.Owner = Application.Current.MainWindow;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            win.ShowDialog();
        }

        /// <summary>
        /// Opens the firmware version check as a modal dialog centred on the main window.
        /// </summary>
        private void button_FirmwareVersionCheck_Click(object sender, RoutedEventArgs e)
        {
            FirmwareVersionCheck win = new FirmwareVersionCheck();
            win.Owner = Application.Current.MainWindow;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            win.ShowDialog();
        }
        #endregion

        #region Refresh

        /// <summary>
        /// Refreshes only the devices selected in the tree, and a null or empty selection does
        /// nothing.
        /// </summary>
        private void button_Refresh_Click(object sender, RoutedEventArgs e)
        {
            List<DeviceInfo> selectedDeviceList = TreeViewVM.GetSelectedDeviceList(false);
            if (selectedDeviceList != null
            && selectedDeviceList.Count > 0)
                ApplicationVM.Instance.SupportVM.RefreshConnection(false, selectedDeviceList);
        }

        /// <summary>
        /// Passes the whole device collection as a list to the same refresh call used for the
        /// selected devices.
        /// </summary>
        private void button_RefreshAll_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.SupportVM.RefreshConnection(false, ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.ToList());
        }

        /// <summary>
        /// Runs the cabinet settings refresh on one worker behind a progress dialog.
        /// progressBarCount is always 1 here, so the dialog is always shown and is closed by the
        /// completion handler.
        /// </summary>
        private void button_RefreshCabinetSettings_Click(object sender, RoutedEventArgs e)
        {
            if (progressBar == null)
            {
                progressBarCount = 0;
                progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString("ID_MSG_SYSTEM_REFRESHING_PROGRESS"));

                if (progressBar != null)
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += bgworker_RefreshCabinetSettings_DoWork;
                        bgworker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                        bgworker.RunWorkerAsync();
                        progressBarCount++;
                    }

                    if (progressBarCount > 0) progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Reads the current cabinet's address and ids once at the start, sends the refresh command
        /// through the current SBox, reloads that SBox's connection data, and writes a log line
        /// before and after. The command's result is not checked, so the reload and the end log
        /// line always run.
        /// </summary>
        void bgworker_RefreshCabinetSettings_DoWork(object sender, DoWorkEventArgs e)
        {
            string ipAddress = DeviceInfoHelper.CurrentCabinet.IPAddress;
            int zoneId = DeviceInfoHelper.CurrentCabinet.ZoneId;
            int setId = DeviceInfoHelper.CurrentCabinet.SetId;

            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, ipAddress, zoneId, setId, "Refresh Cabinet Settings start.", true, false);
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCabinetSetting(ManagedCabinetSettingCommand.SetCabinetRefresh, DeviceInfoHelper.CurrentSBox.IPAddress, ipAddress, zoneId, setId, null);
            ApplicationVM.Instance.RefreshConnectionData(DeviceInfoHelper.CurrentSBox.IPAddress, false, false);
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, ipAddress, zoneId, setId, "Refresh Cabinet Settings end.", true, false);
        }

        /// <summary>
        /// Same pattern as the cabinet settings refresh, but the worker asks for a calibration
        /// refresh.
        /// </summary>
        private void button_RefreshCabinetCalibrationSettings_Click(object sender, RoutedEventArgs e)
        {
            if (progressBar == null)
            {
                progressBarCount = 0;
                progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString("ID_MSG_SYSTEM_REFRESHING_PROGRESS"));

                if (progressBar != null)
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += bgworker_RefreshCabinetCalibrationSettings_DoWork;
                        bgworker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                        bgworker.RunWorkerAsync();
                        progressBarCount++;
                    }

                    if (progressBarCount > 0) progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Sends the calibration refresh for the current cabinet through the current SBox, then
        /// reloads that SBox's connection data, logging before and after.
        /// </summary>
        void bgworker_RefreshCabinetCalibrationSettings_DoWork(object sender, DoWorkEventArgs e)
        {
            string ipAddress = DeviceInfoHelper.CurrentCabinet.IPAddress;
            int zoneId = DeviceInfoHelper.CurrentCabinet.ZoneId;
            int setId = DeviceInfoHelper.CurrentCabinet.SetId;

            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, ipAddress, zoneId, setId, "Refresh Cabinet Calibration Settings start.", true, false);
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().SetCabinetSetting(ManagedCabinetSettingCommand.SetCabinetCalibrationRefresh, DeviceInfoHelper.CurrentSBox.IPAddress, ipAddress, zoneId, setId, null);
            ApplicationVM.Instance.RefreshConnectionData(DeviceInfoHelper.CurrentSBox.IPAddress, false, false);
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, ipAddress, zoneId, setId, "Refresh Cabinet Calibration Settings end.", true, false);
        }
        #endregion

        #region Background Worker

        /// <summary>
        /// Resets the cursor and the user-change flag only when no progress dialog is open, so a
        /// running batch keeps control of both.
        /// </summary>
        private void bgworker_CursorOnly_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // normal cursor
            if (progressBar == null)
            {
                CommonHelper.SetDefaultCursor();
                controlValueChangedByUser = false;
            }
        }

        /// <summary>
        /// Always restores the cursor, and closes the progress dialog and clears the flag if a
        /// dialog is open.
        /// </summary>
        private void bgworker_Default_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // normal cursor
            CommonHelper.SetDefaultCursor();
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
                controlValueChangedByUser = false;
            }
        }

        /// <summary>
        /// Shared completion handler for batch workers. An exception thrown in a worker is shown in
        /// a message box, but it still counts as a finished worker.
        /// </summary>
        private void bgworker_GroupCommands_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.LEDMessageBox.Show(e.Error.Message);
            }
            // Each completion lowers the count by one; the cleanup below runs only when the last
            // worker of the batch has finished. For example, with three devices the count goes 3,
            // 2, 1, 0, and the dialog closes on the third completion.
            progressBarCount--;
            if (progressBarCount <= 0)
            {
                // normal cursor
                CommonHelper.SetDefaultCursor();
                if (progressBar != null)
                {
                    progressBar.CloseProgress();
                    progressBar = null;
                    controlValueChangedByUser = false;
                }
                // The reset-cabinet dialog is closed here as well, half a second after the batch
                // ends; the sleep runs on the UI thread, which stays blocked for that time.
                if (progressBarResetCabinet != null)
                {
                    Thread.Sleep(500);
                    progressBarResetCabinet.CloseProgress();
                    progressBarResetCabinet = null;
                    controlValueChangedByUser = false;
                }
            }
        }
        #endregion

        #region Menu
        /// <summary>
        /// Replaces the option lists of the menu combo boxes. Each box's selected index is saved
        /// before the new ItemsSource is set and restored after it, so the same position stays
        /// selected when the list objects are replaced; for example, index 2 is still index 2
        /// afterwards.
        /// </summary>
        public void UpdateCombosItemsSource()
        {
            int index = this.comboMenuSize.SelectedIndex;

            this.comboMenuSize.ItemsSource = UIHelpers.MenuSizeOptions;
            this.comboMenuSize.SelectedIndex = index;

            index = this.comboMPEGNoiseFilter.SelectedIndex;

            this.comboMPEGNoiseFilter.ItemsSource = UIHelpers.MPEGNoiseFilterOptions;
            this.comboMPEGNoiseFilter.SelectedIndex = index;

            index = this.comboHDMIBlackLevel.SelectedIndex;

            this.comboHDMIBlackLevel.ItemsSource = UIHelpers.HDMIBlackLevelOptions;
            this.comboHDMIBlackLevel.SelectedIndex = index;

            index = this.comboFilmMode.SelectedIndex;

            this.comboFilmMode.ItemsSource = UIHelpers.FilmModeOptions;
            this.comboFilmMode.SelectedIndex = index;

            index = this.comboDigitalNRControl.SelectedIndex;

            this.comboDigitalNRControl.ItemsSource = UIHelpers.DigitalNRControlOptions;
            this.comboDigitalNRControl.SelectedIndex = index;

            index = this.comboBlackTone.SelectedIndex;

            this.comboBlackTone.ItemsSource = UIHelpers.BlackToneOptions;
            this.comboBlackTone.SelectedIndex = index;

            index = this.comboRGBOnlyMode.SelectedIndex;

            this.comboRGBOnlyMode.ItemsSource = UIHelpers.RGBOnlyModeOptions;
            this.comboRGBOnlyMode.SelectedIndex = index;

            index = this.comboAutoPowerOn.SelectedIndex;

            this.comboAutoPowerOn.ItemsSource = UIHelpers.AutoPowerOnOptions;
            this.comboAutoPowerOn.SelectedIndex = index;

            index = this.comboStandbyControl.SelectedIndex;

            this.comboStandbyControl.ItemsSource = UIHelpers.StandbyControlOptions;
            this.comboStandbyControl.SelectedIndex = index;

            index = this.comboNetworkStandby.SelectedIndex;

            this.comboNetworkStandby.ItemsSource = UIHelpers.NetworkStandbyOptions;
            this.comboNetworkStandby.SelectedIndex = index;

            index = this.comboGamut.SelectedIndex;

            this.comboGamut.ItemsSource = UIHelpers.GamutOptions;
            this.comboGamut.SelectedIndex = index;

            index = this.comboScanningRate.SelectedIndex;

            this.comboScanningRate.ItemsSource = UIHelpers.ScanningRateOptions;
            this.comboScanningRate.SelectedIndex = index;
        }

        /// <summary>
        /// The next four handlers keep controlValueChangedByUser in step with user input: any mouse
        /// press, wheel turn or key press on a combo raises the flag before the combo handles the
        /// input.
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
        /// The flag is lowered when the pointer leaves the combo, so changes made from code
        /// afterwards are not counted as user edits.
        /// </summary>
        private void combo_MouseLeave(object sender, MouseEventArgs e)
        {
            controlValueChangedByUser = false;
        }
        #endregion

        #region Content Parking
        /// <summary>
        /// Saves the press position and the current vertical offset; drag scrolling measures
        /// movement from this point.
        /// </summary>
        private void scrollViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseLeftButtonDownPoint = e.GetPosition(this.scrollViewer);
            vOffset = this.scrollViewer.VerticalOffset;

            mouseLeftButtonDown = true;
        }

        private void scrollViewer_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            //if Mouse Left button is pressed
            if (mouseLeftButtonDown)
            {
                //and the source isn't the Thumb of the scrollbar
                //problem here is when you are releasing the drag so i used the mouseLeftButtonDown instead of Mouse.LeftButton == MouseButtonState.Pressed
                //also the scroll should not happen if the source is combobox because it leaves it open
                if (!(e.OriginalSource is System.Windows.Controls.Primitives.Thumb)
                && !(e.Source is System.Windows.Controls.ComboBox))
                {
                    // Scrolls by the distance moved since the press: pressing at Y=200 with offset
                    // 50 and moving to Y=150 scrolls to 50 + (200 - 150) = 100, so dragging up
                    // moves the content up. No movement leaves the offset as it is.
                    if ((mouseLeftButtonDownPoint.Y - e.GetPosition(this.scrollViewer).Y) != 0)
                        this.scrollViewer.ScrollToVerticalOffset(vOffset + (mouseLeftButtonDownPoint.Y - e.GetPosition(this.scrollViewer).Y));
                }
            }
        }

        private void scrollViewer_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the drag when the button is released.
            mouseLeftButtonDown = false;
        }

        private void scrollViewer_MouseLeave(object sender, MouseEventArgs e)
        {
            // Also ends the drag when the pointer leaves, so a button released outside the view
            // does not leave dragging switched on.
            mouseLeftButtonDown = false;
        }
        #endregion

        #region Low Level Calibration

        /// <summary>
        /// Opens the low level calibration window modally over the main window.
        /// </summary>
        private void button_LowLevelCalibration_Click(object sender, RoutedEventArgs e)
        {
            LowLevelCalibration win = new LowLevelCalibration();
            win.Owner = Application.Current.MainWindow;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            win.ShowDialog();
        }
        #endregion

        #region CRC Error Counter

        /// <summary>
        /// Checks the Reset toggle and clears the Check toggle while the pillar selection dialog is
        /// open, then clears Reset again once ShowDialog returns.
        /// </summary>
        private void button_CRCErrorCounterReset_Click(object sender, RoutedEventArgs e)
        {
            ResetButton.IsChecked = true;
            CheckButton.IsChecked = false;

            CRCErrorCounterPillarsSelection win = new CRCErrorCounterPillarsSelection();
            win.Owner = Application.Current.MainWindow;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            win.Title = "CRC Error Counter Reset";
            win.tbMsg.Text = "Select the Pillar(s) for a CRC Error Counter reset.";
            win.btnExecute.Content = "Reset";

            // The reset runs only if the dialog raises ApplyToPillars, and it targets the IGZ card
            // that is current at the moment the event fires.
            win.ApplyToPillars += (s, args) =>
            {
                ApplicationVM.Instance.CRCErrorCounterReset(DeviceInfoHelper.CurrentIGZCard);
            };

            win.ShowDialog();

            ResetButton.IsChecked = false;
        }

        /// <summary>
        /// The check runs on the UI thread between checking and unchecking the toggle, so the view
        /// stays blocked until it returns.
        /// </summary>
        private void button_CRCErrorCounterCheck_Click(object sender, RoutedEventArgs e)
        {
            CheckButton.IsChecked = true;
            ResetButton.IsChecked = false;

            ApplicationVM.Instance.CRCErrorCounterCheck(DeviceInfoHelper.CurrentIGZCard);

            CheckButton.IsChecked = false;
        }
        #endregion

        #region Resstart Pillar

        /// <summary>
        /// Reuses the pillar selection dialog with restart texts, and the restart runs only when
        /// the dialog raises ApplyToPillars.
        /// </summary>
        private void button_ResstartPillar_Click(object sender, RoutedEventArgs e)
        {
            CRCErrorCounterPillarsSelection win = new CRCErrorCounterPillarsSelection();
            win.Owner = Application.Current.MainWindow;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            win.Title = "Restart Pillar";
            win.tbMsg.Text = "Select the Pillar(s) you want to restart.";
            win.btnExecute.Content = "Restart";

            win.ApplyToPillars += (s, args) =>
            {
                ApplicationVM.Instance.CRCErrorCounterRestart(DeviceInfoHelper.CurrentIGZCard);
            };

            win.ShowDialog();
        }
        #endregion
    }
}
