/*
 * Reads the current device's screen-off schedule into hour and minute spinners and AM/PM combos,
 * then writes the chosen schedule to every selected device. On load, one background worker asks
 * the current SBox whether scheduling is on and, only if it is, its start and end times, then
 * passes the values to the UI thread. OK starts one worker per selected device; each worker reads
 * the controls on the dispatcher, converts the hours back to 24-hour form, sends the on/off byte,
 * and sends the time bytes only after that succeeds. The load path and the OK path share one
 * counter and one completion handler, which reset the cursor and progress bar once no workers are
 * left.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using LEDWorkflowCLIWrapper;
using Action = System.Action;
using LEDDisplayManagement.ViewModel;
using LEDDisplayManagement.Helpers;

namespace LEDDisplayManagement.Dialogs
{
    public partial class ScreenOffScheduling : BasePopupWindow
    {
        /// <summary>
        /// Count of started workers not yet completed. It is raised before each RunWorkerAsync and
        /// lowered in bgworker_RunWorkerCompleted, which cleans up when it drops to zero or below.
        /// </summary>
        int progressBarCount;
        ProgressBar progressBar;
        /// <summary>
        /// Set by the combo preview handlers, and cleared on mouse leave and when all workers
        /// finish.
        /// </summary>
        bool controlValueChangedByUser = false;

        public ScreenOffScheduling()
        {
            InitializeComponent();
            this.Loaded += ScreenOffScheduling_Loaded;
        }

        void ScreenOffScheduling_Loaded(object sender, RoutedEventArgs e)
        {
            progressBar = new ProgressBar(LanguageHelper.GetString("LID_MBLoading_Content"), false, null, true);
            if (progressBar != null)
            {
                progressBarCount = 0;
                using (BackgroundWorker bgworker_LoadScreenOffScheduling = new BackgroundWorker())
                {
                    bgworker_LoadScreenOffScheduling.DoWork += bgworker_LoadScreenOffScheduling_DoWork;
                    bgworker_LoadScreenOffScheduling.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    // Incremented before the worker starts, so the completion handler cannot see
                    // zero too early.
                    progressBarCount++;
                    bgworker_LoadScreenOffScheduling.RunWorkerAsync();
                }
                progressBar.ShowProgress();
            }
        }

        void bgworker_LoadScreenOffScheduling_DoWork(object sender, DoWorkEventArgs e)
        {
            int startHour = 0;
            int startMinute = 0;
            int endHour = 0;
            int endMinute = 0;
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // 0: Off, 1: On
            bool scheduleOnOff = workflow.GetScreenOffScheduling(DeviceInfoHelper.CurrentSBox.IPAddress);
            // When scheduling is off, all four values stay 0, so both combos end up on index 0
            // (AM).
            if (scheduleOnOff)
                workflow.GetScreenOffSchedulingTime(DeviceInfoHelper.CurrentSBox.IPAddress, ref startHour, ref startMinute, ref endHour, ref endMinute);
            // Invoke blocks until the lambda runs, so the controls are touched only on the UI
            // thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                spnStartHour.SpinnerValue = CommonHelper.ConvertHour24To12(startHour).ToString();
                spnStartMinute.SpinnerValue = startMinute.ToString();
                spnEndHour.SpinnerValue = CommonHelper.ConvertHour24To12(endHour).ToString();
                spnEndMinute.SpinnerValue = endMinute.ToString();
                // Index 0 is AM and 1 is PM, so a start hour of 13 selects index 1.
                comboStartTimezone.SelectedIndex = (startHour >= 12 ? 1 : 0);
                comboEndTimezone.SelectedIndex = (endHour >= 12 ? 1 : 0);
                // Index 0 means Off and 1 means On, matching the byte sent back on OK.
                comboScreenOffScheduling.SelectedIndex = scheduleOnOff ? 1 : 0;
            }));
        }

        private void comboScreenOffScheduling_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Off disables all six time controls; any other index enables them.
            if (comboScreenOffScheduling.SelectedIndex == 0)
            {
                spnStartHour.IsEnabled = false;
                spnStartMinute.IsEnabled = false;
                spnEndHour.IsEnabled = false;
                spnEndMinute.IsEnabled = false;
                comboEndTimezone.IsEnabled = false;
                comboStartTimezone.IsEnabled = false;
            }
            else
            {
                spnStartHour.IsEnabled = true;
                spnStartMinute.IsEnabled = true;
                spnEndHour.IsEnabled = true;
                spnEndMinute.IsEnabled = true;
                comboEndTimezone.IsEnabled = true;
                comboStartTimezone.IsEnabled = true;
            }
        }

        void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            CommonHelper.SetWaitCursor();
            // Each selected device gets its own worker, which receives the DeviceInfo as its
            // argument.
            foreach (DeviceInfo deviceInfo in TreeViewVM.GetSelectedDeviceList(false))
            {
                using (BackgroundWorker bgworker_ScreenOffScheduling = new BackgroundWorker())
                {
                    bgworker_ScreenOffScheduling.DoWork += bgworker_ScreenOffScheduling_DoWork;
                    bgworker_ScreenOffScheduling.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    progressBarCount++;
                    bgworker_ScreenOffScheduling.RunWorkerAsync(deviceInfo);
                }
            }

            // The dialog closes as soon as the workers start. Results and failures go to the
            // monitor log.
            this.Close();
        }

        void bgworker_ScreenOffScheduling_DoWork(object sender, DoWorkEventArgs e)
        {
            // This is the DeviceInfo passed to RunWorkerAsync in ButtonOk_Click.
            DeviceInfo deviceInfo = e.Argument as DeviceInfo;
            int startHour = 0;
            int startMinute = 0;
            int endHour = 0;
            int endMinute = 0;
            int startTimeZone = 0;   // 0: AM, 1: PM
            int endTimeZone = 0;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                startHour = Convert.ToInt32(spnStartHour.SpinnerValue);
                startMinute = Convert.ToInt32(spnStartMinute.SpinnerValue);
                endHour = Convert.ToInt32(spnEndHour.SpinnerValue);
                endMinute = Convert.ToInt32(spnEndMinute.SpinnerValue);
                startTimeZone = comboStartTimezone.SelectedIndex;
                endTimeZone = comboEndTimezone.SelectedIndex;
            }));
            // A time-zone index of 0 (AM) is passed as true.
            startHour = CommonHelper.ConvertHour12To24(startHour, startTimeZone == 0);
            endHour = CommonHelper.ConvertHour12To24(endHour, endTimeZone == 0);
            byte[] scheduleOnOffData = new byte[1];
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // The combo index becomes the on/off byte: 0 for Off, 1 for On.
                scheduleOnOffData[0] = (byte)comboScreenOffScheduling.SelectedIndex;
            }));
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // The on/off setting is sent first. If it fails, the failure is logged and no time
            // data is sent to this device.
            if (!workflow.SetSystemSetting(ManagedSystemSettingCommand.ScreenOffSchedule, deviceInfo.IPAddress, false, scheduleOnOffData))
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress,
                                                                  "Failed to set Screen Off Schedule.", true, true);
                return;
            }
            else
            {
                // Scheduling is on, set time data.
                if (scheduleOnOffData[0] == 1)
                {
                    // The four bytes are start hour, start minute, end hour and end minute, with
                    // both hours already converted by ConvertHour12To24.
                    byte[] scheduleTimeData = new byte[4];
                    scheduleTimeData[0] = (byte)startHour;
                    scheduleTimeData[1] = (byte)startMinute;
                    scheduleTimeData[2] = (byte)endHour;
                    scheduleTimeData[3] = (byte)endMinute;
                    if (!workflow.SetSystemSetting(ManagedSystemSettingCommand.ScreenOffScheduleTime, deviceInfo.IPAddress, false, scheduleTimeData))
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress,
                                                                          "Failed to set Screen Off Schedule.", true, true);
                }
            }
        }

        /// <summary>
        /// Handles both the load worker and the per-device workers. An error is logged with an
        /// empty address because the device is not known here.
        /// </summary>
        void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, string.Empty,
                                                                  "Screen Off Schedule operation failed: " + e.Error.Message, true, true);
            progressBarCount--;
            if (progressBarCount <= 0)
            {
                CommonHelper.SetDefaultCursor();
                // After the load completes, progressBar is null, so later completions from the OK
                // path only reset the cursor and the flag.
                if (progressBar != null)
                {
                    progressBar.CloseProgress();
                    progressBar = null;
                }
                controlValueChangedByUser = false;
            }
        }

        /// <summary>
        /// These preview handlers mark the next combo change as made by the user; leaving the
        /// control with the mouse clears the mark.
        /// </summary>
        private void combo_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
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

        private void combo_MouseLeave(object sender, MouseEventArgs e)
        {
            controlValueChangedByUser = false;
        }
    }
}
