/*
 * Sends settings and file commands to the devices selected in the tree. Each button, combo or
 * spinner handler gets the selected DeviceInfo list from TreeViewVM and starts one
 * BackgroundWorker per device, passing a List<object> argument or the device itself. The DoWork
 * methods call the LEDWorkflowCLIWrapper singleton and write results to the monitor log. Most of
 * them set the DeviceInfo property before the call and restore the old value if the call fails.
 * The HSM migration and eMMC handlers share progressBar and progressBarCount: a non-null
 * progressBar blocks a new batch, and the count tracks running workers until the last completion
 * closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LEDWorkflowCLIWrapper;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System.ComponentModel.Design;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for InformationView.xaml
    /// </summary>
    public partial class InformationView : UserControl
    {
        #region [Button] - HSMDataMigration

        /// <summary>
        /// True once any device in the current migration batch has reported failure. The click
        /// handler resets it before starting workers, and bgworker_GroupHSMCommands_WorkCompleted
        /// reads it after the last worker to pick the summary message.
        /// </summary>
        private bool hsmMigrationFailed;

        /// <summary>
        /// Asks for a target folder and starts one migration worker per selected device. Every
        /// worker gets the same folder and uses the shared progress dialog.
        /// </summary>
        private void button_HSMDataMigration_Click(object sender, RoutedEventArgs e)
        {
            // A non-null progressBar means another batch is still running, so the click does
            // nothing until that batch's completion handler clears it.
            if (progressBar == null)
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog { RootFolder = Environment.SpecialFolder.Desktop })
                {
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && String.IsNullOrWhiteSpace(dialog.SelectedPath) == false)
                    {
                        // Both values are reset before any worker starts, because the completion
                        // handler reads them for the whole batch.
                        progressBarCount = 0;
                        hsmMigrationFailed = false;
                        progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString(LanguageHelper.KEY_INFORMATION_VIEW_MIGRATE_HSM_DATA), false, null, true);
                        if (progressBar != null)
                        {
                            // With no current SBox or no selected devices the count stays zero,
                            // and the check after this block drops the dialog without showing it.
                            if (DeviceInfoHelper.CurrentSBox != null)
                            {
                                var selectedDevices = TreeViewVM.GetSelectedDeviceList(false);

                                if (selectedDevices.Count > 0)
                                {
                                    foreach (var deviceInfoSBox in selectedDevices)
                                    {
                                        // RunWorkerAsync returns at once, so this loop starts the
                                        // transfers for all devices at the same time rather than
                                        // one after another.
                                        using (var backgroundWorker = new BackgroundWorker())
                                        {
                                            backgroundWorker.DoWork += bgworker_HSMDataMigration_DoWork;
                                            backgroundWorker.RunWorkerCompleted += bgworker_GroupHSMCommands_WorkCompleted;
                                            List<object> backgroundArgs = new List<object>() { dialog.SelectedPath, deviceInfoSBox };
                                            backgroundWorker.RunWorkerAsync(backgroundArgs);
                                            // Incremented on the UI thread in this loop.
                                            // RunWorkerCompleted is raised back on the UI thread,
                                            // so no completion can decrement the count before the
                                            // loop has added every worker.
                                            progressBarCount += 1;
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
                        // Covers the paths where the dialog was created but no worker was started,
                        // so the busy guard at the top does not block later clicks.
                        if (progressBarCount == 0)
                        {
                            progressBar = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a timestamped zip path for one device, sends it as a transfer request and reports
        /// success through e.Result. The completion handler casts that value to bool, so each
        /// branch here sets it.
        /// </summary>
        private void bgworker_HSMDataMigration_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> bgArgument = e.Argument as List<object>;
            string folderPathToSave = (string)bgArgument[0];
            DeviceInfo deviceInfoSBox = bgArgument[1] as DeviceInfo;

            string log = String.Empty;
            try
            {
                List<int> data = new List<int>();

                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Migrate HSM Data start.", true);

                // The timestamp is formatted with the invariant culture, so the file name does not
                // depend on the user's locale.
                string strDateTime = DateTime.Now.ToString(FileConst.FILE_DATETIMESTAMP_FORMAT, CultureInfo.InvariantCulture);
                string strFileName = FileConst.FILE_HSMDATA_NAME_PREFIX + deviceInfoSBox.IPAddress.Replace(".", String.Empty) + "_" + strDateTime;

                // Adds a backslash only when the chosen folder does not already end with one, so
                // the path never holds a doubled separator.
                string strPathToSave = folderPathToSave.EndsWith("\\")
                    ? folderPathToSave + strFileName + FileConst.FILE_EXTENSION_ZIP
                    : folderPathToSave + "\\" + strFileName + FileConst.FILE_EXTENSION_ZIP;

                // The request payload is the path length followed by one int per UTF-16 character.
                // For example, C:\a.zip becomes [8, 67, 58, 92, 97, 46, 122, 105, 112].
                data.Add(strPathToSave.Length);
                data.AddRange(strPathToSave.Select(x => (int)x).ToList());

                if (!cliWrapper.SetHSMTransferRequest(deviceInfoSBox.IPAddress, data.ToArray(), ref log))
                {
                    // Log items are added through Dispatcher.Invoke because this runs on a worker
                    // thread. Invoke blocks the worker until the UI thread has added them.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // log holds whatever text the wrapper wrote through the ref parameter, so
                        // the device's own failure detail is logged ahead of the localized
                        // message.
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, log, true);
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, LanguageHelper.GetString(LanguageHelper.KEY_DEVICE_INFO_VIEW_ERROR_MSG_MIGRATE_FAILED), true, true);
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Migrate HSM Data end.", true);
                    });
                    // A false result makes the completion handler set hsmMigrationFailed for the
                    // whole batch.
                    e.Result = false;
                    return;
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, LanguageHelper.GetString(LanguageHelper.KEY_DEVICE_INFO_VIEW_DONE_MIGRATING), true);
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Migrate HSM Data end.", true);
                    });
                    e.Result = true;
                }
            }
            catch (Exception)
            {
                // Any exception from the wrapper or from path building ends up here. The log text
                // may be empty if the call threw before filling it.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, log, true);
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, LanguageHelper.GetString(LanguageHelper.KEY_DEVICE_INFO_VIEW_ERROR_MSG_MIGRATE_FAILED), true);
                });
                // An exception counts as a failure exactly like a rejected request.
                e.Result = false;
            }
        }

        /// <summary>
        /// Runs on the UI thread once per migration worker and shows the summary only after the
        /// last one. For example, with three devices where the second fails, the count goes 3, 2,
        /// 1, 0, the flag turns true at the second, and the failure message appears at the third.
        /// </summary>
        private void bgworker_GroupHSMCommands_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // OR-ing keeps the flag set once any device has failed, whatever order the workers
            // finish in.
            hsmMigrationFailed |= !(bool)e.Result;
            progressBarCount -= 1;
            if (progressBarCount <= 0)
            {
                // Restores the cursor only when the last outstanding worker is done.
                CommonHelper.SetDefaultCursor();
                if (progressBar != null)
                {
                    progressBar.CloseProgress();
                    progressBar = null;

                    if (!hsmMigrationFailed)
                    {
                        // The success message is shown only if no device in the batch failed.
                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageHelper.KEY_DEVICE_INFO_VIEW_DONE_MIGRATING), LEDMessageBoxType.Close);
                    }
                    else
                    {
                        LEDMessageBox.Show(LanguageHelper.GetString(LanguageHelper.KEY_DEVICE_INFO_VIEW_ERROR_MSG_MIGRATE_FAILED), LEDMessageBoxType.Close);
                    }
                }
            }
        }

        #endregion


        #region [Button] - DeleteSpecifiedFile

        /// <summary>
        /// Sends the delete-file command to each selected device. No progress dialog is used; the
        /// wait cursor set here is handled by bgworker_CursorOnly_WorkCompleted.
        /// </summary>
        private void button_DeleteSpecifiedFile_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceInfoHelper.CurrentSBox != null)
            {
                CommonHelper.SetWaitCursor();
                var selectedDevices = TreeViewVM.GetSelectedDeviceList(false);

                if (selectedDevices.Count > 0)
                {
                    foreach (var deviceInfoSBox in selectedDevices)
                    {
                        using (var backgroundWorker = new BackgroundWorker())
                        {
                            backgroundWorker.DoWork += bgworker_DeleteSpecifiedFile_DoWork;
                            backgroundWorker.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;
                            backgroundWorker.RunWorkerAsync(deviceInfoSBox);
                        }
                    }
                }
            }
        }

        private void bgworker_DeleteSpecifiedFile_DoWork(object sender, DoWorkEventArgs e)
        {
            DeviceInfo deviceInfoSBox = e.Argument as DeviceInfo;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // The command is sent with a one-byte value that stays zero.
            byte[] value = new byte[1];
            if (!cliWrapper.SetFileSetting(ManagedFileSettingCommand.ManagedCmdSetDeleteFile, deviceInfoSBox.IPAddress, false, value))
            {
                // Unlike the migration worker, this log call is made straight from the worker
                // thread without the dispatcher.
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to delete the specified file.",	true, true);
            }
            else
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "The specified file has been successfully delete",	true, true);
            }
        }

        #endregion


        #region [Button] - SaveHSMData to eMMC

        /// <summary>
        /// Sets the HSM processing path on every selected device to 1 when tgbtnHSMData is checked
        /// and to 0 otherwise. It uses the shared progress dialog, so it cannot start while another
        /// batch holds it.
        /// </summary>
        private void tgbtn_SaveHSMtoEMMC_Click(object sender, RoutedEventArgs e)
        {
            if (InformationVM.ExecuteCommand && progressBar == null)
            {
                progressBarCount = 0;
                progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString(LanguageHelper.KEY_DEVICE_INFO_VIEW_SAVING_SETTINGS), false, null, true);

                if (progressBar != null)
                {
                    var selectedDevices = TreeViewVM.GetSelectedDeviceList(false);

                    if (selectedDevices.Count > 0)
                    {
                        foreach (var deviceInfoSBox in selectedDevices)
                        {
                            // IsChecked is a nullable bool, so an indeterminate state counts as
                            // unchecked and sends 0. The two branches differ only in that value.
                            if (tgbtnHSMData.IsChecked.GetValueOrDefault())
                            {
                                using (var backgroundWorker = new BackgroundWorker())
                                {
                                    backgroundWorker.DoWork += bgworker_SaveHSMtoEMMC_DoWork;
                                    backgroundWorker.RunWorkerCompleted += bgworker_Default_WorkCompleted;
                                    List<object> backgroundArgs = new List<object>() { 1, deviceInfoSBox };
                                    backgroundWorker.RunWorkerAsync(backgroundArgs);
                                    // Each worker completes through
                                    // bgworker_Default_WorkCompleted, which is expected to
                                    // decrement this shared count.
                                    progressBarCount += 1;
                                }
                            }
                            else
                            {
                                using (var backgroundWorker = new BackgroundWorker())
                                {
                                    backgroundWorker.DoWork += bgworker_SaveHSMtoEMMC_DoWork;
                                    backgroundWorker.RunWorkerCompleted += bgworker_Default_WorkCompleted;
                                    List<object> backgroundArgs = new List<object>() { 0, deviceInfoSBox };
                                    backgroundWorker.RunWorkerAsync(backgroundArgs);
                                    progressBarCount += 1;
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
                // Clears the dialog when no device was selected, so the busy guard does not stay
                // set.
                if (progressBarCount == 0)
                {
                    progressBar = null;
                }
            }
        }

        /// <summary>
        /// Sends the processing-path byte to one device. The DeviceInfo property is updated first
        /// and restored if the command fails. No e.Result is set.
        /// </summary>
        private void bgworker_SaveHSMtoEMMC_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> bgArgument = e.Argument as List<object>;
            int value = (int)bgArgument[0];
            DeviceInfo deviceInfoSBox = bgArgument[1] as DeviceInfo;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            byte[] data = new byte[] { (byte)value };

            var originalData = deviceInfoSBox.HSMInfoProcessingPath;

            // Convert.ToBoolean maps 0 to false and any other value to true, so the property
            // follows the byte sent below.
            deviceInfoSBox.HSMInfoProcessingPath = Convert.ToBoolean(value);
            if (!cliWrapper.SetSystemSetting(ManagedSystemSettingCommand.ManagedCmdSetHSMInfoProcessingPath, deviceInfoSBox.IPAddress, false, data))
            {
                deviceInfoSBox.HSMInfoProcessingPath = originalData;
                // The failure message names the target that was requested: 1 means eMMC and 0
                // means the HSM server.
                if (value == 1)
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to set Save HSM data to eMMC.",	true, true);
                }
                else
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to set Save HSM data to HSM Server.",	true, true);
                }
            }
            else
            {
                // On success the wrapper's stored SBox record gets the same byte that the device
                // accepted.
                cliWrapper.UpdateSBoxHSMInfoProcessingPath(deviceInfoSBox.IPAddress, data[0]);
            }
        }

        #endregion


        #region [Combo] - HDRToneMapping

        /// <summary>
        /// Runs only after a user interaction has set controlValueChangedByUser. Clearing it at
        /// once keeps later programmatic selection changes from sending the command again.
        /// </summary>
        private void combo_HDRToneMapping_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser && InformationVM.ExecuteCommand)
            {
                controlValueChangedByUser = false;

                if (DeviceInfoHelper.CurrentSBox != null)
                {
                    CommonHelper.SetWaitCursor();
                    var selectedDevices = TreeViewVM.GetSelectedDeviceList(false);

                    foreach (DeviceInfo deviceInfoSBox in selectedDevices)
                    {
                        using (var backgroundWorker = new BackgroundWorker())
                        {
                            backgroundWorker.DoWork += bgworker_HDRToneMapping_DoWork;
                            backgroundWorker.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;
                            // The selected item is passed as a string because the worker uses it
                            // as the key into HDRToneMappingDictionary.
                            List<object> backgroundArgs = new List<object>() { comboHDRToneMapping.SelectedItem.ToString(), deviceInfoSBox };
                            backgroundWorker.RunWorkerAsync(backgroundArgs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Translates the tone-mapping name into its numeric code and sends it. The DeviceInfo
        /// value is set first and restored if the device rejects the setting.
        /// </summary>
        private void bgworker_HDRToneMapping_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> bgArgument = e.Argument as List<object>;
            string hdrToneMapping = bgArgument[0] as string;
            DeviceInfo deviceInfoSBox = bgArgument[1] as DeviceInfo;

            var originalData = deviceInfoSBox.HDRToneMapping;
            deviceInfoSBox.HDRToneMapping = hdrToneMapping;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // The code is looked up from the value just assigned to the device, which is the
            // string passed from the combo.
            int[] data = new int[] { UIHelpers.HDRToneMappingDictionary[deviceInfoSBox.HDRToneMapping] };
            if (!cliWrapper.SetPictureSetting(ManagedPictureSettingCommand.ManagedCmdHDRToneMapping, deviceInfoSBox.IPAddress, false, data))
            {
                deviceInfoSBox.HDRToneMapping = originalData;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change HDR Tone Mapping.",	true, true);
            }
            else
            {
                // Only a successful send updates the wrapper's stored value, so that copy keeps
                // the device's last accepted setting.
                cliWrapper.UpdateSBoxHDRToneMappingDB(deviceInfoSBox.IPAddress, data[0]);
            }
        }

        #endregion


        #region [Spinner] - ShadowDetail
        /// <summary>
        /// Unlike the combo handlers, this has no user-change flag, so any value change reported by
        /// the spinner while ExecuteCommand is true sends the setting.
        /// </summary>
        private void spinner_ShadowDetail_OnValueChanged(object sender, EventArgs e)
        {
            if (InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();
                var selectedDevices = TreeViewVM.GetSelectedDeviceList(false);

                foreach (DeviceInfo deviceInfoSBox in selectedDevices)
                {
                    using (var backgroundWorker = new BackgroundWorker())
                    {
                        backgroundWorker.DoWork += bgworker_ShadowDetail_DoWork;
                        backgroundWorker.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;
                        // SpinnerValue is parsed with the invariant culture once per device. Text
                        // that is not an integer makes Int32.Parse throw here on the UI thread
                        // before that device's worker starts; with no selected devices nothing is
                        // parsed.
                        List<object> backgroundArgs = new List<object>() { Int32.Parse(spinnerShadowDetail.SpinnerValue, CultureInfo.InvariantCulture), deviceInfoSBox };
                        backgroundWorker.RunWorkerAsync(backgroundArgs);
                    }
                }
            }
        }

        /// <summary>
        /// Same set, send, then restore-or-store pattern as the tone-mapping worker, using the
        /// integer value directly as the payload.
        /// </summary>
        private void bgworker_ShadowDetail_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> bgArgument = e.Argument as List<object>;
            DeviceInfo deviceInfoSBox = bgArgument[1] as DeviceInfo;
            var originalData = deviceInfoSBox.ShadowDetail;
            deviceInfoSBox.ShadowDetail = (int)bgArgument[0];

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            int[] data = new int[] { deviceInfoSBox.ShadowDetail };

            if (!cliWrapper.SetPictureSetting(ManagedPictureSettingCommand.ManagedCmdShadowDetail, deviceInfoSBox.IPAddress, false, data))
            {
                deviceInfoSBox.ShadowDetail = originalData;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, "Failed to change Shadow Detail.",  true,  true);
            }
            else
            {
                cliWrapper.UpdateSBoxShadowDetailDB(deviceInfoSBox.IPAddress, data[0]);
            }
        }
        #endregion


        #region [Combo] - SyncMultiplier

        /// <summary>
        /// Starts a worker only for connected devices in the list returned by
        /// GetSelectedDeviceList(true). It is also skipped while a progress dialog is open.
        /// </summary>
        private void combo_SyncMultiplier_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser && InformationVM.ExecuteCommand && progressBar == null)
            {
                controlValueChangedByUser = false;
                var selectedDevices = TreeViewVM.GetSelectedDeviceList(true);

                if (selectedDevices != null)
                {
                    foreach (var deviceInfoSBox in selectedDevices)
                    {
                        if (deviceInfoSBox.ConnectionStatus)
                        {
                            using (var backgroundWorker = new BackgroundWorker())
                            {
                                backgroundWorker.DoWork += bgworker_SyncMultiplier_DoWork;
                                backgroundWorker.RunWorkerCompleted += bgworker_SyncMultiplier_WorkCompleted;
                                // SelectedItem is passed as an object; the worker reads it with as
                                // string, so an item that is not a string arrives as null.
                                List<object> backgroundArgs = new List<object>() { comboSyncMultiplier.SelectedItem, deviceInfoSBox };
                                backgroundWorker.RunWorkerAsync(backgroundArgs);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a sync multiplier only if the resulting frequency stays within the limit, then
        /// shows what the device actually reports. For example, a GLSIV frequency of 60000 with
        /// multiplier 2 gives 120000, which is sent; if the device then reports 2, the text shows
        /// 120000 / 1000 as "120.00 Hz".
        /// </summary>
        private void bgworker_SyncMultiplier_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> bgArgument = e.Argument as List<object>;
            string syncMultiplier = bgArgument[0] as string;
            DeviceInfo deviceInfoSBox = bgArgument[1] as DeviceInfo;

            // Only the first element is filled; the second is sent as zero.
            int[] data = new int[2];
            data[0] = UIHelpers.SyncMultiplierDictionary[syncMultiplier];
            double tempCurrentDisplayFreq = -1;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // For a device with IsTizenCabinetGroup set, every command and read goes to
            // IPAddressParent instead of its own address.
            string strIPAddress = deviceInfoSBox.IsTizenCabinetGroup ? deviceInfoSBox.IPAddressParent : deviceInfoSBox.IPAddress;

            // The whole update, including the frequency text, is skipped when none of the device's
            // SubDevices is connected.
            if (deviceInfoSBox.SubDevices.FirstOrDefault(x => x.ConnectionStatus) != null)
            {
                // Refreshes the wrapper's copy of the genlock data so the check below uses the
                // device's current frequency, not a stale cached one.
                cliWrapper.GetSyncMultiplierFromSBox(strIPAddress);
                ManagedSBoxData SBoxData = cliWrapper.GetSBoxData(strIPAddress);
                if (SBoxData != null)
                {
                    if (deviceInfoSBox != null)
                    {
                        deviceInfoSBox.GenLockSignalInformationData.m_nSyncMutiplier = SBoxData.genLockSignalInformation.m_nSyncMutiplier;
                        deviceInfoSBox.GenLockSignalInformationData.m_nGLSIVFrequency = SBoxData.genLockSignalInformation.m_nGLSIVFrequency;
                    }
                }
                // A negative frequency skips the set and the combo resync, so
                // tempCurrentDisplayFreq stays at -1 and the text shows a value that rounds to
                // zero.
                if (deviceInfoSBox.GenLockSignalInformationData.m_nGLSIVFrequency >= 0)
                {
                    tempCurrentDisplayFreq = Math.Round((double)(deviceInfoSBox.GenLockSignalInformationData.m_nGLSIVFrequency) * UIHelpers.SyncMultiplierDictionary[syncMultiplier], 2);
                    // The shown value divides by 1000 and appends Hz, so this limit is 240.00 Hz
                    // on screen.
                    if (tempCurrentDisplayFreq <= 240000)
                    {
                        deviceInfoSBox.SyncMultiplier = syncMultiplier;
                        // The return value of the set is not checked; the following read-back
                        // decides what the UI shows.
                        cliWrapper.SetPictureSetting(ManagedPictureSettingCommand.ManagedCmdSyncMultiplier, strIPAddress, false, data);
                        cliWrapper.GetSyncMultiplierFromSBox(strIPAddress);
                        SBoxData = cliWrapper.GetSBoxData(strIPAddress);
                        if (SBoxData != null)
                        {
                            deviceInfoSBox.GenLockSignalInformationData.m_nSyncMutiplier = SBoxData.genLockSignalInformation.m_nSyncMutiplier;
                            deviceInfoSBox.GenLockSignalInformationData.m_nGLSIVFrequency = SBoxData.genLockSignalInformation.m_nGLSIVFrequency;
                        }
                    }
                    else
                    {
                        // The warning runs on the UI thread. The command is not sent, and the
                        // combo is then reset below from the multiplier the device still reports.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            LEDMessageBox.Show(LanguageHelper.GetString(LanguageHelper.KEY_PICTURE_VIEW_SYNC_MULTIPLIER_INVALID_WARNING));
                        });
                    }
                    // Resyncs the combo and the DeviceInfo to the device's reported multiplier,
                    // written as "x" followed by the number. The SelectionChanged this raises does
                    // not resend, because controlValueChangedByUser was already cleared.
                    if (deviceInfoSBox.GenLockSignalInformationData.m_nSyncMutiplier >= 0)
                    {
                        string currentSyncMultiplier = "x"+Convert.ToString(deviceInfoSBox.GenLockSignalInformationData.m_nSyncMutiplier);
                        tempCurrentDisplayFreq = Math.Round((double)(deviceInfoSBox.GenLockSignalInformationData.m_nSyncMutiplier) * deviceInfoSBox.GenLockSignalInformationData.m_nGLSIVFrequency, 2);

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            comboSyncMultiplier.SelectedItem = currentSyncMultiplier;
                            deviceInfoSBox.SyncMultiplier = currentSyncMultiplier;
                        });
                    }
                }
                // Converts the raw frequency to the displayed unit; N2 then formats it with two
                // decimals in the current culture.
                tempCurrentDisplayFreq = Math.Round((double)(tempCurrentDisplayFreq) / 1000, 2);
                String syncMultiplierValue = string.Format("{0:N2}", tempCurrentDisplayFreq);
                deviceInfoSBox.SyncMultiplierValue = syncMultiplierValue+" Hz";
                Application.Current.Dispatcher.Invoke(() =>
                {
                    textBlockSyncMultiplierValue.Text = deviceInfoSBox.SyncMultiplierValue;
                });
            }
        }

        /// <summary>
        /// Returns at once whenever a progress dialog exists. Otherwise it decrements the shared
        /// progressBarCount and restores the default cursor once the count is zero or below.
        /// </summary>
        private void bgworker_SyncMultiplier_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (progressBar != null)
            {
                return;
            }
            progressBarCount -= 1;
            if (progressBarCount <= 0)
            {
                CommonHelper.SetDefaultCursor();
                if (progressBar != null)
                {
                    progressBar.CloseProgress();
                    progressBar = null;
                    controlValueChangedByUser = false;
                }
            }
        }
        #endregion

        #region [Combo] - EdgeSharpness
        /// <summary>
        /// Starts a single worker for DeviceInfoHelper.CurrentSBox rather than one per selected
        /// device. The worker itself spreads the setting to the device's group.
        /// </summary>
        private void comboEdgeSharpness_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser && InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();

                using (var backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += bgworker_PentileEdgeEnhancement_DoWork;
                    backgroundWorker.RunWorkerCompleted += bgworker_CursorOnly_WorkCompleted;
                    List<object> backgroundArgs = new List<object>() { comboEdgeSharpness.SelectedItem.ToString(), DeviceInfoHelper.CurrentSBox };
                    backgroundWorker.RunWorkerAsync(backgroundArgs);
                }
            }
        }

        /// <summary>
        /// Sets the pentile edge enhancement and refreshes the stored device record. If CurrentSBox
        /// is a group member, it does this for every device in the collection whose GroupName
        /// matches, the current one included.
        /// </summary>
        private void bgworker_PentileEdgeEnhancement_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> bgArgument = e.Argument as List<object>;
            string pentileEdgeEnhancement = bgArgument[0] as string;
            DeviceInfo deviceInfoSBox = bgArgument[1] as DeviceInfo;

            // Returns without doing anything for a missing device, an empty selection or a name
            // that is not a key of UIHelpers.PentileEdgeEnhancement, so the lookups below cannot
            // miss.
            if (deviceInfoSBox == null || string.IsNullOrEmpty(pentileEdgeEnhancement) || !UIHelpers.PentileEdgeEnhancement.ContainsKey(pentileEdgeEnhancement))
                return;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper cliWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            if (ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.Count > 0)
            {
                // Group membership is read from DeviceInfoHelper.CurrentSBox at the time the
                // worker runs, not from the argument captured when it started.
                if (DeviceInfoHelper.CurrentSBox.IsGroupMember)
                {
                    foreach (DeviceInfo info in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection)
                    {
                        if (DeviceInfoHelper.CurrentSBox.GroupName == info.GroupName)
                        {
                            deviceInfoSBox = info;
                            cliWrapper.SetPentileEdgeEnhancement(deviceInfoSBox.IPAddress, UIHelpers.PentileEdgeEnhancement[pentileEdgeEnhancement]);
                            deviceInfoSBox.PentileEdgeEnhancement = pentileEdgeEnhancement;
                            ApplicationVM.Instance.RefreshDeviceInfoDB(deviceInfoSBox);
                        }
                    }
                }
                else
                {
                    // Outside a group only the passed device is changed. Nothing is sent at all
                    // when the device collection is empty.
                    cliWrapper.SetPentileEdgeEnhancement(deviceInfoSBox.IPAddress, UIHelpers.PentileEdgeEnhancement[pentileEdgeEnhancement]);
                    deviceInfoSBox.PentileEdgeEnhancement = pentileEdgeEnhancement;
                    ApplicationVM.Instance.RefreshDeviceInfoDB(deviceInfoSBox);
                }
            }
        }
        #endregion
    }
}
