/*
 * Drives a serial-port tool that opens a COM port, sends IP, subnet, gateway and DNS settings to a
 * display, and then asks the display to switch its connection type to RJ45. The window binds to
 * the shared ApplicationVM singleton. Outgoing frames go through one SerialCommManager, whose log
 * lines and received frames come back through AddTextLog and ComUpdateEventHandler. Replies are
 * matched to the last sent command through lastSentCmd, lastSentSubCmd and lastSendReplyRecieved
 * on the view model; OnApply sets these and the receive handler marks the reply. A one-shot
 * two-second timer started by OnApply reports a missing reply and sends any RJ45 change that was
 * deferred while it ran.
 */
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using static LEDDisplayManagement.ViewModel.ApplicationVM;

namespace LEDDisplayManagement
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : BasePopupWindow
    {
        /// <summary>
        /// Win32 window-style index and maximize-box bit, used with GetWindowLong and SetWindowLong
        /// in Window_Loaded to remove the maximize button.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;

        /// <summary>
        /// Fixed at 9600 baud, no parity, one stop bit and eight data bits in the constructor, and
        /// the same instance serves every open, write and close.
        /// </summary>
        private SerialCommManager _serialManager;
        /// <summary>
        /// Non-null only between an Apply and its tick two seconds later; whether it exists and is
        /// enabled decides if an RJ45 change must wait.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer dispatcherTimer;

        /// <summary>
        /// Set when the user accepts the RJ45 change while the timer is running, so that the tick
        /// sends the change once the reply window has closed.
        /// </summary>
        private bool sendChangeRJ45Cmd;

        // for importing the DLLs
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private CommandBuilder _commandBuilder = new CommandBuilder();

        public MainWindow()
        {
            InitializeComponent();

            DataContext = ApplicationVM.Instance;

            // Lets the view model scroll the log list after it adds items itself.
            ApplicationVM.Instance.ScrollToBottom = ScrollToBottom;

            _serialManager = new SerialCommManager("9600", "None", "One", "8");
            _serialManager.AddTextLog += AddTextLog;

            ShowInTaskbar = true;          

        }

        #region COM Port Event Handlers

        public void AddTextLog(LogType logType, string msg, System.Windows.Media.Brush color)
        {
            // Marshals to the UI thread because the log collection is bound to the list box and
            // the serial manager may raise this from another thread; Invoke waits until the item
            // is added.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Timestamp and device address are left empty, and only type, text and colour are
                // filled here.
                LogItem logItem = new LogItem()
                {
                    LogType = logType,
                    TimeStamp = string.Empty,
                    DeviceAddress = string.Empty,
                    Message = msg,
                    MessageColor = color
                };

                ApplicationVM.Instance.LogItemCollection.Add(logItem);
                // Moves the default view's current item to the new line, then scrolls it into
                // view.
                System.Windows.Data.CollectionViewSource.GetDefaultView(ApplicationVM.Instance.LogItemCollection).MoveCurrentTo(logItem);
                ScrollToBottom();
            });
        }

        public void ComUpdateEventHandler(byte[] recievedBuffer)
        {
            // Frames of seven bytes or fewer are ignored because index 6 is read. In both handled
            // commands, index 4 equal to 65 takes the success branch.
            if (recievedBuffer.Length > 6)
            {
                // Byte 5 holds the command code and byte 6 the sub-command.
                byte cmd = recievedBuffer[5];
                // Stays -1 for any command other than 0x1B, which keeps those frames from matching
                // a pending reply below.
                int subCmd = -1;
                switch (cmd)
                {
                    case 0x1B:
                        subCmd = recievedBuffer[6];
                        if (subCmd == 0x82)
                        {
                            // Runs on the UI thread because it shows dialogs, and Invoke holds the
                            // receiving thread until the user answers.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (recievedBuffer[4] == 65)
                                {
                                    LEDMessageBoxResult result = LEDMessageBox.Show("IP Setup is complete. Please change the connection type to RJ45 after checking the network connection to S-Box is available.", LEDMessageBoxType.ChangeType);
                                    if (result == LEDMessageBoxResult.Start)
                                    {
                                        // If the Apply timer is still running, the RJ45 command is
                                        // only flagged and is sent from the tick, so it does not
                                        // go out while that reply window is open.
                                        if (dispatcherTimer != null && dispatcherTimer.IsEnabled)
                                        {
                                            sendChangeRJ45Cmd = true;
                                        }
                                        else
                                        {
                                            SetConnTypeToRJ45(ApplicationVM.Instance.SetID);
                                        }
                                    }
                                }
                                else
                                {
                                    // Marks the reply as received so that the timer tick does not
                                    // show the same failure message a second time.
                                    ApplicationVM.Instance.lastSendReplyRecieved = true;
                                    LEDMessageBox.Show("Failed to apply the IP settings. Select Apply to retry.");
                                }                                
                            });
                        }
                        break;
                    // Handles the reply to the RJ45 change. On failure the user can resend the
                    // change, which starts another round of this same case.
                    case 0x1D: 
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (recievedBuffer[4] == 65)
                            {
                                LEDMessageBox.Show("The connection type has been successfully changed to RJ45. This tool will no longer work with S-Box.");
                            }
                            else
                            {
                                LEDMessageBoxResult result = LEDMessageBox.Show("Failed to change the connection type to RJ45. Do you want to retry?", LEDMessageBoxType.YesNo);
                                if (result == LEDMessageBoxResult.Yes)
                                {
                                    SetConnTypeToRJ45(ApplicationVM.Instance.SetID);
                                }
                            }
                        });
                        break;
                }

                // A reply counts only when the command matches and a sub-command was recorded. For
                // example, after OnApply (0x1B, 0x82), a frame with 0x1B and 0x82 at indices 5 and
                // 6 sets the flag, while a 0x1D frame cannot, because its subCmd stays -1.
                if (cmd == ApplicationVM.Instance.lastSentCmd && ApplicationVM.Instance.lastSentSubCmd != -1)
                {
                    if (subCmd == ApplicationVM.Instance.lastSentSubCmd)
                    {
                        ApplicationVM.Instance.lastSendReplyRecieved = true;
                    }
                }
            }
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new WindowInteropHelper((Window)sender).Handle;
            var value = GetWindowLong(hwnd, GWL_STYLE);
            // Clears only the maximize-box bit and keeps every other style bit.
            SetWindowLong(hwnd, GWL_STYLE, (int)(value & ~WS_MAXIMIZEBOX));

            // Port names are listed once, at load.
            string[] ArrayComPortsNames = SerialPort.GetPortNames();
            ObservableCollection<string> portItems = new ObservableCollection<string>();
            foreach (var item in ArrayComPortsNames)
            {
                portItems.Add(item);
            }
            cboSerialPorts.ItemsSource = portItems;
            cboSerialPorts.SelectedIndex = 0;

            // Received frames are wired here rather than in the constructor, so they reach
            // ComUpdateEventHandler only after the window has loaded.
            _serialManager.ComPortUpdateEvent += ComUpdateEventHandler;
        }

        private void OpenClick(object sender, RoutedEventArgs e)
        {
            // With no ports listed, SelectedItem would be null, so the click does nothing.
            if (cboSerialPorts.Items.Count == 0)
            {
                return;
            }

            // The same button toggles the port: it opens when closed and closes when open, with
            // ComStatus on the view model holding the state.
            if (!ApplicationVM.Instance.ComStatus)
            {
                ApplicationVM.Instance.ComStatus = _serialManager.OpenPort(cboSerialPorts.SelectedItem.ToString(), ApplicationVM.Instance.SetID);
                if (ApplicationVM.Instance.ComStatus)
                {
                    // Right after a successful open, a network-mode command built for the current
                    // SetID is sent.
                    _serialManager.WriteData(_commandBuilder.SetNetworkMode(ApplicationVM.Instance.SetID));
                }
            }
            else
            {
                _serialManager.ClosePort();
                ApplicationVM.Instance.ComStatus = false;
            }
        }

        private void OnApply(object sender, RoutedEventArgs e)
        {
            if (!_serialManager.GetPortStatus())
            {
                LEDMessageBox.Show("Open COM Port first.", LEDMessageBoxType.OK);
                return;
            }

            // Frame layout: header 0xAA, command 0x1B, SetID, 0x11, sub-command 0x82, then four
            // octets each of address, subnet, gateway and DNS at indices 5 to 20, and a checksum
            // at index 21. The value 0x11 (17) equals the count of bytes from index 4 through 20.
            byte[] bytes = new byte[22];
            bytes[0] = 0xAA;
            bytes[1] = 0x1B;
            bytes[2] = (byte)ApplicationVM.Instance.SetID;
            bytes[3] = 0x11;
            bytes[4] = 0x82;
            bytes[5] = string.IsNullOrEmpty(ApplicationVM.Instance.IPAddress.Octet1.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPAddress.Octet1;
            bytes[6] = string.IsNullOrEmpty(ApplicationVM.Instance.IPAddress.Octet2.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPAddress.Octet2;
            bytes[7] = string.IsNullOrEmpty(ApplicationVM.Instance.IPAddress.Octet3.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPAddress.Octet3;
            bytes[8] = string.IsNullOrEmpty(ApplicationVM.Instance.IPAddress.Octet4.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPAddress.Octet4;
            bytes[9] = string.IsNullOrEmpty(ApplicationVM.Instance.IPSubnet.Octet1.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPSubnet.Octet1;
            bytes[10] = string.IsNullOrEmpty(ApplicationVM.Instance.IPSubnet.Octet2.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPSubnet.Octet2;
            bytes[11] = string.IsNullOrEmpty(ApplicationVM.Instance.IPSubnet.Octet3.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPSubnet.Octet3;
            bytes[12] = string.IsNullOrEmpty(ApplicationVM.Instance.IPSubnet.Octet4.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPSubnet.Octet4;
            bytes[13] = string.IsNullOrEmpty(ApplicationVM.Instance.IPGateway.Octet1.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPGateway.Octet1;
            bytes[14] = string.IsNullOrEmpty(ApplicationVM.Instance.IPGateway.Octet2.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPGateway.Octet2;
            bytes[15] = string.IsNullOrEmpty(ApplicationVM.Instance.IPGateway.Octet3.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPGateway.Octet3;
            bytes[16] = string.IsNullOrEmpty(ApplicationVM.Instance.IPGateway.Octet4.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPGateway.Octet4;
            bytes[17] = string.IsNullOrEmpty(ApplicationVM.Instance.IPDNS.Octet1.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPDNS.Octet1;
            bytes[18] = string.IsNullOrEmpty(ApplicationVM.Instance.IPDNS.Octet2.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPDNS.Octet2;
            bytes[19] = string.IsNullOrEmpty(ApplicationVM.Instance.IPDNS.Octet3.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPDNS.Octet3;
            bytes[20] = string.IsNullOrEmpty(ApplicationVM.Instance.IPDNS.Octet4.ToString()) ? (byte)0x00 : (byte)ApplicationVM.Instance.IPDNS.Octet4;

            var checksum = bytes[1] + bytes[2] + bytes[3] + bytes[4]
                            + bytes[5] + bytes[6] + bytes[7] + bytes[8]
                            + bytes[9] + bytes[10] + bytes[11] + bytes[12]
                            + bytes[13] + bytes[14] + bytes[15] + bytes[16]
                            + bytes[17] + bytes[18] + bytes[19] + bytes[20];
            bytes[21] = (byte)checksum;

            // Recorded before writing, so that a reply arriving at once is already matched by
            // ComUpdateEventHandler.
            ApplicationVM.Instance.lastSentCmd = 0x1B;
            ApplicationVM.Instance.lastSentSubCmd = 0x82;
            ApplicationVM.Instance.lastSendReplyRecieved = false;

            _serialManager.WriteData(ConversionHelper.ByteToHex(bytes));

            // Only one timer exists at a time. Pressing Apply again before the tick resends the
            // frame but does not restart the two-second wait.
            if (dispatcherTimer == null)
            {
                dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
                dispatcherTimer.Tick += dispatcherTimer_Tick;
                dispatcherTimer.Interval = TimeSpan.FromSeconds(2);
                dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Fires once. It reports a missing reply, drops the timer so that the next Apply creates a
        /// fresh one, and then sends a deferred RJ45 change.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (!ApplicationVM.Instance.lastSendReplyRecieved)
            {
                LEDMessageBox.Show("Failed to apply the IP settings. Select Apply to retry.");
            }

            if (dispatcherTimer != null)
            {
                dispatcherTimer.Stop();
                dispatcherTimer = null;
            }

            // Checked after the timer is cleared, so a later RJ45 retry in the receive handler
            // does not see a running timer.
            if (sendChangeRJ45Cmd)
            {
                SetConnTypeToRJ45(ApplicationVM.Instance.SetID);
                sendChangeRJ45Cmd = false;
            }
        }

        private void SetConnTypeToRJ45(int id)
        {
            _serialManager.WriteData(_commandBuilder.SetConnTypeToRJ45(id));            
        }

        private void CloseDialog(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ScrollToBottom()
        {
            // The helper can return null, in which case scrolling is skipped.
            ScrollViewer scrollViewer = CommonHelper.GetScrollViewer(logListBox);
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToBottom();
            }
        }

        private void logListBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Both keys are read from the keyboard state, so the copy runs on a KeyDown while left
            // Ctrl and C are held together; the right Ctrl key does not count.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.C))
            {
                // Exceptions from the cast or the clipboard are caught and ignored, so the key
                // press then has no effect.
                try
                {
                    string content = string.Empty;
                    ListBox listView = (ListBox)sender;
                    if (listView != null)
                    {
                        // Each selected line's LogString is appended and followed by CRLF.
                        foreach (LogItem item in listView.SelectedItems)
                        {
                            content += item.LogString + "\r\n";
                        }
                        if (!string.IsNullOrEmpty(content) && !string.IsNullOrWhiteSpace(content))
                        {
                            Clipboard.SetText(content);
                        }
                    }
                }
                catch (Exception)
                {
                }

            }
        }
    }
}
