/*
 * State of the support tab and of the application window. The alert, log and refresh options
 * are loaded from the app settings by the support tab; each change made afterwards is written
 * back. The window's size and position are kept while the application runs and stored when the
 * threads stop at exit. StartThreads runs the refresh thread: every AutoRefreshInterval minutes,
 * while auto refresh is on, it refreshes all S-Boxes with their fault status and, in brightness
 * sensor mode, sets the backlight of the S-Boxes that follow their sensor; once a day, in the
 * hour ClockSyncValue, it sets the S-Boxes' clocks to the PC's, as Sync Now does. The static
 * members serve the support dialogs: log export and deletion, the mail server dialog, screen
 * checks and the alive status of a cabinet group's cabinets.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using LEDDisplayManagement.Dialogs;
    using LEDDisplayManagement.Helpers;

    public class SupportVM : ViewModelBase
    {
        /// <summary>
        /// Used both to parse the oldest log date and to format the cutoff handed to DeleteLogs, so
        /// the two ends of the range are in the same form.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd";

        /// <summary>
        /// Captured when the object is built, so building it on the UI thread makes RefreshSBox's
        /// Post run the view refresh there; built elsewhere, it may be null, and then no view
        /// refresh is posted.
        /// </summary>
        private readonly SynchronizationContext uiContext = SynchronizationContext.Current;
        /// <summary>
        /// Non-null while the refresh loop runs: StartThreads starts no second loop while it is
        /// set, and StopThreads cancels it and clears it.
        /// </summary>
        private CancellationTokenSource refreshCancellation;
        /// <summary>
        /// The stored auto refresh choice, kept apart from IsAutoRefreshOn so a temporary
        /// switch-off can be undone by StartThreads.
        /// </summary>
        private bool autoRefreshSetting;
        /// <summary>
        /// Window width and height used when the stored values are missing, unreadable or not
        /// positive.
        /// </summary>
        private int appWidth = 1272;
        private int appHeight = 862;
        /// <summary>
        /// Left and top are read with positiveOnly false, so negative positions, as on a screen
        /// left of the main one, are kept.
        /// </summary>
        private double appLeft;
        private double appTop;
        private bool usePasswordChk;
        private bool isAutoRefreshOn;
        private int autoRefreshInterval;
        private int mailAlertTime;
        private bool isFaultAlertOn;
        private bool isLogBackupOn;
        private int logBackupDays;
        private bool isTempAlertOn;
        private int tempAlertValue;
        private bool isTempAlertCGOn;
        private int tempAlertCGValue;
        private bool isTempAlertSBoxOn;
        private int tempAlertSBoxValue;
        private int clockSyncValue;
        private AutoBrightnessPref autoBrightness;
        private int retryCount;
        private string language = string.Empty;

        /// <summary>
        /// Only the window geometry is read here; a failed read is logged and leaves the defaults
        /// in place.
        /// </summary>
        public SupportVM()
        {
            try
            {
                DataTable options = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetAppSettingData("Options");
                // The cast truncates the stored double, so 1272.9 becomes 1272.
                this.appWidth = (int)Stored(options, "AppWidth", this.appWidth, true);
                this.appHeight = (int)Stored(options, "AppHeight", this.appHeight, true);
                this.appLeft = Stored(options, "AppLeft", this.appLeft, false);
                this.appTop = Stored(options, "AppTop", this.appTop, false);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
        }

        public string CurrentVersion
        {
            get { return CommonHelper.GetCurrentSWVersion(); }
        }

        public int AppWidth
        {
            get { return this.appWidth; }
        }

        public int AppHeight
        {
            get { return this.appHeight; }
        }

        public string Language
        {
            get { return this.language; }
            // The setter is private; SetLanguage is the way in, and it turns null into an empty
            // string.
            private set { this.SetProperty(ref this.language, value); }
        }

        public bool UsePasswordChk
        {
            get { return this.usePasswordChk; }
            set { this.SetProperty(ref this.usePasswordChk, value); }
        }

        /// <summary>
        /// Whether the refresh thread refreshes now; connecting switches it off for a while, and
        /// StartThreads puts back the stored setting.
        /// </summary>
        public bool IsAutoRefreshOn
        {
            get { return this.isAutoRefreshOn; }
            set { this.SetProperty(ref this.isAutoRefreshOn, value); }
        }

        /// <summary>Minutes between two automatic refreshes.</summary>
        public int AutoRefreshInterval
        {
            get { return this.autoRefreshInterval; }
            // Passes the settings key to Store, which sets the value and writes it back, as the
            // other Store-backed properties below do.
            set { this.Store(ref this.autoRefreshInterval, value, "AutoRefreshInterval"); }
        }

        public int MailAlertTime
        {
            get { return this.mailAlertTime; }
            // Stored under a key whose name differs from the property's name.
            set { this.Store(ref this.mailAlertTime, value, "FaultAlertInterval"); }
        }

        public bool IsFaultAlertOn
        {
            get { return this.isFaultAlertOn; }
            set { this.Store(ref this.isFaultAlertOn, value, "FaultAlert"); }
        }

        public bool IsLogBackupOn
        {
            get { return this.isLogBackupOn; }
            set { this.Store(ref this.isLogBackupOn, value, "LogBackup"); }
        }

        /// <summary>Days of logs kept when log backup is on; older logs are deleted at start.</summary>
        public int LogBackupDays
        {
            get { return this.logBackupDays; }
            set { this.Store(ref this.logBackupDays, value, "LogBackupDays"); }
        }

        public bool IsTempAlertOn
        {
            get { return this.isTempAlertOn; }
            set { this.Store(ref this.isTempAlertOn, value, "TempAlert"); }
        }

        public int TempAlertValue
        {
            get { return this.tempAlertValue; }
            set { this.Store(ref this.tempAlertValue, value, "TempAlertValue"); }
        }

        public bool IsTempAlertCGOn
        {
            get { return this.isTempAlertCGOn; }
            set { this.Store(ref this.isTempAlertCGOn, value, "TempAlertCG"); }
        }

        public int TempAlertCGValue
        {
            get { return this.tempAlertCGValue; }
            set { this.Store(ref this.tempAlertCGValue, value, "TempAlertCGValue"); }
        }

        public bool IsTempAlertSBoxOn
        {
            get { return this.isTempAlertSBoxOn; }
            set { this.Store(ref this.isTempAlertSBoxOn, value, "TempAlertSBox"); }
        }

        public int TempAlertSBoxValue
        {
            get { return this.tempAlertSBoxValue; }
            set { this.Store(ref this.tempAlertSBoxValue, value, "TempAlertSBoxValue"); }
        }

        public int ClockSyncValue
        {
            get { return this.clockSyncValue; }
            set { this.Store(ref this.clockSyncValue, value, "ClockSyncValue"); }
        }

        public AutoBrightnessPref AutoBrightness
        {
            get { return this.autoBrightness; }
            set
            {
                // Writes only when SetProperty reports a change, storing the enum as its integer
                // value.
                if (this.SetProperty(ref this.autoBrightness, value))
                {
                    CommonHelper.AddFieldsToDB("AutoBrightness", ((int)value).ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        public int RetryCount
        {
            get { return this.retryCount; }
            set { this.Store(ref this.retryCount, value, "RetryCount"); }
        }

        /// <summary>
        /// Width is raised to at least 1 so a zero or negative width still gives a strip to test.
        /// Example: left -2000, width 1272 on one screen whose working area starts at x 0: the
        /// strip ends at x -728, so nothing intersects and the result is false.
        /// </summary>
        public static bool IsOnScreen(int left, int top, int width, int height)
        {
            // The window's top strip (its title bar) must lie on some screen.
            System.Drawing.Rectangle titleBar = new System.Drawing.Rectangle(left, top, Math.Max(width, 1), 30);
            return System.Windows.Forms.Screen.AllScreens.Any(x => x.WorkingArea.IntersectsWith(titleBar));
        }

        public static void SetAutoRefreshOnOff(bool isOn)
        {
            // Acts on the application's single SupportVM, setting the stored choice and the live
            // flag together and persisting the bool as "True" or "False".
            SupportVM supportVM = ApplicationVM.Instance.SupportVM;
            supportVM.autoRefreshSetting = isOn;
            supportVM.IsAutoRefreshOn = isOn;
            CommonHelper.AddFieldsToDB("AutoRefreshOn", isOn.ToString(CultureInfo.InvariantCulture));
        }

        public static void MailAlertSetting()
        {
            // Modal: returns only when the mail dialog closes, with the main window as owner.
            new MailAlert { Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
        }

        /// <summary>
        /// Deletes the stored logs from startDate to endDate (yyyy-MM-dd, both included).
        /// </summary>
        public static void DeleteLogs(string startDate, string endDate)
        {
            // The date strings are passed on unchanged and also written to the communications log.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().DeleteLogData(startDate, endDate);
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, "localhost", string.Format(CultureInfo.InvariantCulture, "Logs deleted from {0} to {1}.", startDate, endDate), true);
        }

        /// <summary>
        /// Keeps the logs of the last logBackupDays days and deletes the older ones.
        /// </summary>
        public static void DeleteLogs(int logBackupDays)
        {
            // Example: logBackupDays 30 deletes up to and including the day 30 days ago, keeping
            // today and the 29 days before it; 0 or a negative value moves the cutoff to today, so
            // every log is deleted.
            DateTime lastDeleted = DateTime.Today.AddDays(-Math.Max(logBackupDays, 0));
            DateTime firstLog;
            string minLogDate = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetMinLogDate();
            // Nothing is deleted when the oldest log date cannot be read as yyyy-MM-dd, as when
            // there are no logs, or when it is newer than the cutoff.
            if (DateTime.TryParseExact(minLogDate, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out firstLog) && firstLog <= lastDeleted)
            {
                DeleteLogs(minLogDate, lastDeleted.ToString(DateFormat, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Saves the stored logs of the export dialog's date range and log types as an .xlsx file.
        /// </summary>
        public static void SupportWindow_LogDataListExportXLS(string filePath)
        {
            ExportPopupVM options = ApplicationVM.Instance.ExportPopupVM;
            // With neither log type ticked the list stays empty and every row is filtered out.
            List<string> categories = new List<string>();
            if (options.CBCommunications)
            {
                categories.Add(MonitorWindowVM.LogType.Communications.ToString());
            }

            if (options.CBMDCCommands)
            {
                categories.Add(MonitorWindowVM.LogType.MDCCommands.ToString());
            }

            DataTable logs = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetLogData(options.Date1, options.Date2);
            // Each row keeps the columns in the order Category, TimeStamp, DeviceAddress, Data.
            List<string[]> rows = logs.Rows.Cast<DataRow>()
                .Where(x => categories.Contains(x["Category"].ToString()))
                .Select(x => new[] { x["Category"].ToString(), x["TimeStamp"].ToString(), x["DeviceAddress"].ToString(), x["Data"].ToString() })
                .ToList();
            // A non-null result is error text; it is raised as an exception, so callers must catch
            // it.
            string error = MonitorWindowVM.SaveLogWorkbook(filePath, rows);
            if (error != null)
            {
                throw new InvalidOperationException(error);
            }
        }

        /// <summary>
        /// Reads the alive status of the group's own cabinets from the S-Box; with
        /// updateConnectionStatus the cabinets' connection status follows it, as after a video
        /// path change.
        /// </summary>
        public static void RefreshAliveStatus(DeviceInfo deviceInfoSBox, DeviceInfo deviceInfoCabinetGroup, bool updateConnectionStatus)
        {
            // A missing S-Box or cabinet group is ignored without notice.
            if (deviceInfoSBox == null || deviceInfoCabinetGroup == null)
            {
                return;
            }

            // Only the group's own cabinets are read, one GetCabinetData call each; a null answer
            // leaves that cabinet unchanged.
            foreach (DeviceInfo cabinet in deviceInfoCabinetGroup.SubDevicesOwn)
            {
                ManagedCabinetData cabinetData = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetCabinetData(deviceInfoSBox.IPAddress, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId);
                if (cabinetData != null)
                {
                    cabinet.AliveStatus = cabinetData.AliveStatus;
                    if (updateConnectionStatus)
                    {
                        cabinet.ConnectionStatus = cabinetData.AliveStatus;
                    }
                }
            }
        }

        public void SetLanguage(string languageName)
        {
            this.Language = languageName ?? string.Empty;
        }

        /// <summary>
        /// Interval from the XML configuration file; it is used but not stored.
        /// </summary>
        public void SetXMLAutoRefreshInterval(int interval)
        {
            // Goes around Store, so the view sees the new interval while the stored setting stays
            // as it was.
            this.SetProperty(ref this.autoRefreshInterval, interval, nameof(this.AutoRefreshInterval));
        }

        public void UpdateAppWidthHeight(double width, double height)
        {
            // Math.Round rounds halves to even: 861.5 becomes 862 and 862.5 becomes 862. The
            // values are only written out in StopThreads.
            this.appWidth = (int)Math.Round(width);
            this.appHeight = (int)Math.Round(height);
        }

        public void UpdateAppOrigin(double left, double top)
        {
            this.appLeft = left;
            this.appTop = top;
        }

        /// <summary>
        /// Refreshes the S-Boxes on worker threads; each is flagged as connecting meanwhile.
        /// </summary>
        public void RefreshConnection(bool updateFaultStatus, List<DeviceInfo> deviceInfoSBoxList)
        {
            // Skips nulls and S-Boxes already connecting; the flag is set before the task starts
            // and cleared in RefreshSBox's finally block.
            foreach (DeviceInfo sbox in deviceInfoSBoxList.Where(x => x != null && !x.IsConnecting))
            {
                sbox.IsConnecting = true;
                Task.Run(() => this.RefreshSBox(sbox, updateFaultStatus));
            }
        }

        public void StartThreads()
        {
            // Puts back the stored choice on every call, even when the loop is already running.
            this.IsAutoRefreshOn = this.autoRefreshSetting;
            if (this.refreshCancellation != null)
            {
                return;
            }

            this.refreshCancellation = new CancellationTokenSource();
            CancellationToken token = this.refreshCancellation.Token;
            // The token is copied first, so StopThreads clearing the field later does not change
            // what the running loop watches.
            Task.Run(() => this.RefreshLoop(token));
        }

        public void StopThreads()
        {
            if (this.refreshCancellation != null)
            {
                // The loop sees the cancellation at its next one-second wait or before its next
                // S-Box; the geometry is written below whether or not a loop ran.
                this.refreshCancellation.Cancel();
                this.refreshCancellation = null;
            }

            CommonHelper.AddFieldsToDB("AppWidth", this.appWidth.ToString(CultureInfo.InvariantCulture));
            CommonHelper.AddFieldsToDB("AppHeight", this.appHeight.ToString(CultureInfo.InvariantCulture));
            CommonHelper.AddFieldsToDB("AppLeft", this.appLeft.ToString(CultureInfo.InvariantCulture));
            CommonHelper.AddFieldsToDB("AppTop", this.appTop.ToString(CultureInfo.InvariantCulture));
        }

        private void RefreshLoop(CancellationToken token)
        {
            DateTime lastRefresh = DateTime.Now;
            DateTime lastClockSync = DateTime.MinValue;
            // WaitOne returns true once cancelled, ending the loop; otherwise it wakes each
            // second.
            while (!token.WaitHandle.WaitOne(1000))
            {
                // Setting lastClockSync to today keeps the rest of that hour from syncing again;
                // starting at MinValue lets the first matching hour sync. Example: ClockSyncValue
                // 3 syncs on the first tick between 03:00 and 03:59. A value outside 0 to 23 never
                // matches.
                if (DateTime.Now.Hour == this.ClockSyncValue && lastClockSync != DateTime.Today)
                {
                    lastClockSync = DateTime.Today;
                    ApplicationVM.Instance.ClockSetVM.ApplyCurrentClock();
                }

                // The first check measures from loop start, so with an interval of 5 the first
                // automatic refresh comes five minutes after StartThreads; an interval of zero or
                // less turns it off.
                if (!this.IsAutoRefreshOn || this.AutoRefreshInterval <= 0 || DateTime.Now - lastRefresh < TimeSpan.FromMinutes(this.AutoRefreshInterval))
                {
                    continue;
                }

                // Set before the pass, so the next interval counts from the start of this pass,
                // not its end.
                lastRefresh = DateTime.Now;
                // Works on a copy, so S-Boxes added or removed during a pass do not change this
                // pass.
                List<DeviceInfo> sboxes = ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection.ToList();
                foreach (DeviceInfo sbox in sboxes.Where(x => !x.IsConnecting))
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Unlike RefreshConnection, these refreshes run one after another on the
                    // loop's thread.
                    sbox.IsConnecting = true;
                    this.RefreshSBox(sbox, true);
                    // Backlight is set only after that S-Box's refresh is done.
                    if (this.AutoBrightness == AutoBrightnessPref.BrightnessSensor && sbox.IsSelectedForAutoBrightness)
                    {
                        ApplicationVM.Instance.AutoBrightnessVM.ApplyAutoBrightness(sbox);
                    }
                }
            }
        }

        private void RefreshSBox(DeviceInfo sbox, bool updateFaultStatus)
        {
            try
            {
                // A failed refresh is logged and swallowed; the finally block clears IsConnecting
                // even then, or the S-Box would be skipped by every later refresh.
                ApplicationVM.Instance.RefreshConnectionData(sbox.IPAddress, updateFaultStatus);
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
            }
            finally
            {
                sbox.IsConnecting = false;
            }

            if (this.uiContext != null)
            {
                // Post does not wait: the view refresh runs later on the captured context, after
                // failed refreshes too.
                this.uiContext.Post(_ => ApplicationVM.Instance.RefreshInformationView(), null);
            }
        }

        /// <summary>
        /// Reads the column of the first row with invariant parsing; no table, no rows, no such
        /// column, unreadable text or, with positiveOnly, a value of zero or less all give
        /// defaultValue. Example: a stored AppWidth of "0" gives 1272.
        /// </summary>
        private static double Stored(DataTable settings, string column, double defaultValue, bool positiveOnly)
        {
            double value;
            if (settings != null && settings.Rows.Count > 0 && settings.Columns.Contains(column) && double.TryParse(settings.Rows[0][column].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out value) && (value > 0 || !positiveOnly))
            {
                return value;
            }

            return defaultValue;
        }
    }
}
