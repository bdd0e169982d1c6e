/*
 * Serves as the single shared view model: it holds the four IP entry helpers, the connection flag,
 * the display ID and the log list, with a filtered view over that list. Log items go into
 * LogItemCollection, and FilteredLogs shows only those whose LogType is in the enabled list.
 * UpdateLogFilter changes that list, refreshes the view and asks the view to scroll through the
 * ScrollToBottom callback, which the view must set before any scrolling happens. Property setters
 * raise PropertyChanged so bound controls update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Media;
using LEDDisplayManagement.Helpers;

namespace LEDDisplayManagement.ViewModel
{
    internal class ApplicationVM : INotifyPropertyChanged
    {
        /// <summary> A method to scroll the output log list to the bottom. </summary>
        public Action ScrollToBottom { get; set; }

        /// <summary> This flag gets triggered when the status reply for any send command arrives.
        /// This is used for error occured handling so that another set of commands can be formed also.
        /// </summary>
        public bool lastSendReplyRecieved;

        /// <summary>
        /// Created on the first access to Instance and reused after that.
        /// </summary>
        private static ApplicationVM instance;

        /// <summary> Holds the command of the last command sent. </summary>
        public int lastSentCmd = -1;

        /// <summary> Holds the subcommand of the last command sent. </summary>
        public int lastSentSubCmd = -1;

        private bool comStatus = false;

        private IPControlHelper ipAddress = new IPControlHelper();
        private IPControlHelper ipSubnet = new IPControlHelper();
        private IPControlHelper ipGateway = new IPControlHelper();
        private IPControlHelper ipDNS = new IPControlHelper();

        /// <summary>
        /// The display ID starts at 1.
        /// </summary>
        private int setID = 1;
        /// <summary>
        /// The log types currently shown; LogFilter accepts an item only if its type is listed
        /// here.
        /// </summary>
        private readonly List<LogType> listLogType = new List<LogType>();
        /// <summary>
        /// Default view over LogItemCollection, taken once in the constructor.
        /// </summary>
        private readonly ICollectionView filteredLogs;

        public class LogItem
        {
            public LogType LogType { get; set; }
            public string TimeStamp { get; set; }
            public string DeviceAddress { get; set; }
            public string Message { get; set; }
            public Brush MessageColor { get; set; }

            /// <summary> Returns log formatted string to be shown in log list. </summary>
            public string LogString
            {
                // Message is used as the format string with no arguments; text without braces
                // comes back unchanged.
                get { return string.Format(System.Globalization.CultureInfo.InvariantCulture, this.Message); }
            }
        }

        private ObservableCollection<LogItem> logItemCollection = new ObservableCollection<LogItem>();

        internal static ApplicationVM Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ApplicationVM();
                }
                return instance;
            }
        }

        private ApplicationVM()
        {
            // The filter is set on the default view, so every control bound to that collection's
            // default view sees the same filtered items. ScrollToBottom is still null here, so the
            // two calls below only enable both types and refresh.
            filteredLogs = CollectionViewSource.GetDefaultView(LogItemCollection);
            FilteredLogs.Filter = LogFilter;
            UpdateLogFilter(LogType.Communications, true);
            UpdateLogFilter(LogType.MDCCommands, true);
        }

        internal void Clear()
        {
            // Goes through each helper's string setter, so the same helper objects are kept and
            // bindings on them update; every octet becomes zero.
            IPAddress.IPAddress = "0.0.0.0";
            IPSubnet.IPAddress = "0.0.0.0";
            IPGateway.IPAddress = "0.0.0.0";
            IPDNS.IPAddress = "0.0.0.0";
        }

        public IPControlHelper IPAddress
        {
            get { return ipAddress; }
            set
            {
                ipAddress = value;
                NotifyPropertyChange("IPAddress");
            }
        }
        public IPControlHelper IPSubnet
        {
            get { return ipSubnet; }
            set
            {
                ipSubnet = value;
                NotifyPropertyChange("IPSubnet");
            }
        }
        public IPControlHelper IPGateway
        {
            get { return ipGateway; }
            set
            {
                ipGateway = value;
                NotifyPropertyChange("IPGateway");
            }
        }
        public IPControlHelper IPDNS
        {
            get { return ipDNS; }
            set
            {
                ipDNS = value;
                NotifyPropertyChange("IPDNS");
            }
        }

        /// <summary> Whether the selected com port is valid or not. </summary>
        public bool ComStatus
        {
            get { return comStatus; }
            set
            {
                comStatus = value;
                NotifyPropertyChange("ComStatus");
            }
        }

        public int SetID
        {
            get { return setID; }
            set
            {
                setID = value;
                NotifyPropertyChange("SetID");
            }
        }

        public ICollectionView FilteredLogs
        {
            get { return filteredLogs; }
        }

        public ObservableCollection<LogItem> LogItemCollection
        {
            get
            {
                return logItemCollection;
            }
            set
            {
                logItemCollection = value;
                NotifyPropertyChange("LogItemCollection");
            }
        }

        /// <summary> This function implements the filter condition for the FilteredLogs CollectionView. </summary>
        /// <param name="item"> the item to check for filteration. </param>
        /// <returns> returns true if the item is to be accepted, false otherwise. </returns>
        private bool LogFilter(object item)
        {
            var logItem = item as LogItem;
            // For example, with only Communications enabled, an MDCCommands item is hidden until
            // UpdateLogFilter enables that type again.
            if (listLogType.Contains(logItem.LogType))
            {
                return true;
            }
            return false;
        }

        /// <param name="logType"> type of the log added/removed. </param>
        /// <param name="addFilter"> true signifies a log type is to be added to the list, false signifies one is to be removed. </param>
        public void UpdateLogFilter(LogType logType, bool addFilter)
        {
            // Adding a type that is already listed, or removing one that is not, does nothing: no
            // refresh and no scroll.
            if (addFilter)
            {
                if (!listLogType.Contains(logType))
                {
                    listLogType.Add(logType);
                    // Refresh runs LogFilter again over all items, because changing listLogType
                    // alone does not update the view.
                    FilteredLogs.Refresh();
                    if (ScrollToBottom != null)
                    {
                        // Scrolling is skipped until the view supplies the callback.
                        ScrollToBottom();
                    }
                }
            }
            else if (listLogType.Contains(logType))
            {
                listLogType.Remove(logType);
                FilteredLogs.Refresh();
                if (ScrollToBottom != null)
                {
                    ScrollToBottom();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChange(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
