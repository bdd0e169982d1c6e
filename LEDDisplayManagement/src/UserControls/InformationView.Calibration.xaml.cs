/*
 * Runs the calibration-related actions of the information view: fetching a device log into a
 * chosen folder, opening the calibration window, and switching pixel, block, module and cabinet
 * RGB color correction on or off for the selected devices. Each hardware request goes through the
 * shared LEDWorkflowCLIWrapper instance inside a BackgroundWorker. The UI thread packs arguments
 * into a List<object>, and the worker unpacks them by position. The handlers share progressBar and
 * progressBarCount: the toggle handlers start a batch only while progressBar is null, and
 * bgworker_GetCabinetLog_WorkCompleted closes the dialog and clears the field. The pixel, block
 * and module workers either send one group-wide request or one request per selected sub-device,
 * and they keep DeviceInfo flags and the stored value in step with what the device accepted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Globalization;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;

using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using LEDDisplayManagement.UserControls;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.MessageBox;
using LEDWorkflowCLIWrapper;
using ManagedHardwareCodes;
using static LEDDisplayManagement.Helpers.DeviceInfoHelper;
using static LEDDisplayManagement.ViewModel.MonitorWindowVM;
using static LEDDisplayManagement.Helpers.LanguageHelper;
using ProgressBar = LEDDisplayManagement.Dialogs.ProgressBar;

namespace LEDDisplayManagement.UserControls
{
    public partial class InformationView : UserControl
    {
        /// <summary>
        /// Number of workers started by the latest toggle click. Each click resets it to zero, and
        /// it is then used to decide whether the progress dialog is shown at all.
        /// </summary>
        private int progressBarCount = 0;
        /// <summary>
        /// Progress dialog for the batch now running; null means idle. The toggle handlers start
        /// work only while it is null, and the log completion handler closes it and sets it back to
        /// null.
        /// </summary>
        private ProgressBar progressBar = null;

        #region Cabinet calibration
        /// <summary>
        /// Worker body for fetching a log. It expects e.Argument as [bool sboxlog, int setId,
        /// string directory] and reports [sboxlog, success, setId] in e.Result, whether the wrapper
        /// call succeeds, fails or throws inside the try block.
        /// </summary>
        private void bgworker_GetCabinetLog_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument list is unpacked before the try block, so a wrong type in it is not
            // turned into a failure result here.
            List<object> args = e.Argument as List<object>;
            bool sboxlog = (bool)args[0];
            // For the IG card log the set id is fixed at 2 and args[1] is never read. For a
            // cabinet log args[1] must be a boxed int, or the cast throws.
            int setId = sboxlog ? 2 : (int)args[1];
            string selectedDirectory = (string)args[2];
            try
            {
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                bool success = false;
                List<int> buffer = new List<int>();
                if (sboxlog)
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, CurrentIGCard.IPAddress, "Get IG log start.");
                    // The file name is the prefix plus the current time, formatted with the
                    // invariant culture so the timestamp does not depend on the user's regional
                    // settings.
                    string fileName = FileConst.FILE_IGLOG_NAME_PREFIX + DateTime.Now.ToString(FileConst.FILE_DATETIMESTAMP_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
                    // A backslash is added only when the chosen directory lacks one. For example,
                    // "C:\Logs" and "C:\Logs\" both give "C:\Logs\" followed by the name and
                    // extension.
                    string fullFilePath = (selectedDirectory.EndsWith(@"\") ? selectedDirectory : selectedDirectory + @"\") + fileName + FileConst.FILE_EXTENSION_TEXT;
                    // The path is sent as an int array: its length first, then one UTF-16 code
                    // unit per element. For "C:\a.txt" the buffer is [8, 67, 58, 92, 97, 46, 116,
                    // 120, 116].
                    buffer.Add(fullFilePath.Length);
                    buffer.AddRange((fullFilePath.Select(x => (int)x)).ToList());
                    // The IG card log is requested through the zone-card call, addressed by the
                    // current SBox and IG card IP addresses; no zone or set id is passed.
                    success = workflowCLIWrapper.SetZoneCardSetting(ManagedCabinetSettingCommand.MCSC_GET_LOG_INFO, CurrentSBox.IPAddress, CurrentIGCard.IPAddress, buffer.ToArray());
                }
                else
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, CurrentCabinet.IPAddress, CurrentCabinet.ZoneId, setId, "Get Cabinet log start.");
                    string fileName = FileConst.FILE_CABINETLOG_NAME_PREFIX + DateTime.Now.ToString(FileConst.FILE_DATETIMESTAMP_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
                    string fullFilePath = (selectedDirectory.EndsWith(@"\") ? selectedDirectory : selectedDirectory + @"\") + fileName + FileConst.FILE_EXTENSION_TEXT;
                    buffer.Add(fullFilePath.Length);
                    buffer.AddRange((fullFilePath.Select(x => (int)x)).ToList());
                    // The cabinet log uses the same command code but goes through the cabinet
                    // call, which also carries the cabinet's zone id and the set id taken from the
                    // arguments.
                    success = workflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.MCSC_GET_LOG_INFO, CurrentSBox.IPAddress, CurrentCabinet.IPAddress, CurrentCabinet.ZoneId, setId, buffer.ToArray());
                }
                // setId is returned with the result so the completion handler can tag its log
                // entries without access to the original arguments.
                e.Result = new List<object>() { sboxlog, success, setId };
            }
            catch (Exception)
            {
                // Any exception from building the path or calling the wrapper is reported as a
                // plain failure, and the exception itself is not logged.
                e.Result = new List<object>() { sboxlog, false, setId };
            }
        }

        /// <summary>
        /// Completion handler for the log worker. It first restores the cursor and closes the
        /// progress dialog. It then logs the outcome and shows a success or failure message. Last,
        /// it writes the matching "end" log entry.
        /// </summary>
        private void bgworker_GetCabinetLog_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CommonHelper.SetDefaultCursor();
            // Clearing the field after closing the dialog is what lets the toggle handlers start a
            // new batch, because they require progressBar to be null.
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
            }
            // When the worker produced no result, no message and no end entry are written, but the
            // cursor and dialog are still reset above.
            if (e.Result != null)
            {
                List<object> args = e.Result as List<object>;
                bool sboxlog = (bool)args[0];
                bool success = (bool)args[1];
                int setId = (int)args[2];
                // The success and failure branches differ only in the message id and the isError
                // flag on the log entry. In each branch, the IG card entry is keyed by IP address
                // alone, while the cabinet entry also carries the zone id and set id.
                if (success)
                {
                    if (sboxlog)
                    {
                        // Dispatcher.Invoke runs the log call and the message box on the
                        // application's dispatcher thread and waits until the delegate returns
                        // before continuing.
                        App.Current.Dispatcher.Invoke(() =>
                        {
                            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, CurrentIGCard.IPAddress, GetString((int)WarningMessage.WM_SERVER_CABINET_LOG));
                            LEDMessageBox.Show(GetString((int)WarningMessage.WM_SERVER_CABINET_LOG), LEDMessageBoxType.Close);
                        });
                    }
                    else
                    {
                        App.Current.Dispatcher.Invoke(() =>
                        {
                            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, CurrentCabinet.IPAddress, CurrentCabinet.ZoneId, setId, GetString((int)WarningMessage.WM_SERVER_CABINET_LOG));
                            LEDMessageBox.Show(GetString((int)WarningMessage.WM_SERVER_CABINET_LOG), LEDMessageBoxType.Close);
                        });
                    }
                }
                else
                {
                    if (sboxlog)
                    {
                        App.Current.Dispatcher.Invoke(() =>
                        {
                            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, CurrentIGCard.IPAddress, GetString((int)WarningMessage.WM_SERVER_GET_CABINET_LOG), isError: true);
                            LEDMessageBox.Show(GetString((int)WarningMessage.WM_SERVER_GET_CABINET_LOG), LEDMessageBoxType.Close);
                        });
                    }
                    else
                    {
                        App.Current.Dispatcher.Invoke(() =>
                        {
                            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, CurrentCabinet.IPAddress, CurrentCabinet.ZoneId, setId, GetString((int)WarningMessage.WM_SERVER_GET_CABINET_LOG), isError: true);
                            LEDMessageBox.Show(GetString((int)WarningMessage.WM_SERVER_GET_CABINET_LOG), LEDMessageBoxType.Close);
                        });
                    }
                }
                // The end entry is written after the message delegates have returned, so in the
                // log it comes after the success or failure entry.
                if (sboxlog)
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, CurrentIGCard.IPAddress, "Get IG log end.");
                }
                else
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, CurrentCabinet.IPAddress, CurrentCabinet.ZoneId, setId, "Get Cabinet log end.");
                }
            }
        }

        private void button_ModuleCalibration_Click(object sender, RoutedEventArgs e)
        {
            // Module calibration is a part of the cabinet calibration window.
            button_CabinetCalibration_Click(sender, e);
        }

        /// <summary>
        /// Opens the calibration window modally, owned by and centered on the main window.
        /// ShowDialog blocks this handler until the window closes, and its result is ignored.
        /// </summary>
        private void button_CabinetCalibration_Click(object sender, RoutedEventArgs e)
        {
            CabinetCalibration cabinetCalibrationWindow = new CabinetCalibration();
            cabinetCalibrationWindow.Owner = Application.Current.MainWindow;
            cabinetCalibrationWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            cabinetCalibrationWindow.ShowDialog();
        }
        
        #endregion Cabinet calibration

        /// <summary>
        /// Starts one background worker per selected device to switch pixel RGB color correction to
        /// the toggle's state after the click. Nothing happens when no SBox is current or when an
        /// earlier batch still holds progressBar.
        /// </summary>
        private void tgbtn_PixelRGBCC_Click(object sender, RoutedEventArgs e)
        {

            if (CurrentSBox != null && progressBar == null)
            {
                progressBarCount = 0;
                // The dialog is created before any worker starts, but it is shown only after the
                // loop, and only if at least one worker was launched.
                progressBar = new ProgressBar(GetString((int)WarningMessage.WM_SERVER_SYNC), false);
                if (progressBar != null)
                {
                    foreach (var device in TreeViewVM.GetSelectedDeviceList(true))
                    {
                        // IsChecked is nullable. A null (indeterminate) state is treated as
                        // unchecked and sends 0.
                        if (tgbtnPixelRGBCC.IsChecked.GetValueOrDefault())

                        {
                            using (BackgroundWorker bgworkerPixelRGBCCOnOff = new BackgroundWorker())
                            {
                                bgworkerPixelRGBCCOnOff.DoWork += bgworker_PixelRGBCCOnOff_DoWork;
                                // Completion goes to the shared group-command handler rather than
                                // to a handler specific to this toggle.
                                bgworkerPixelRGBCCOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                                // Worker argument list: [1 or 0 as the new state, the device]. The
                                // DoWork method reads these by position.
                                List<object> args = new List<object>() { 1, device };
                                bgworkerPixelRGBCCOnOff.RunWorkerAsync(args);
                                // Counts started workers. For example, three selected devices give
                                // a count of 3.
                                progressBarCount++;
                            }
                        }

                        else
                        {
                            using (BackgroundWorker bgworkerPixelRGBCCOnOff = new BackgroundWorker())
                            {
                                bgworkerPixelRGBCCOnOff.DoWork += bgworker_PixelRGBCCOnOff_DoWork;
                                bgworkerPixelRGBCCOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                                List<object> args = new List<object>() { 0, device };
                                bgworkerPixelRGBCCOnOff.RunWorkerAsync(args);
                                progressBarCount++;
                            }
                        }

                    }
                    // With no selected devices nothing was started. In that case the dialog is
                    // dropped without being shown, and progressBar returns to null so the next
                    // click is not blocked.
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

        /// <summary>
        /// Worker body for pixel RGB color correction on one device. It sends MCSC_SET_PWCC with a
        /// two-int buffer: the new state first, then 1 for the single request covering the whole
        /// group or 0 for a request to one sub-device.
        /// </summary>
        private void bgworker_PixelRGBCCOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;
            int newValue = (int)args[0];
            DeviceInfo dev = args[1] as DeviceInfo;

            int[] buffer = new int[2];
            buffer[0] = newValue;
            buffer[1] = 0;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // For a Tizen cabinet group the request is addressed through the parent's IP address;
            // otherwise the device's own IP is used.
            string ip = dev.IsTizenCabinetGroup ? dev.IPAddressParent : dev.IPAddress;
            // One request covers the whole group when the current node is a Tizen SBox or every
            // alive sub-device is selected in the viewport. All returns true for an empty list, so
            // a device with no alive sub-devices also takes this branch.
            if (CurrentNode.IsTizenSBox || dev.SubDevicesOwnAlive.All(x => x.IsSelectedInViewPort))
            {
                buffer[1] = 1;
                // The request goes through the first connected sub-device. If none is connected,
                // nothing is sent, no flag changes and no error is logged.
                DeviceInfo subDevice = dev.SubDevicesOwnAlive.FirstOrDefault(x => x.ConnectionStatus == true);
                if (subDevice != null)
                {
                    // On failure the flags stay as they were, and the method returns after a
                    // single error entry.
                    if (!workflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.MCSC_SET_PWCC, ip, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, buffer))
                    {
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, newValue == 1 ? "Failed to set Pixel RGB CC On." : "Failed to set Pixel RGB CC Off.", isError: true);
                        return;
                    }

                    // Only after success are the flags set, and they are set on every alive
                    // sub-device, including ones not selected in the viewport when the Tizen SBox
                    // condition chose this branch.
                    dev.SubDevicesOwnAlive.ForEach(x =>
                    {
                        x.PixelRGBCC = Convert.ToBoolean(newValue);
                    });

                    // The group-wide store update passes -1 for both set id and zone id, together
                    // with the group IP, instead of updating each sub-device separately.
                    workflowCLIWrapper.UpdateCabinetPixelRGBCCDB(-1, -1, ip, Convert.ToBoolean(buffer[0]));

                }
            }
            else
            {
                // Per-device path: unselected sub-devices are skipped, and each selected one gets
                // its own request, so one failure does not stop the others.
                foreach (DeviceInfo subDevice in dev.SubDevicesOwnAlive)
                {

                    if (subDevice.IsSelectedInViewPort)
                    {
                        // The flag is set before sending and restored from prevValue if the
                        // request fails. It therefore keeps the new value only when the device
                        // accepted it.
                        bool prevValue = subDevice.PixelRGBCC;
                        subDevice.PixelRGBCC = Convert.ToBoolean(newValue);
                        // buffer[1] stays 0 on this path, unlike the group request above.
                        if (!workflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.MCSC_SET_PWCC, ip, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, buffer))
                        {
                            subDevice.PixelRGBCC = prevValue;
                            if (newValue == 1)
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, "Failed to set Pixel RGB CC On.", isError: true);
                            }
                            else
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, "Failed to set Pixel RGB CC Off.", isError: true);
                            }
                        }
                        else
                        {
                            // The store is updated for this sub-device alone, keyed by its set id,
                            // zone id and IP address, and only after its request succeeded.
                            workflowCLIWrapper.UpdateCabinetPixelRGBCCDB(subDevice.SetId, subDevice.ZoneId, subDevice.IPAddress, Convert.ToBoolean(buffer[0]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the pixel toggle, but for block RGB color correction. The state is read
        /// from tgbtnBlockRGBCC, and the work is done by bgworker_BlockRGBCCOnOff_DoWork.
        /// </summary>
        private void tgbtn_BlockRGBCC_Click(object sender, RoutedEventArgs e)
        {
            // Same guard as the other toggles: a current SBox is required, and no batch may
            // already hold progressBar.
            if (CurrentSBox != null && progressBar == null)
            {
                progressBarCount = 0;
                progressBar = new ProgressBar(GetString((int)WarningMessage.WM_SERVER_SYNC), false);
                if (progressBar != null)
                {
                    foreach (var device in TreeViewVM.GetSelectedDeviceList(true))
                    {
                        if (tgbtnBlockRGBCC.IsChecked.GetValueOrDefault())
                        {
                            using (BackgroundWorker bgworkerBlockRGBCCOnOff = new BackgroundWorker())
                            {
                                bgworkerBlockRGBCCOnOff.DoWork += bgworker_BlockRGBCCOnOff_DoWork;
                                bgworkerBlockRGBCCOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                                List<object> args = new List<object>() { 1, device };
                                bgworkerBlockRGBCCOnOff.RunWorkerAsync(args);
                                progressBarCount++;
                            }
                        }

                        else
                        {
                            using (BackgroundWorker bgworkerBlockRGBCCOnOff = new BackgroundWorker())
                            {
                                bgworkerBlockRGBCCOnOff.DoWork += bgworker_BlockRGBCCOnOff_DoWork;
                                bgworkerBlockRGBCCOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                                List<object> args = new List<object>() { 0, device };
                                bgworkerBlockRGBCCOnOff.RunWorkerAsync(args);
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

        /// <summary>
        /// Follows the pixel worker step by step, with MCSC_SET_BWCC as the command, BlockRGBCC as
        /// the flag and UpdateCabinetBlockRGBCCDB for the stored value. The same
        /// group-versus-per-device rule and the same rollback on failure apply.
        /// </summary>
        private void bgworker_BlockRGBCCOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;
            int newValue = (int)args[0];
            DeviceInfo dev = args[1] as DeviceInfo;

            int[] buffer = new int[2];
            buffer[0] = newValue;
            buffer[1] = 0;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            string ip = dev.IsTizenCabinetGroup ? dev.IPAddressParent : dev.IPAddress;
            // Same group condition as the pixel worker, including the case of a device with no
            // alive sub-devices.
            if (CurrentNode.IsTizenSBox || dev.SubDevicesOwnAlive.All(x => x.IsSelectedInViewPort))
            {
                buffer[1] = 1;
                // If no sub-device is connected, no request is sent and nothing changes.
                DeviceInfo subDevice = dev.SubDevicesOwnAlive.FirstOrDefault(x => x.ConnectionStatus == true);
                if (subDevice != null)
                {
                    if (!workflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.MCSC_SET_BWCC, ip, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, buffer))
                    {
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, newValue == 1 ? "Failed to set Block RGB CC On." : "Failed to set Block RGB CC Off.", isError: true);
                        return;
                    }

                    dev.SubDevicesOwnAlive.ForEach(x =>
                    {
                        x.BlockRGBCC = Convert.ToBoolean(newValue);
                    });

                    // Passing -1, -1 with the group IP records the new state for the whole group
                    // in one call.
                    workflowCLIWrapper.UpdateCabinetBlockRGBCCDB(-1, -1, ip, Convert.ToBoolean(buffer[0]));

                }
            }
            else
            {
                foreach (DeviceInfo subDevice in dev.SubDevicesOwnAlive)
                {

                    if (subDevice.IsSelectedInViewPort)
                    {
                        // Optimistic update; the flag is restored if this sub-device's request
                        // fails.
                        bool prevValue = subDevice.BlockRGBCC;
                        subDevice.BlockRGBCC = Convert.ToBoolean(newValue);
                        if (!workflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.MCSC_SET_BWCC, ip, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, buffer))
                        {
                            subDevice.BlockRGBCC = prevValue;
                            if (newValue == 1)
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, "Failed to set Block RGB CC On.", isError: true);
                            }
                            else
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, "Failed to set Block RGB CC Off.", isError: true);
                            }
                        }
                        else
                        {
                            workflowCLIWrapper.UpdateCabinetBlockRGBCCDB(subDevice.SetId, subDevice.ZoneId, subDevice.IPAddress, Convert.ToBoolean(buffer[0]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Module RGB color correction toggle. It follows the same flow as the other toggles,
        /// except that the progress dialog shows the WM_SERVER_ENABLE_DISABLEGAMMA message instead
        /// of WM_SERVER_SYNC.
        /// </summary>
        private void tgbtn_ModuleRGBCC_Click(object sender, RoutedEventArgs e)
        {

            if (CurrentSBox != null && progressBar == null)
            {
                progressBarCount = 0;
                progressBar = new ProgressBar(GetString((int)WarningMessage.WM_SERVER_ENABLE_DISABLEGAMMA), false);
                if (progressBar != null)
                {
                    foreach (var device in TreeViewVM.GetSelectedDeviceList(true))
                    {
                        if (tgbtnModuleRGBCC.IsChecked.GetValueOrDefault())
                        {
                            using (BackgroundWorker bgworkerModuleRGBCCOnOff = new BackgroundWorker())
                            {
                                bgworkerModuleRGBCCOnOff.DoWork += bgworker_ModuleRGBCCOnOff_DoWork;
                                bgworkerModuleRGBCCOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                                List<object> args = new List<object>() { 1, device };
                                bgworkerModuleRGBCCOnOff.RunWorkerAsync(args);
                                progressBarCount++;
                            }
                        }

                        else
                        {
                            using (BackgroundWorker bgworkerModuleRGBCCOnOff = new BackgroundWorker())
                            {
                                bgworkerModuleRGBCCOnOff.DoWork += bgworker_ModuleRGBCCOnOff_DoWork;
                                bgworkerModuleRGBCCOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                                List<object> args = new List<object>() { 0, device };
                                bgworkerModuleRGBCCOnOff.RunWorkerAsync(args);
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

        /// <summary>
        /// Same structure as the pixel and block workers. It sends MCSC_SET_PMCC and keeps
        /// ModuleRGBCC and UpdateCabinetModuleRGBCCDB in step with what the device accepted.
        /// </summary>
        private void bgworker_ModuleRGBCCOnOff_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;
            int newValue = (int)args[0];
            DeviceInfo dev = args[1] as DeviceInfo;

            int[] buffer = new int[2];
            buffer[0] = newValue;
            buffer[1] = 0;

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            string ip = dev.IsTizenCabinetGroup ? dev.IPAddressParent : dev.IPAddress;
            // The whole group is sent as one request when the node is a Tizen SBox or every alive
            // sub-device is selected; otherwise each selected sub-device is sent on its own.
            if (CurrentNode.IsTizenSBox || dev.SubDevicesOwnAlive.All(x => x.IsSelectedInViewPort))
            {
                buffer[1] = 1;
                DeviceInfo subDevice = dev.SubDevicesOwnAlive.FirstOrDefault(x => x.ConnectionStatus == true);
                if (subDevice != null)
                {
                    // A failed group request leaves every ModuleRGBCC flag unchanged and logs a
                    // single error.
                    if (!workflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.MCSC_SET_PMCC, ip, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, buffer))
                    {
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, newValue == 1 ? "Failed to set Module RGB CC On." : "Failed to set Module RGB CC Off.", isError: true);
                        return;
                    }

                    dev.SubDevicesOwnAlive.ForEach(x =>
                    {
                        x.ModuleRGBCC = Convert.ToBoolean(newValue);
                    });

                    workflowCLIWrapper.UpdateCabinetModuleRGBCCDB(-1, -1, ip, Convert.ToBoolean(buffer[0]));

                }
            }
            else
            {
                foreach (DeviceInfo subDevice in dev.SubDevicesOwnAlive)
                {

                    if (subDevice.IsSelectedInViewPort)
                    {
                        // Saved so the flag can be rolled back if this sub-device rejects the
                        // request.
                        bool prevValue = subDevice.ModuleRGBCC;                        
                        subDevice.ModuleRGBCC = Convert.ToBoolean(newValue);
                        if (!workflowCLIWrapper.SetCabinetSetting(ManagedCabinetSettingCommand.MCSC_SET_PMCC, ip, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, buffer))
                        {
                            subDevice.ModuleRGBCC = prevValue;
                            if(newValue == 1)
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, "Failed to set Module RGB CC On.", isError: true);
                            }
                            else
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(LogType.Communications, subDevice.IPAddress, subDevice.ZoneId, subDevice.SetId, "Failed to set Module RGB CC Off.", isError: true);
                            }
                        }
                        else
                        {
                            workflowCLIWrapper.UpdateCabinetModuleRGBCCDB(subDevice.SetId, subDevice.ZoneId, subDevice.IPAddress, Convert.ToBoolean(buffer[0]));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cabinet RGB color correction toggle. It uses the same guard, counting and dialog
        /// handling as the module toggle, and starts bgworker_CabinetRGBCCOnOff_DoWork for each
        /// selected device with [1 or 0, device] as its argument.
        /// </summary>
        private void tgbtn_CabinetRGBCC_Click(object sender, RoutedEventArgs e)
        {

            if (CurrentSBox != null && progressBar == null)
            {
                progressBarCount = 0;
                progressBar = new ProgressBar(GetString((int)WarningMessage.WM_SERVER_ENABLE_DISABLEGAMMA), false);
                if (progressBar != null)
                {
                    foreach (var device in TreeViewVM.GetSelectedDeviceList(true))
                    {
                        if (tgbtnCabinetRGBCC.IsChecked.GetValueOrDefault())
                        {
                            using (BackgroundWorker bgworkerCabinetRGBCCOnOff = new BackgroundWorker())
                            {
                                // As with the other toggles, each worker's completion goes to
                                // bgworker_GroupCommands_WorkCompleted.
                                bgworkerCabinetRGBCCOnOff.DoWork += bgworker_CabinetRGBCCOnOff_DoWork;
                                bgworkerCabinetRGBCCOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                                List<object> args = new List<object>() { 1, device };
                                bgworkerCabinetRGBCCOnOff.RunWorkerAsync(args);
                                progressBarCount++;
                            }
                        }

                        else
                        {
                            using (BackgroundWorker bgworkerCabinetRGBCCOnOff = new BackgroundWorker())
                            {
                                bgworkerCabinetRGBCCOnOff.DoWork += bgworker_CabinetRGBCCOnOff_DoWork;
                                bgworkerCabinetRGBCCOnOff.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;
                                List<object> args = new List<object>() { 0, device };
                                bgworkerCabinetRGBCCOnOff.RunWorkerAsync(args);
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
                        // No worker was started, so the unshown dialog is discarded and the next
                        // click is not blocked.
                        progressBar = null;
                    }
                }

            }
        }
    }
}
