/*
 * The monitor tab's log. AddLogItem stamps each message and appends it to LogItems; FilteredLogs
 * holds the items whose log type is switched on and whose device address passes the IP filter.
 * Items flagged saveLog are also written to the wrapper's log store, from which the support tab
 * exports and deletes logs by date. Workers call AddLogItem from any thread, so changes to the
 * bound collections are handed to the thread that created this view-model (the UI thread); on a
 * thread without a synchronization context they run inline.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using LDMSFileUtility;
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.MessageBox;

    public class MonitorWindowVM : ViewModelBase
    {
        public enum LogType
        {
            Communications,
            MDCCommands
        }

        public class LogItem
        {
            public LogType LogType { get; set; }

            public string TimeStamp { get; set; }

            public string DeviceAddress { get; set; }

            public string Message { get; set; }

            public string LogString
            {
                get { return string.Format(CultureInfo.InvariantCulture, "[{0}] [{1}] {2}", this.TimeStamp, this.DeviceAddress, this.Message); }
            }
        }

        private readonly SynchronizationContext uiContext = SynchronizationContext.Current;
        private readonly List<LogType> listLogType = new List<LogType> { LogType.Communications, LogType.MDCCommands };
        private bool isIPFilterChecked;
        private bool isOKPressed;
        private bool isOKEnabled;

        public ObservableCollection<LogItem> LogItems { get; } = new ObservableCollection<LogItem>();

        public ObservableCollection<LogItem> FilteredLogs { get; } = new ObservableCollection<LogItem>();

        public ObservableCollection<IPFilter> IPAddressCollection { get; } = new ObservableCollection<IPFilter>();

        /// <summary>
        /// Set by the monitor tab to scroll its list to the newest item.
        /// </summary>
        public Action ScrollToBottom { get; set; } = () => { };

        public bool IsIPFilterChecked
        {
            get { return this.isIPFilterChecked; }
            set { this.SetProperty(ref this.isIPFilterChecked, value); }
        }

        public bool IsOKPressed
        {
            get { return this.isOKPressed; }
            set { this.SetProperty(ref this.isOKPressed, value); }
        }

        public bool IsOKEnabled
        {
            get { return this.isOKEnabled; }
            set { this.SetProperty(ref this.isOKEnabled, value); }
        }

        /// <summary>
        /// True when every known address is shown; setting it ticks or clears them all.
        /// </summary>
        public bool AllIPSelected
        {
            get { return this.IPAddressCollection.All(x => x.IsSelected); }
            set
            {
                foreach (string ipAddress in this.IPAddressCollection.Select(x => x.IPAddress).ToList())
                {
                    this.UpdateIPAddressCollection(ipAddress, true, value);
                }

                this.UpdateUI();
            }
        }

        public void AddLogItem(LogType logType, string ipAddress, string message, bool saveLog = false, bool isError = false)
        {
            LogItem logItem = new LogItem
            {
                LogType = logType,
                TimeStamp = CommonHelper.GetCurrentTimestamp(),
                DeviceAddress = ipAddress ?? string.Empty,
                Message = message
            };

            if (saveLog)
            {
                try
                {
                    LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().AddLogData(logType.ToString(), logItem.TimeStamp, logItem.DeviceAddress, message);
                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                }
            }

            this.RunOnUI(() =>
            {
                this.LogItems.Add(logItem);
                if (this.IsShown(logItem))
                {
                    this.FilteredLogs.Add(logItem);
                    this.ScrollToBottom?.Invoke();
                }
            });
        }

        /// <summary>
        /// Cabinet form: the zone and set id go in front of the message, as "[zone-set]".
        /// </summary>
        public void AddLogItem(LogType logType, string ipAddress, int zoneId, int setId, string message, bool saveLog = false, bool isError = false)
        {
            this.AddLogItem(logType, ipAddress, string.Format(CultureInfo.InvariantCulture, "[{0}-{1}] {2}", zoneId, setId, message), saveLog, isError);
        }

        public void ClearLog()
        {
            this.RunOnUI(() =>
            {
                this.LogItems.Clear();
                this.FilteredLogs.Clear();
            });
        }

        public void UpdateLogFilter(LogType logType, bool addFilter)
        {
            if (addFilter && !this.listLogType.Contains(logType))
            {
                this.listLogType.Add(logType);
            }
            else if (!addFilter)
            {
                this.listLogType.Remove(logType);
            }

            this.UpdateIPFilter();
        }

        /// <summary>
        /// Adds, updates or (add false) removes one address of the IP filter. New addresses come
        /// in with the given selection.
        /// </summary>
        public void UpdateIPAddressCollection(string ipAddress, bool add, bool isSelected)
        {
            this.RunOnUI(() =>
            {
                IPFilter existing = this.IPAddressCollection.FirstOrDefault(x => x.IPAddress == ipAddress);
                if (!add)
                {
                    if (existing != null)
                    {
                        this.IPAddressCollection.Remove(existing);
                    }
                }
                else if (existing == null)
                {
                    this.IPAddressCollection.Add(new IPFilter(ipAddress, isSelected));
                }
                else if (existing.IsSelected != isSelected)
                {
                    this.IPAddressCollection[this.IPAddressCollection.IndexOf(existing)] = new IPFilter(ipAddress, isSelected);
                }
            });
        }

        /// <summary>
        /// Rebuilds FilteredLogs from the current type and address filters.
        /// </summary>
        public void UpdateIPFilter()
        {
            this.RunOnUI(() =>
            {
                this.FilteredLogs.Clear();
                foreach (LogItem logItem in this.LogItems.Where(this.IsShown))
                {
                    this.FilteredLogs.Add(logItem);
                }

                this.NotifyPropertyChanged(nameof(this.AllIPSelected));
                this.ScrollToBottom?.Invoke();
            });
        }

        /// <summary>
        /// The filter can only be confirmed while at least one address stays selected.
        /// </summary>
        public void UpdateUI()
        {
            this.IsOKEnabled = this.IPAddressCollection.Any(x => x.IsSelected);
            this.NotifyPropertyChanged(nameof(this.AllIPSelected));
        }

        /// <summary>
        /// Saves the shown log lines as an .xlsx workbook at a path the user picks.
        /// </summary>
        public static void MonitorWindow_LogDataListExportXLSX()
        {
            MonitorWindowVM monitorWindowVM = ApplicationVM.Instance.MonitorWindowVM;
            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog
            {
                Filter = "Excel Workbook (*.xlsx)|*.xlsx",
                FileName = FileConst.FILE_LOG_NAME_PREFIX + DateTime.Now.ToString(FileConst.FILE_DATETIMESTAMP_FORMAT, CultureInfo.InvariantCulture) + FileConst.FILE_EXTENSION_EXCEL
            };

            if (dialog.ShowDialog() != true)
            {
                return;
            }

            List<string[]> rows = monitorWindowVM.FilteredLogs.Select(x => new[] { x.LogType.ToString(), x.TimeStamp, x.DeviceAddress, x.Message }).ToList();
            string error = SaveLogWorkbook(dialog.FileName, rows);
            LEDMessageBox.Show(error == null ? "Log exported successfully." : "Failed to export log. " + error);
        }

        /// <summary>
        /// Writes rows of {category, time stamp, device address, data} as an .xlsx file through
        /// the log model of the .ldms container; returns null on success, else the error text.
        /// </summary>
        internal static string SaveLogWorkbook(string filePath, IEnumerable<string[]> rows)
        {
            LDMSFileContainer container = new LDMSFileContainer();
            container.FileFormat = "xlsx";
            WorkFlowLogModel logModel = container.GetWorkFlowLogModel();
            foreach (string[] row in rows)
            {
                logModel.AddLogItem(row[0], row[1], row[2], row[3]);
            }

            return container.SaveDocument(filePath) == 0 ? null : container.LastError;
        }

        private bool IsShown(LogItem logItem)
        {
            if (!this.listLogType.Contains(logItem.LogType))
            {
                return false;
            }

            // Addresses that are not in the filter list (localhost, empty) are always shown.
            IPFilter filter = this.IPAddressCollection.FirstOrDefault(x => x.IPAddress == logItem.DeviceAddress);
            return filter == null || filter.IsSelected;
        }

        private void RunOnUI(Action action)
        {
            if (this.uiContext == null || SynchronizationContext.Current == this.uiContext)
            {
                action();
            }
            else
            {
                this.uiContext.Post(_ => action(), null);
            }
        }
    }
}
