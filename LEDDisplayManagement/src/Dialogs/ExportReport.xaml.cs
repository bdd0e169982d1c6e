/*
 * Lets the user choose devices and report items, then writes a report for each chosen device into
 * a timestamped folder under a directory the user picks. The Create handler starts one background
 * worker per selected device and passes it the device, its output folder and the seven item flags.
 * Each worker calls the export view models for the device and its cabinets, and returns whether
 * every requested export succeeded. A second worker drives the progress bar on a timer and
 * finishes after the completion handler for the last report worker sets completeCreateReport to
 * 100. The checkbox handlers keep the group, device and select-all boxes consistent, and they use
 * the shared handleEvent flag to ignore the events their own updates raise.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.Dialogs
{
    /// <summary>
    /// Interaction logic for ExportReport.xaml
    /// </summary>
    public partial class ExportReport : BasePopupWindow
    {
        /// <summary>
        /// Number of report workers started and not yet completed. It goes up as each worker starts
        /// and down in bgworker_GroupCommands_WorkCompleted, which treats zero or less as all
        /// reports done.
        /// </summary>
        int progressBarCount;
        /// <summary>
        /// Completion signal read by the progress worker. It is 0 while reports are running, and
        /// bgworker_GroupCommands_WorkCompleted sets it to 100 once progressBarCount drops to zero.
        /// </summary>
        int completeCreateReport;

        /// <summary>
        /// Progress window for the current run. While it is non-null, the Create handler starts
        /// nothing new; bgworker_ProgressGroupCommands_WorkCompleted closes it and resets it to
        /// null.
        /// </summary>
        ProgressBarPercentage progressBarPercentage;
        /// <summary>
        /// Combined outcome across all report workers. It starts true and, once any worker returns
        /// false, it stays false; that value selects the success or failure message at the end.
        /// </summary>
        bool ret = true;

        public ExportReport()
        {
            InitializeComponent();

            DataContext = ApplicationVM.Instance.TreeViewVM;
            Loaded += ExportReport_Loaded;
        }

        private void ExportReport_Loaded(object sender, RoutedEventArgs e)
        {
            // On each load, every group and device starts unselected for reporting and the items
            // select-all box starts checked, so the device selection from an earlier run does not
            // carry over.
            cbDevicesSelectAll.IsChecked = false;

            // OfType passes only the GroupInfo entries of this mixed collection.
            ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.OfType<GroupInfo>().ToList().
                ForEach(x => x.IsSelectedForReporting = false);

            ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.ToList().
                ForEach(x => x.IsSelectedForReporting = false);

            cbItemsSelectAll.IsChecked = true;
        }

        private void button_Create_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The folder dialog opens at the desktop. If the user cancels or picks a blank
                // path, the window stays open and nothing starts.
                System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog
                {
                    RootFolder = Environment.SpecialFolder.Desktop
                };

                if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK &&
                    string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath) == false)
                {
                    // The window closes before the exports start; the workers and the progress
                    // window carry on after it.
                    Close();

                    if (progressBarPercentage == null)
                    {
                        // levelList collects the SBoxAllDevice value of each selected device. Its
                        // largest value sets the pace of the progress bar in
                        // bgworker_ReportProgressBar_DoWork.
                        List<int> levelList = new List<int>();

                        progressBarCount = 0;
                        completeCreateReport = 0;
                        progressBarPercentage = new ProgressBarPercentage("Creating report... Please wait.", null);
                        // The timestamp is taken once per run, so all devices of the run share a
                        // single report folder.
                        string timestamp = DateTime.Now.ToString(FileConst.FILE_DATESTAMP_FORMAT, CultureInfo.InvariantCulture);

                        if (progressBarPercentage != null)
                        {
                            // Each entry is either a GroupInfo, whose selected SubDevices are
                            // exported into folders nested under the group name, or a standalone
                            // device exported directly under the run folder. For selected folder
                            // D, group Lobby and member Wall1, the path is D\ followed by
                            // FOLDER_REPORTS_PREFIX and the timestamp, then \Lobby\Wall1_ and the
                            // member's IP address.
                            foreach (var item in ApplicationVM.Instance.TreeViewVM.GroupInfoCollection)
                            {
                                if (item is GroupInfo)
                                {
                                    GroupInfo group = item as GroupInfo;
                                    string path = string.Empty;

                                    foreach (var child in group.SubDevices)
                                    {
                                        if (child.IsSelectedForReporting == true)
                                        {
                                            levelList.Add(child.SBoxAllDevice);

                                            path = folderBrowserDialog.SelectedPath + "\\" + FileConst.FOLDER_REPORTS_PREFIX +
                                                               timestamp +
                                                               "\\" + group.Name + "\\" + child.Name + "_" + child.IPAddress;

                                            // CreateDirectory creates every missing parent level
                                            // and does nothing if the folder already exists, so
                                            // the worker can write straight into path.
                                            Directory.CreateDirectory(path);

                                            using (BackgroundWorker worker = new BackgroundWorker())
                                            {
                                                worker.DoWork += bgworker_ReportBackgroundWorker_DoWork;
                                                worker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;

                                                // The order of this list is the contract with
                                                // bgworker_ReportBackgroundWorker_DoWork, which
                                                // reads index 0 as the device, 1 as the folder and 2
                                                // to 8 as the item checkboxes in this order. Adding
                                                // or moving an item means changing both places.
                                                var arg = new List<object>
                                                {
                                                    child,
                                                    path,
                                                    cbLayout.IsChecked,
                                                    cbSettings.IsChecked,
                                                    cbSerialNum.IsChecked,
                                                    cbCalibration.IsChecked,
                                                    cbVideoPath.IsChecked,
                                                    cbUsuageTime.IsChecked,
                                                    cbFirmwareVersion.IsChecked,
                                                };

                                                // RunWorkerAsync returns at once. The completion
                                                // handler is posted back to this UI thread, so it
                                                // cannot run before the count below is raised.
                                                worker.RunWorkerAsync(arg);
                                                progressBarCount++;
                                            }
                                        }
                                    }
                                }
                                else if (item != null)
                                {
                                    // Any non-group entry is taken to be a DeviceInfo, and its
                                    // report folder has no group level.
                                    DeviceInfo device = item as DeviceInfo;

                                    if (device.IsSelectedForReporting == true)
                                    {
                                        levelList.Add(device.SBoxAllDevice);

                                        string path = folderBrowserDialog.SelectedPath + "\\" + FileConst.FOLDER_REPORTS_PREFIX +
                                                               timestamp +
                                                               "\\" + device.Name + "_" + device.IPAddress;

                                        Directory.CreateDirectory(path);

                                        using (BackgroundWorker worker = new BackgroundWorker())
                                        {
                                            worker.DoWork += bgworker_ReportBackgroundWorker_DoWork;
                                            worker.RunWorkerCompleted += bgworker_GroupCommands_WorkCompleted;

                                            var arg = new List<object>
                                            {
                                                device,
                                                path,
                                                cbLayout.IsChecked,
                                                cbSettings.IsChecked,
                                                cbSerialNum.IsChecked,
                                                cbCalibration.IsChecked,
                                                cbVideoPath.IsChecked,
                                                cbUsuageTime.IsChecked,
                                                cbFirmwareVersion.IsChecked,
                                            };

                                            worker.RunWorkerAsync(arg);
                                            progressBarCount++;
                                        }
                                    }
                                }
                            }

                            // The progress worker starts only when at least one device was
                            // selected, and its argument is the largest collected SBoxAllDevice
                            // value.
                            if (levelList.Any())
                            {
                                using (var worker = new BackgroundWorker())
                                {
                                    worker.DoWork += bgworker_ReportProgressBar_DoWork;
                                    worker.WorkerReportsProgress = true;
                                    worker.ProgressChanged += bgworker_Report_ProgressChanged;
                                    worker.RunWorkerCompleted += bgworker_ProgressGroupCommands_WorkCompleted;

                                    worker.RunWorkerAsync(levelList.Max());
                                }
                            }

                            // The progress window is shown only when at least one report worker
                            // was launched.
                            if (progressBarCount > 0)
                            {
                                progressBarPercentage.ShowProgress();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while setting up the run, such as a failed folder creation, shows
                // a localized message from LanguageHelper.
                LEDMessageBox.Show(LanguageHelper.GetString(1706));
            }
        }

        /// <summary>
        /// Moves the progress bar from 0 to 99 on a fixed timer, fills the rest quickly once all
        /// reports are done, then reports 100. It runs on a worker thread, and ReportProgress hands
        /// each value to bgworker_Report_ProgressChanged on the UI thread.
        /// </summary>
        private void bgworker_ReportProgressBar_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            var argument = (int)e.Argument;
            // maxWaitTime evaluates to 6000, so each step waits 60 ms per unit of the argument, in
            // integer arithmetic. An argument of 5 gives 300 ms per step, about 30 s for 100
            // steps. An argument of 0 keeps the 500 ms default, about 50 s.
            const int maxWaitTime = 1 * 60 * 100;
            var everyBarTime = 500;

            if (argument != 0)
            {
                everyBarTime = maxWaitTime * argument / 100;   // In case device has had one more children, the timer to complete 100% can be extended.
            }
            for (int i = 0; i < 100; i++)
            {
                // A cancel request from the progress view model ends this worker at once without
                // reporting 100. The completion handler then shows the failure message because
                // CancelTask is set.
                if (ApplicationVM.Instance.ProgressBarVM.CancelTask == false)
                {
                    if (completeCreateReport != 100)
                    {
                        Thread.Sleep(everyBarTime);
                        worker.ReportProgress(i);
                    }
                    else
                    {
                        // Once every report has finished, the remaining steps are reported 5 ms
                        // apart, so the bar fills quickly instead of waiting out the timer.
                        for (int j = i; j < 100; j++)
                        {
                            Thread.Sleep(5);
                            worker.ReportProgress(j);
                        }

                        break;
                    }
                }
                else
                {
                    return;
                }
            }

            // If the timer reaches the end before the reports finish, the worker spins here until
            // bgworker_GroupCommands_WorkCompleted sets completeCreateReport to 100.
            while (completeCreateReport != 100)
            {
                // Waiting...
            };

            // The final 100 is reported and held briefly before the completion handler closes the
            // window.
            worker.ReportProgress(100);
            Thread.Sleep(500);
        }

        /// <summary>
        /// Runs on a worker thread for one device. It unpacks the argument list built in
        /// button_Create_Click, runs each selected export against the device and its cabinets, and
        /// sets e.Result to true only if no requested export failed. The completion handler folds
        /// that result into ret.
        /// </summary>
        private void bgworker_ReportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                List<object> obj = e.Argument as List<object>;

                DeviceInfo device = obj[0] as DeviceInfo;
                string path = obj[1] as string;
                bool layout = (bool)obj[2];
                bool settings = (bool)obj[3];
                bool serialNum = (bool)obj[4];
                bool calibration = (bool)obj[5];
                bool videoPath = (bool)obj[6];
                bool usuageTime = (bool)obj[7];
                bool firmwareVersion = (bool)obj[8];

                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, String.Format(CultureInfo.InvariantCulture, "Export report data start."), true, false);

                // Each flag starts true, so an item that was not requested never counts as a
                // failure. A flag turns false when its export returns false or the target IP is
                // unreachable.
                bool bLayout = true;
                bool bSettings = true;
                bool bSerialNum = true;
                bool bCalibration = true;
                bool bVideoPath = true;
                bool bUsuageTime = true;
                bool bFirmwareVersion = true;

                // Exports run only for a connected device with a non-blank folder.
                if (device != null && string.IsNullOrWhiteSpace(path) == false &&
                    device.ConnectionStatus == true)
                {
                    // Settings are exported once for the device itself, before the per-cabinet
                    // loop.
                    if (settings == true)
                    {
                        if (CommonHelper.IsIPReachable(device.IPAddress))
                        {
                            var sboxObj = new ImportExportSBoxSettingVM();
                            bSettings = sboxObj.ExportSettingsDataSync(device, path);
                        }
                        else
                        {
                            bSettings = false;
                        }
                    }

                    // Layout, serial number, calibration, video path and firmware version are
                    // exported for each cabinet. Before each call, the code checks that the
                    // cabinet's own IP is reachable.
                    foreach (var cabinet in device.SubDevices)
                    {
                        // If the user cancels during the loop, every flag is set false and the
                        // remaining cabinets are skipped, so the result reports failure.
                        if (ApplicationVM.Instance.ProgressBarVM.CancelTask == false)
                        {
                            if (layout == true)
                            {
                                if (CommonHelper.IsIPReachable(cabinet.IPAddress))
                                {
                                    ImportExportLayoutDataVM importExportObj = new ImportExportLayoutDataVM();
                                    bLayout = importExportObj.ExportLayoutDataSync(device, cabinet, path);
                                }
                                else
                                {
                                    bLayout = false;
                                }
                            }

                            if (serialNum == true)
                            {
                                if (CommonHelper.IsIPReachable(cabinet.IPAddress))
                                {
                                    ExportSerialNumVM importExportObj = new ExportSerialNumVM();
                                    bSerialNum = importExportObj.ExportSerialNumDataSync(device, cabinet, path);
                                }
                                else
                                {
                                    bSerialNum = false;
                                }
                            }

                            if (calibration == true)
                            {
                                if (CommonHelper.IsIPReachable(cabinet.IPAddress))
                                {
                                    ImportExportCalibSettingsVM importExportObj = new ImportExportCalibSettingsVM();
                                    bCalibration = importExportObj.ExportCalibrationDataSync(device, cabinet, path, true);
                                }
                                else
                                {
                                    bCalibration = false;
                                }
                            }

                            if (videoPath == true)
                            {
                                if (CommonHelper.IsIPReachable(cabinet.IPAddress))
                                {
                                    ExportVideoPathVM importExportObj = new ExportVideoPathVM();
                                    bVideoPath = importExportObj.ExportVideoPathDataSync(device, cabinet, path);
                                }
                                else
                                {
                                    bVideoPath = false;
                                }
                            }

                            if (firmwareVersion == true)
                            {
                                if (CommonHelper.IsIPReachable(cabinet.IPAddress))
                                {
                                    ExportVersionDataVM importExportObj = new ExportVersionDataVM();
                                    bFirmwareVersion = importExportObj.ExportVersionDataSync(device, cabinet, path);
                                }
                                else
                                {
                                    bFirmwareVersion = false;
                                }
                            }
                        }
                        else
                        {
                            bLayout = false;
                            bSettings = false;
                            bSerialNum = false;
                            bCalibration = false;
                            bVideoPath = false;
                            bUsuageTime = false;
                            bFirmwareVersion = false;
                            break;
                        }
                    }

                    // A device with no cabinets gets its firmware version exported at device
                    // level, with a new DeviceInfo passed in the cabinet position. If the device
                    // IP is unreachable, firmware is marked as failed whether or not it has
                    // cabinets.
                    if (firmwareVersion == true)
                    {
                        if (CommonHelper.IsIPReachable(device.IPAddress))
                        {
                            if (device.SubDevices.Count == 0)
                            {
                                ExportVersionDataVM importExportObj = new ExportVersionDataVM();
                                bFirmwareVersion = importExportObj.ExportVersionDataSync(device, new DeviceInfo(), path);
                            }
                        }
                        else
                        {
                            bFirmwareVersion = false;
                        }
                    }

                    // Usage time is exported once per device, after the cabinets.
                    if (usuageTime == true)
                    {
                        if (CommonHelper.IsIPReachable(device.IPAddress))
                        {
                            ExportUsageTimeVM importExportObj = new ExportUsageTimeVM();
                            bUsuageTime = importExportObj.ExportUsageTimeDataSync(device, path);
                        }
                        else
                        {
                            bUsuageTime = false;
                        }
                    }
                }

                // e.Result holds a boxed bool, which bgworker_GroupCommands_WorkCompleted casts
                // back.
                e.Result = (bLayout && bSettings && bSerialNum && bCalibration && bVideoPath && bUsuageTime && bFirmwareVersion);

                if (e.Result != null)
                {
                    if ((bool)e.Result)
                    {
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, String.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(1708)), true, false);
                    }
                    else
                    {
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, String.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(1706)), true, false);
                    }
                }

                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, device.IPAddress, String.Format(CultureInfo.InvariantCulture, "Export report data end."), true, false);
            }
            catch (Exception)
            {
                // Any exception in this device's exports shows a localized message from
                // LanguageHelper.
                LEDMessageBox.Show(LanguageHelper.GetString(1706));
            }
        }

        /// <summary>
        /// Runs on the UI thread for each ReportProgress call from the progress worker, so it can
        /// set the bar directly.
        /// </summary>
        void bgworker_Report_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarPercentage.progressBar.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs when the progress worker ends, whether it reached 100 or stopped on cancel. After a
        /// one-second pause, the progress window is closed and cleared so a later Create click can
        /// start a new run. The message is then chosen from ret and the cancel flag.
        /// </summary>
        void bgworker_ProgressGroupCommands_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (progressBarPercentage != null)
            {
                Thread.Sleep(1000);
                progressBarPercentage.CloseProgress();   // This will hide the modal.
                progressBarPercentage = null;
            }

            if (progressBarPercentage == null)
            {
                if (ret == true &&
                    ApplicationVM.Instance.ProgressBarVM.CancelTask == false)
                {
                    // Dispatcher.Invoke runs the message box on the UI thread and waits for it to
                    // return.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        LEDMessageBox.Show("Successfully created.", "Create Report");
                    });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        LEDMessageBox.Show("Failed to create. Please try again.", "Create Report");
                    });
                }
            }
        }

        /// <summary>
        /// Called on the UI thread once for each finished report worker.
        /// </summary>
        void bgworker_GroupCommands_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Once ret is false it is left false, so a single failed device makes the whole run
            // report failure.
            if (ret == true)
            {
                ret = (bool)e.Result;
            }

            progressBarCount--;

            // When the last worker finishes, the cursor is restored and completeCreateReport is
            // set to 100, which lets the progress worker finish.
            if (progressBarCount <= 0)
            {
                CommonHelper.SetDefaultCursor();

                if (progressBarPercentage != null)
                {
                    completeCreateReport = 100;
                }
            }
        }

        /// <summary>
        /// Set false while a handler changes checkbox states itself, so the Checked and Unchecked
        /// events those changes raise are ignored instead of re-running the handlers. Because it is
        /// static, all instances of the dialog share it.
        /// </summary>
        static bool handleEvent = true;

        /// <summary>
        /// Applies the devices select-all box to every group and device enabled for reporting;
        /// disabled ones keep their current state.
        /// </summary>
        private void cb_Devices_SelectAll_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            if (handleEvent == true)
            {
                handleEvent = false;

                ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.OfType<GroupInfo>().
                    Where(x => x.IsEnabledForReporting == true).ToList().
                    ForEach(x => x.IsSelectedForReporting = (bool)cbDevicesSelectAll.IsChecked);

                ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.
                    Where(x => x.IsEnabledForReporting == true).ToList().
                    ForEach(x => x.IsSelectedForReporting = (bool)cbDevicesSelectAll.IsChecked);

                handleEvent = true;

                UpdateUI();
            }
        }

        /// <summary>
        /// Applies a group's box to its enabled members, then works out again whether the devices
        /// select-all box should be checked.
        /// </summary>
        private void cb_Group_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            if (handleEvent == true)
            {
                CheckBox ctrl = sender as CheckBox;
                GroupInfo groupInfo = ctrl.DataContext as GroupInfo;

                if (groupInfo != null)
                {
                    handleEvent = false;

                    groupInfo.SubDevices.Where(x => x.IsEnabledForReporting == true).ToList().
                        ForEach(x => x.IsSelectedForReporting = (bool)ctrl.IsChecked);

                    handleEvent = true;
                }

                handleEvent = false;

                // Select-all is checked only when every device is either selected or of type
                // eMBox, so eMBox devices never hold it unchecked.
                cbDevicesSelectAll.IsChecked = ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.
                    All(x => x.IsSelectedForReporting == true || x.DeviceType == DeviceType.eMBox);

                handleEvent = true;

                UpdateUI();
            }
        }

        /// <summary>
        /// Sets the member's group box to checked only when every member is selected or is eMBox,
        /// then works out the devices select-all box the same way.
        /// </summary>
        private void cb_Device_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            if (handleEvent == true)
            {
                CheckBox ctrl = sender as CheckBox;
                DeviceInfo deviceInfoSBox = ctrl.DataContext as DeviceInfo;

                if (deviceInfoSBox.IsGroupMember)
                {
                    // The group is found by matching its Name to the device's GroupName. The first
                    // match is used, and with no match no group is changed.
                    GroupInfo groupInfo = ApplicationVM.Instance.TreeViewVM.GroupInfoCollection.OfType<GroupInfo>().
                        FirstOrDefault(x => x.Name == deviceInfoSBox.GroupName);

                    if (groupInfo != null)
                    {
                        handleEvent = false;

                        groupInfo.IsSelectedForReporting = groupInfo.SubDevices.
                            All(x => x.IsSelectedForReporting == true || x.DeviceType == DeviceType.eMBox);

                        handleEvent = true;
                    }
                }

                handleEvent = false;

                cbDevicesSelectAll.IsChecked = ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.
                    All(x => x.IsSelectedForReporting == true || x.DeviceType == DeviceType.eMBox);

                handleEvent = true;

                UpdateUI();
            }
        }

        /// <summary>
        /// Sets all seven report item boxes to the value of the items select-all box.
        /// </summary>
        private void cb_Items_SelectAll_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            if (handleEvent == true)
            {
                handleEvent = false;

                cbLayout.IsChecked = cbSettings.IsChecked = cbSerialNum.IsChecked = cbCalibration.IsChecked =
                    cbVideoPath.IsChecked = cbUsuageTime.IsChecked = cbFirmwareVersion.IsChecked = cbItemsSelectAll.IsChecked.Value;

                handleEvent = true;

                UpdateUI();
            }
        }

        private void cb_Item_CheckedUnchecked(object sender, RoutedEventArgs e)
        {
            if (handleEvent == true)
            {
                handleEvent = false;

                // Select-all is checked only when all seven items are checked, so clearing any one
                // item clears it.
                cbItemsSelectAll.IsChecked = (cbLayout.IsChecked.Value && cbSettings.IsChecked.Value && cbSerialNum.IsChecked.Value &&
                              cbCalibration.IsChecked.Value && cbVideoPath.IsChecked.Value && cbUsuageTime.IsChecked.Value && cbFirmwareVersion.IsChecked.Value);

                handleEvent = true;

                UpdateUI();
            }
        }

        /// <summary>
        /// Create is enabled only when at least one device in DeviceInfoCollection is selected and
        /// at least one of the seven report items is checked.
        /// </summary>
        private void UpdateUI()
        {
            btnCreate.IsEnabled = (ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.Any(x => x.IsSelectedForReporting == true) &&
                                                    (cbLayout.IsChecked.Value ||
                                                     cbSettings.IsChecked.Value ||
                                                     cbSerialNum.IsChecked.Value ||
                                                     cbCalibration.IsChecked.Value ||
                                                     cbVideoPath.IsChecked.Value ||
                                                     cbUsuageTime.IsChecked.Value ||
                                                     cbFirmwareVersion.IsChecked.Value));
        }
    }
}
