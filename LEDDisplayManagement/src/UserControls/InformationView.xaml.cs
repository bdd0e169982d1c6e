/*
 * Sends the settings a user changes in the information panel to each device returned by
 * TreeViewVM.GetSelectedDeviceList, and opens the dialogs that depend on the device clock. The
 * settings are input source, screen mute, freeze, menu size, backlight, picture mode and the
 * picture adjustments. Each UI handler reads the control's value on the UI thread, packs it with
 * one DeviceInfo into a two-item list, and starts one BackgroundWorker per device. The matching
 * DoWork method unpacks that list and sends the command through the LEDWorkflowCLIWrapper
 * singleton; it writes the database on success and logs to the monitor window on failure. Most
 * DoWork methods set the DeviceInfo property before sending and put the old value back if the send
 * fails. Input source and picture mode instead share the progressBar, progressBarCount and
 * controlValueChangedByUser fields and refresh the connection data after sending.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using LEDWorkflowCLIWrapper;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using LEDDisplayManagement.Controls;
using LEDDisplayManagement.MessageBox;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for InformationView.xaml
    /// </summary>
    public partial class InformationView : System.Windows.Controls.UserControl
    {
        #region Private

        #region Event Handler

        /// <summary>
        /// Starts one input-source worker per selected device and shows one progress bar for the
        /// whole batch. It acts only when controlValueChangedByUser is set,
        /// InformationVM.ExecuteCommand is true and progressBar is null. A selection change made
        /// while a batch still holds progressBar therefore sends nothing.
        /// </summary>
        private void combo_InputSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser && InformationVM.ExecuteCommand && progressBar == null)
            {
                // Clearing the flag first means one selection drives one batch. Later
                // SelectionChanged events are ignored until something sets the flag true again.
                controlValueChangedByUser = false;

                // The counter restarts at zero for each batch and goes up once per worker started
                // below. With three selected devices it ends at 3.
                progressBarCount = 0;
                progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString(LanguageHelper.Key.Progress_Bar_Msg_Set_Input), false, null, true);

                if (progressBar != null)
                {
                    // One worker per device, so devices are commanded in parallel and a failed
                    // send on one device does not stop the others.
                    foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList())
                    {
                        // The using block disposes the worker right after RunWorkerAsync returns.
                        // The work it has already queued still runs on a thread-pool thread and
                        // still raises RunWorkerCompleted.
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            bgworker.DoWork += new DoWorkEventHandler(bgworker_InputSourceChange_DoWork);
                            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);

                            // The list order is the contract with
                            // bgworker_InputSourceChange_DoWork: index 0 is the selected item and
                            // index 1 is the DeviceInfo.
                            List<object> arguments = new List<object>
                            { 
                                comboInputSource.SelectedItem, // Need to pass value using argument as if we try to get value from the combo's selected value in the backgroundworker, we will get "The calling thread cannot access this object because a different thread owns it." error.
                                deviceInfo
                            };

                            bgworker.RunWorkerAsync(arguments);
                            // The counter is raised only after the worker has been started, so it
                            // counts workers actually launched.
                            progressBarCount++;
                        }
                    }

                    if (progressBarCount > 0)
                    {
                        //This is a blocking call.
                        progressBar.ShowProgress();
                    }
                    else
                    {
                        // With an empty selection no worker was started, so progressBar goes back
                        // to null. Leaving it set would make the progressBar == null guard reject
                        // every later input-source and picture-mode change.
                        progressBar = null;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread for one device. It writes the new input source into the model,
        /// maps it to a one-byte code, and sends the code. On success it stores the code and a
        /// cleared freeze flag in the database. The previous input source is not restored on
        /// failure; RefreshConnectionData is called for the device in either case.
        /// </summary>
        private void bgworker_InputSourceChange_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> arguments = e.Argument as List<object>;
            // The direct cast throws InvalidCastException if the combo's SelectedItem is not a
            // string. The `as` cast on the next line gives null if index 1 is not a DeviceInfo.
            string selectedItem = (string)arguments[0];
            DeviceInfo deviceInfo = arguments[1] as DeviceInfo;

            // The wrapper is fetched through GetInstance on every call, so all workers in a batch
            // go through the same instance.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            // The start and end log entries bracket the whole change for this device, including
            // the refresh.
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, string.Format(CultureInfo.InvariantCulture, "Input Source change start."), true);

            // Update the UI for change in input source
            deviceInfo.InputSource = selectedItem;

            // The lookup uses the name just stored in the model and throws KeyNotFoundException
            // for a name missing from InputSourceDictionaryCombined. The mapped value travels as a
            // single byte.
            byte[] values = { (byte)UIHelpers.InputSourceDictionaryCombined[deviceInfo.InputSource] };
            // The IP address selects the target device; the returned bool alone decides between
            // updating the database and logging a failure.
            bool inputSourceChanged = ledWorkflowCLIWrapper.SetMonitorSetting(ManagedMonitorSettingCommand.INPUT_SOURCE, deviceInfo.IPAddress, false, values);
            if (inputSourceChanged)
            {
                ledWorkflowCLIWrapper.UpdateSBoxInputSourceDB(deviceInfo.IPAddress, values[0]);
                ledWorkflowCLIWrapper.UpdateSBoxFreezeDB(deviceInfo.IPAddress, false); // if input source is changed, freeze will be off
            }
            else
            {
                // The last two true arguments differ from the start and end entries, which pass
                // only one.
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change Input Source.", true, true);
            }

            // The mute state is saved before the refresh and written back after it. Whatever
            // RefreshConnectionData does to ScreenMute, the model keeps the state it had before
            // the input-source change.
            System.Boolean screenMute = deviceInfo.ScreenMute;

            //update database and the UI for change in input source
            ApplicationVM.Instance.RefreshConnectionData(deviceInfo.IPAddress, false);

            deviceInfo.ScreenMute = screenMute;

            // Freeze is cleared in the model only after the refresh, so the refresh cannot leave
            // it set. This matches the false already written to the database above.
            if (inputSourceChanged)
            {
                deviceInfo.Freeze = false; // if input source is changed, freeze will be off
            }

            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, string.Format(CultureInfo.InvariantCulture, "Input Source change end."), true);
        }

        #region Screen Mute

        /// <summary>
        /// Sends screen mute on or off to every selected device, based on the toggle's new state.
        /// Checked sends 0 and unchecked sends 255, and the DoWork method treats 0 as mute on.
        /// Nothing is sent when DeviceInfoHelper.CurrentSBox is null, but the toggle keeps its new
        /// state. This handler does not check InformationVM.ExecuteCommand.
        /// </summary>
        private void tgbtn_ScreenMute_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceInfoHelper.CurrentSBox != null)
            {
                // The wait cursor is set once for the whole batch, on the UI thread, before any
                // worker starts.
                CommonHelper.SetWaitCursor();

                foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList())
                {
                    // IsChecked is a nullable bool. Comparing with true makes an indeterminate
                    // (null) state take the unchecked branch and send 255.
                    if (tgbtnScreenMute.IsChecked == true)
                    {
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            bgworker.DoWork += new DoWorkEventHandler(bgworker_ScreenMute_DoWork);
                            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                            
                            // The value is boxed as int, which is the type
                            // bgworker_ScreenMute_DoWork unboxes at index 0.
                            List<object> arguments = new List<Object>
                            { 
                                0, 
                                deviceInfo
                            };

                            bgworker.RunWorkerAsync(arguments);
                        }
                    }
                    else
                    {
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            bgworker.DoWork += new DoWorkEventHandler(bgworker_ScreenMute_DoWork);
                            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);

                            List<object> arguments = new List<Object>
                            { 
                                255, 
                                deviceInfo
                            };

                            bgworker.RunWorkerAsync(arguments);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread with 0 for mute on and any nonzero value for mute off. For 0,
        /// ScreenMute becomes !false = true and the database gets true. For 255, ScreenMute becomes
        /// !true = false and the database gets false. The model is changed before the send; on a
        /// failed send the saved state is put back and the log names the state that failed to
        /// apply.
        /// </summary>
        private void bgworker_ScreenMute_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> arguments = e.Argument as List<object>;
            // Unboxing needs the exact boxed type. An int fits, but a byte or long placed in the
            // list would throw InvalidCastException.
            int valueToSet = (int)arguments[0];
            DeviceInfo deviceInfo = arguments[1] as DeviceInfo;

            // Both values used by the handler fit in a byte, so the payload is 0x00 or 0xFF.
            byte[] values = { (byte)valueToSet };
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            System.Boolean oldState = deviceInfo.ScreenMute;
            deviceInfo.ScreenMute = !Convert.ToBoolean(valueToSet);

            if (ledWorkflowCLIWrapper.SetSystemSetting(ManagedSystemSettingCommand.SCREEN_MUTE, deviceInfo.IPAddress, false, values))
            {
                // True here means mute on, matching the model update made before the send.
                bool value = valueToSet == 0;

                // Update database
                ledWorkflowCLIWrapper.UpdateSBoxScreenMuteDB(deviceInfo.IPAddress, value);
            }
            else
            {
                // The restore runs on the worker thread, like the optimistic update it undoes.
                deviceInfo.ScreenMute = oldState;

                // 0 was the mute-on request, so the message names the state the device refused.
                if (valueToSet == 0)
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to set Screen Mute On.", true, true);
                }
                else
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to set Screen Mute Off.", true, true);
                }
            }
        }

        #endregion

        #region Freeze

        /// <summary>
        /// Same shape as the screen-mute handler, but with the opposite encoding: checked sends 1
        /// (freeze on) and unchecked sends 0. Nothing is sent without a current S-Box, and this
        /// handler does not check InformationVM.ExecuteCommand.
        /// </summary>
        private void tgbtn_Freeze_Click(object sender, RoutedEventArgs e)
        {
            if (DeviceInfoHelper.CurrentSBox != null)
            {
                CommonHelper.SetWaitCursor();

                // update SBox status through ledWorkflowCLIWrapper
                foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList())
                {
                    // As with mute, a null IsChecked takes the else branch, here sending 0 (freeze
                    // off).
                    if (tgbtnFreeze.IsChecked == true)
                    {
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            bgworker.DoWork += new DoWorkEventHandler(bgworker_Freeze_DoWork);
                            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                            
                            List<object> arguments = new List<Object>
                            {
                                1, 
                                deviceInfo
                            };

                            bgworker.RunWorkerAsync(arguments);
                        }
                    }
                    else
                    {
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            bgworker.DoWork += new DoWorkEventHandler(bgworker_Freeze_DoWork);
                            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                            
                            List<object> arguments = new List<Object>
                            {
                                0, 
                                deviceInfo
                            };

                            bgworker.RunWorkerAsync(arguments);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Freeze follows the value directly: 1 gives Freeze true and 0 gives false. The database
        /// gets Convert.ToBoolean of the byte that was sent, which is that same boolean. On a
        /// failed send the previous Freeze value is restored and the log names the state that was
        /// requested.
        /// </summary>
        private void bgworker_Freeze_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> arguments = e.Argument as List<object>;
            int valueToSet = (int)arguments[0];
            DeviceInfo deviceInfo = arguments[1] as DeviceInfo;

            byte[] values = { (byte)valueToSet };
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            System.Boolean oldState = deviceInfo.Freeze;
            // Convert.ToBoolean treats any nonzero int as true, so only 0 turns freeze off.
            deviceInfo.Freeze = Convert.ToBoolean(valueToSet);

            if (ledWorkflowCLIWrapper.SetSystemSetting(ManagedSystemSettingCommand.FREEZE, deviceInfo.IPAddress, false, values))
            {
                // Update database
                ledWorkflowCLIWrapper.UpdateSBoxFreezeDB(deviceInfo.IPAddress, Convert.ToBoolean(values[0]));
            }
            else
            {
                deviceInfo.Freeze = oldState;

                if (valueToSet == 1)
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to set Freeze On.", true, true);
                }
                else
                {
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to set Freeze Off.", true, true);
                }
            }
        }

        #endregion

        /// <summary>
        /// Starts one menu-size worker per selected device, with only the wait cursor and no
        /// progress bar. The flag is cleared even when there is no current S-Box; in that case the
        /// combo keeps the new selection but nothing is sent.
        /// </summary>
        private void combo_MenuSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser && InformationVM.ExecuteCommand)
            {
                controlValueChangedByUser = false;

                if (DeviceInfoHelper.CurrentSBox != null)
                {
                    CommonHelper.SetWaitCursor();

                    foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList())
                    {
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            bgworker.DoWork += new DoWorkEventHandler(bgworker_MenuSize_DoWork);
                            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                            
                            // ToString runs on the UI thread, so the worker receives a plain
                            // string rather than the combo item. A null SelectedItem throws
                            // NullReferenceException here, before any worker starts.
                            List<object> arguments = new List<Object>
                            { 
                                comboMenuSize.SelectedItem.ToString(),
                                deviceInfo
                            };

                            bgworker.RunWorkerAsync(arguments);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the new menu size into the model, looks up its code in
        /// UIHelpers.MenuSizeDictionary, sends it as one byte, and stores the code in the database
        /// on success. On a failed send the previous size goes back into the model and the failure
        /// is logged.
        /// </summary>
        private void bgworker_MenuSize_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> arguments = e.Argument as List<object>;

            DeviceInfo deviceInfo = arguments[1] as DeviceInfo;

            // Saved before the model changes so the restore below can put it back.
            string oldState = deviceInfo.MenuSize;
            deviceInfo.MenuSize = arguments[0] as string;

            byte[] values = { (byte)UIHelpers.MenuSizeDictionary[deviceInfo.MenuSize] };

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            if (ledWorkflowCLIWrapper.SetMonitorSetting(ManagedMonitorSettingCommand.MENU_SIZE, deviceInfo.IPAddress, false, values))
            {
                // Update database
                ledWorkflowCLIWrapper.UpdateSBoxMenuSizeDB(deviceInfo.IPAddress, values[0]);
            }
            else
            {
                deviceInfo.MenuSize = oldState;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change Menu Size.", true, true);
            }
        }

        /// <summary>
        /// Sends the backlight value to each selected device, or to the sub-devices of a Tizen
        /// S-Box that lacks LED brightness setting support. When the brightness-sensor preference
        /// is active and the current S-Box takes part in auto brightness, the user is asked first.
        /// Any answer other than Yes resets the spinner to its old value and sends nothing. The
        /// &amp;&amp; chain shows the message box only after the first three conditions hold.
        /// </summary>
        private void spinner_Backlight_1_OnValueChanged(object sender, EventArgs e)
        {
            if (InformationVM.ExecuteCommand)
            {
                bool result = true;

                if (DeviceInfoHelper.CurrentSBox != null &&
                    ApplicationVM.Instance.SupportVM.AutoBrightness == AutoBrightnessPref.BrightnessSensor &&
                    DeviceInfoHelper.CurrentSBox.IsSelectedForAutoBrightness &&
                    LEDMessageBox.Show(LanguageHelper.GetString(LanguageHelper.Key.Message_Info_Disable_AutoBrightness), LEDMessageBoxType.YesNo) != LEDMessageBoxResult.Yes)
                {
                    result = false;
                    //Restore current value due to Auto Brightness
                    spinnerBacklight1.SpinnerValue = spinnerBacklight1.OldValue.ToString(CultureInfo.InvariantCulture);
                }

                if(result)
                {
                    CommonHelper.SetWaitCursor();

                    // The current node's IsTizenCabinetGroup flag is passed to the selection
                    // lookup, so CurrentNode must be non-null here.
                    foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList(DeviceInfoHelper.CurrentNode.IsTizenCabinetGroup))
                    {
                        // Such a device is taken out of auto brightness, and the value is sent to
                        // each of its sub-devices instead. With no sub-devices, nothing is sent
                        // for it.
                        if (deviceInfo.IsTizenSBox && !deviceInfo.LEDBrightnessSettingSupported)
                        {
                            deviceInfo.IsSelectedForAutoBrightness = false;
                            foreach (DeviceInfo subDevice in deviceInfo.SubDevices)
                            {
                                using (BackgroundWorker bgworker = new BackgroundWorker())
                                {
                                    bgworker.DoWork += new DoWorkEventHandler(bgworker_Backlight_DoWork);
                                    bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);

                                    // The spinner text is parsed once per worker with the
                                    // invariant culture. Non-integer text throws FormatException
                                    // on the UI thread before that worker starts.
                                    List<object> arguments = new List<Object>
                                {
                                    int.Parse(spinnerBacklight1.SpinnerValue, CultureInfo.InvariantCulture),
                                    subDevice
                                };

                                    bgworker.RunWorkerAsync(arguments);
                                }
                            }
                        }
                        else
                        {
                            using (BackgroundWorker bgworker = new BackgroundWorker())
                            {
                                bgworker.DoWork += new DoWorkEventHandler(bgworker_Backlight_DoWork);
                                bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);

                                List<object> arguments = new List<Object>
                                {
                                    int.Parse(spinnerBacklight1.SpinnerValue, CultureInfo.InvariantCulture),
                                    deviceInfo
                                };

                                bgworker.RunWorkerAsync(arguments);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the current S-Box's clock before opening the scheduling dialog; if the read fails,
        /// only an error message is shown. This is the same sequence as ShowAfterClockRead, with
        /// the dialog built inline.
        /// </summary>
        private void button_ScreenOffScheduling_Click(object sender, RoutedEventArgs e)
        {
            if (ApplicationVM.Instance.ClockSetVM.ReadClock(DeviceInfoHelper.CurrentSBox))
            {
                Dialogs.ScreenOffScheduling screenOffScheduling = new Dialogs.ScreenOffScheduling();
                // Owning the dialog by the main window and centring on it keeps it in front of
                // that window. ShowDialog blocks this handler until the dialog closes.
                screenOffScheduling.Owner = System.Windows.Application.Current.MainWindow;
                screenOffScheduling.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                screenOffScheduling.ShowDialog();
            }
            else
            {
                LEDMessageBox.Show(LanguageHelper.GetString(LanguageHelper.Key.Message_Tizen_Read_Clock_Error));
            }
        }

        private void button_ClockSet_Click(object sender, RoutedEventArgs e)
        {
            // The lambda defers creating the dialog until the clock read has succeeded.
            ShowAfterClockRead(() => new Dialogs.ClockSet());
        }

        private void button_DST_Click(object sender, RoutedEventArgs e)
        {
            ShowAfterClockRead(() => new Dialogs.DSTControl());
        }

        private void button_HolidayManagement_Click(object sender, RoutedEventArgs e)
        {
            // AddHoliday takes its year from the clock read here.
            ShowAfterClockRead(() => new Dialogs.HolidayManagement());
        }

        /// <summary>
        /// Opens a dialog of the current S-Box's clock settings once its clock has been read, as Screen Off Scheduling does.
        /// </summary>
        private static void ShowAfterClockRead(Func<Window> createDialog)
        {
            // The factory runs only after a successful read, so no dialog object is built when the
            // clock cannot be read.
            if (ApplicationVM.Instance.ClockSetVM.ReadClock(DeviceInfoHelper.CurrentSBox))
            {
                Window dialog = createDialog();
                dialog.Owner = System.Windows.Application.Current.MainWindow;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // ShowDialog is modal; the click handler that called this method returns only
                // after the dialog is closed.
                dialog.ShowDialog();
            }
            else
            {
                LEDMessageBox.Show(LanguageHelper.GetString(LanguageHelper.Key.Message_Tizen_Read_Clock_Error));
            }
        }

        /// <summary>
        /// Mirrors the input-source handler and uses the same guard, progressBar and counter. An
        /// input-source batch and a picture-mode batch therefore cannot run at the same time, and
        /// each one blocks the other's start.
        /// </summary>
        private void combo_PictureMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (controlValueChangedByUser && InformationVM.ExecuteCommand && progressBar == null)
            {
                controlValueChangedByUser = false;

                progressBarCount = 0;
                progressBar = new Dialogs.ProgressBar(LanguageHelper.GetString(LanguageHelper.Key.Progress_Bar_Msg_Set_Pic), false, null, true);

                if (progressBar != null)
                {
                    foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList())
                    {
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            bgworker.DoWork += new DoWorkEventHandler(bgworker_PictureMode_DoWork);
                            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_GroupCommands_WorkCompleted);
                            
                            // Index 0 is the raw SelectedItem; bgworker_PictureMode_DoWork reads
                            // it with `as string`, so a non-string item arrives as null.
                            List<object> arguments = new List<Object>
                            { 
                                comboPictureMode.SelectedItem, // Need to pass value using argument as if we try to get value from the combo's selected value in the backgroundworker, we will get "The calling thread cannot access this object because a different thread owns it." error.
                                deviceInfo
                            };

                            bgworker.RunWorkerAsync(arguments);
                            progressBarCount++;
                        }
                    }

                    if (progressBarCount > 0)
                    {
                        //This is a blocking call. So, the code for the BG worker will run.
                        progressBar.ShowProgress();
                    }
                    else
                    {
                        // Reset as for input source, so an empty selection does not block later
                        // batches.
                        progressBar = null;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the new picture mode into the model and sends its code from
        /// UIHelpers.PictureModeCombinedDictionary as a one-element int array, not the byte array
        /// the monitor settings use. The database is written only on success. RefreshConnectionData
        /// and NotifyPictureMode run whether or not the send worked, and the previous mode is not
        /// restored.
        /// </summary>
        private void bgworker_PictureMode_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> arguments = e.Argument as List<object>;
            DeviceInfo deviceInfo = arguments[1] as DeviceInfo;
            deviceInfo.PictureMode = arguments[0] as string;
            // The lookup uses the name just stored in the model and throws KeyNotFoundException
            // for a name missing from the dictionary.
            int[] values = { UIHelpers.PictureModeCombinedDictionary[deviceInfo.PictureMode] };

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            if (ledWorkflowCLIWrapper.SetPictureSetting(ManagedPictureSettingCommand.MODE, deviceInfo.IPAddress, false, values))
            {
                // Update database
                ledWorkflowCLIWrapper.UpdateSBoxPictureModeDB(deviceInfo.IPAddress, values[0]);
            }
            else
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change Picture Mode.", true, true);
            }

            //update database and the UI for change in picture mode
            ApplicationVM.Instance.RefreshConnectionData(deviceInfo.IPAddress, false);
            // Runs after the refresh, so the notification follows whatever value the refresh left
            // in PictureMode.
            deviceInfo.NotifyPictureMode();
        }

        /// <summary>
        /// Sends the parsed brightness spinner value to every selected device, one worker each.
        /// Unlike the backlight handler, it asks nothing about auto brightness and does not send to
        /// sub-devices.
        /// </summary>
        private void spinner_Brightness_OnValueChanged(object sender, EventArgs e)
        {
            if (InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();

                foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList())
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += new DoWorkEventHandler(bgworker_Brightness_DoWork);
                        bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                        
                        List<object> arguments = new List<Object>
                        { 
                            int.Parse(spinnerBrightness.SpinnerValue, CultureInfo.InvariantCulture),
                            deviceInfo
                        };

                        bgworker.RunWorkerAsync(arguments);
                    }
                }
            }
        }

        /// <summary>
        /// Optimistic update: the model takes the new brightness before the send, and the database
        /// gets it only on success. A failed send restores the old value and logs. For example,
        /// going from 50 to 70 with a failed send leaves Brightness at 50 and the database
        /// untouched.
        /// </summary>
        private void bgworker_Brightness_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> arguments = e.Argument as List<object>;
            DeviceInfo deviceInfo = arguments[1] as DeviceInfo;

            int oldState = deviceInfo.Brightness;
            // The value was boxed from int.Parse, so the int unboxing cast matches.
            deviceInfo.Brightness = (int)arguments[0];

            // The payload is read back from the model, so it is exactly the value just stored
            // there.
            int[] values = { deviceInfo.Brightness };
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper =
                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            if (ledWorkflowCLIWrapper.SetPictureSetting(ManagedPictureSettingCommand.BRIGHTNESS, deviceInfo.IPAddress, false, values))
            {
                // Update database
                ledWorkflowCLIWrapper.UpdateSBoxBrightnessDB(deviceInfo.IPAddress, values[0]);
            }
            else
            {
                deviceInfo.Brightness = oldState;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change Brightness.", true, true);
            }
        }

        /// <summary>
        /// Same pattern as the brightness handler, reading the contrast spinner and starting one
        /// contrast worker per selected device.
        /// </summary>
        private void spinner_Contrast_OnValueChanged(object sender, EventArgs e)
        {
            if (InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();

                foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList())
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += new DoWorkEventHandler(bgworker_Contrast_DoWork);
                        bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                        
                        List<object> arguments = new List<Object>
                        { 
                            int.Parse(spinnerContrast.SpinnerValue, CultureInfo.InvariantCulture),
                            deviceInfo
                        };

                        bgworker.RunWorkerAsync(arguments);
                    }
                }
            }
        }

        /// <summary>
        /// Same optimistic pattern as brightness, with the CONTRAST picture command and
        /// UpdateSBoxContrastDB. A failed send restores the saved contrast and logs.
        /// </summary>
        private void bgworker_Contrast_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> arguments = e.Argument as List<object>;
            DeviceInfo deviceInfo = arguments[1] as DeviceInfo;

            int oldState = deviceInfo.Contrast;
            deviceInfo.Contrast = (int)arguments[0];

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            int[] values = { deviceInfo.Contrast };

            if (ledWorkflowCLIWrapper.SetPictureSetting(ManagedPictureSettingCommand.CONTRAST, deviceInfo.IPAddress, false, values))
            {
                // Update database
                ledWorkflowCLIWrapper.UpdateSBoxContrastDB(deviceInfo.IPAddress, values[0]);
            }
            else
            {
                deviceInfo.Contrast = oldState;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change Contrast.", true, true);
            }
        }

        /// <summary>
        /// Same pattern as the brightness handler, for the sharpness spinner. A non-integer spinner
        /// text throws FormatException before the first worker starts.
        /// </summary>
        private void spinner_Sharpness_OnValueChanged(object sender, EventArgs e)
        {
            if (InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();

                foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList())
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += new DoWorkEventHandler(bgworker_Sharpness_DoWork);
                        bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                        
                        List<object> arguments = new List<Object>
                        { 
                            int.Parse(spinnerSharpness.SpinnerValue, CultureInfo.InvariantCulture),
                            deviceInfo
                        };

                        bgworker.RunWorkerAsync(arguments);
                    }
                }
            }
        }

        /// <summary>
        /// Same optimistic pattern, with the SHARPNESS command. The database is written with the
        /// sent value only when the device accepted it.
        /// </summary>
        private void bgworker_Sharpness_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> arguments = e.Argument as List<object>;
            DeviceInfo deviceInfo = arguments[1] as DeviceInfo;

            int oldState = deviceInfo.Sharpness;
            deviceInfo.Sharpness = (int)arguments[0];

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            int[] values = { deviceInfo.Sharpness };

            if (ledWorkflowCLIWrapper.SetPictureSetting(ManagedPictureSettingCommand.SHARPNESS, deviceInfo.IPAddress, false, values))
            {
                // Update database
                ledWorkflowCLIWrapper.UpdateSBoxSharpnessDB(deviceInfo.IPAddress, values[0]);
            }
            else
            {
                deviceInfo.Sharpness = oldState;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change Sharpness.", true, true);
            }
        }

        /// <summary>
        /// Same pattern as the brightness handler, for the tint spinner.
        /// </summary>
        private void spinner_Tint_OnValueChanged(object sender, EventArgs e)
        {
            if (InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();

                foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList())
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += new DoWorkEventHandler(bgworker_Tint_DoWork);
                        bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                        
                        List<object> arguments = new List<Object>
                        { 
                            int.Parse(spinnerTint.SpinnerValue, CultureInfo.InvariantCulture),
                            deviceInfo
                        };

                        bgworker.RunWorkerAsync(arguments);
                    }
                }
            }
        }

        /// <summary>
        /// Same optimistic pattern, with the TINT command; the saved tint is restored if the send
        /// fails.
        /// </summary>
        private void bgworker_Tint_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> arguments = e.Argument as List<object>;
            DeviceInfo deviceInfo = arguments[1] as DeviceInfo;

            int oldState = deviceInfo.Tint;
            deviceInfo.Tint = (int)arguments[0];

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            int[] values = { deviceInfo.Tint };

            if (ledWorkflowCLIWrapper.SetPictureSetting(ManagedPictureSettingCommand.TINT, deviceInfo.IPAddress, false, values))
            {
                // Update database
                ledWorkflowCLIWrapper.UpdateSBoxTintDB(deviceInfo.IPAddress, values[0]);
            }
            else
            {
                deviceInfo.Tint = oldState;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change Tint.", true, true);
            }
        }

        /// <summary>
        /// Same pattern as the brightness handler, for the colour spinner.
        /// </summary>
        private void spinner_Color_OnValueChanged(object sender, EventArgs e)
        {
            if (InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();

                foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList())
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += new DoWorkEventHandler(bgworker_Color_DoWork);
                        bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                        
                        List<object> arguments = new List<Object>
                        {    
                            int.Parse(spinnerColor.SpinnerValue, CultureInfo.InvariantCulture),
                            deviceInfo
                        };

                        bgworker.RunWorkerAsync(arguments);
                    }
                }
            }
        }

        /// <summary>
        /// Same optimistic pattern, with the COLOR command and UpdateSBoxColorDB; a failed send
        /// restores the saved value.
        /// </summary>
        private void bgworker_Color_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> arguments = e.Argument as List<object>;
            DeviceInfo deviceInfo = arguments[1] as DeviceInfo;

            int oldState = deviceInfo.Color;
            deviceInfo.Color = (int)arguments[0];

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            int[] values = { deviceInfo.Color };

            if (ledWorkflowCLIWrapper.SetPictureSetting(ManagedPictureSettingCommand.COLOR, deviceInfo.IPAddress, false, values))
            {
                // Update database
                ledWorkflowCLIWrapper.UpdateSBoxColorDB(deviceInfo.IPAddress, values[0]);
            }
            else
            {
                deviceInfo.Color = oldState;
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, "Failed to change Color.", true, true);
            }
        }

        /// <summary>
        /// Starts one bgworker_ColorTemp_DoWork per selected device, with the parsed
        /// colour-temperature spinner value. It uses the same argument layout as the other
        /// spinners: value at index 0, device at index 1.
        /// </summary>
        private void spinner_ColorTemp_OnValueChanged(object sender, EventArgs e)
        {
            if (InformationVM.ExecuteCommand)
            {
                CommonHelper.SetWaitCursor();

                foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList())
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += new DoWorkEventHandler(bgworker_ColorTemp_DoWork);
                        bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_CursorOnly_WorkCompleted);
                        
                        List<object> arguments = new List<Object>
                        { 
                            int.Parse(spinnerColorTemp.SpinnerValue, CultureInfo.InvariantCulture),
                            deviceInfo
                        };

                        bgworker.RunWorkerAsync(arguments);
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
