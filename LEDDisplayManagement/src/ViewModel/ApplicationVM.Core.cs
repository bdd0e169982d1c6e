/*
 * The application's single view-model: Instance creates it on first use, and its constructor
 * creates the sub view-models that live as long as the application (the dialog-owned ones are
 * set by their dialogs). It also holds the connection workers' shared state, the start page
 * and tab switching of the main window, and FillConnectionData, which builds an S-Box's device
 * tree from what the LED workflow wrapper reports.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using HostDiscoveryUtilityCLIWrapper;
    using LEDDisplayManagement.Dialogs;
    using LEDDisplayManagement.Helpers;

    internal partial class ApplicationVM : INotifyPropertyChanged
    {
        private static readonly object instanceLock = new object();
        private static ApplicationVM instance;

        private readonly ProgressBarConnectionVM progressBarConnectionVM = new ProgressBarConnectionVM();
        private ProgressBar progressBar;
        private ProgressBarConnection progressBarConnection;
        private int progressBarCount;
        private bool isGetNewData;
        private DeviceInfo lastSelectedDevice;
        private bool deviceTabVisible;
        private string setPassword = string.Empty;
        private string confirmPassword = string.Empty;
        private string currentPassword = string.Empty;

        /// <summary>
        /// Sets the static instance before any sub view-model is created. A sub view-model
        /// constructor that reads Instance on this thread then gets this object, still partly
        /// built, instead of starting a second construction. The lock in Instance is reentrant for
        /// the same thread, so it would not stop that second construction.
        /// </summary>
        private ApplicationVM()
        {
            instance = this;
            // Records the start time once, as year-month-day and 24-hour time text. The invariant
            // culture makes the text read the same under every system locale.
            lsmStartDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            this.MonitorWindowVM = new MonitorWindowVM();
            this.SupportVM = new SupportVM();
            this.TreeViewVM = new TreeViewVM();
            this.ViewPortVM = new ViewPortVM();
            this.GroupLayoutVM = new GroupLayoutVM();
            this.InformationVM = new InformationVM();
            this.ProgressBarVM = new ProgressBarVM();
            this.ConnectionFailVM = new ConnectionFailVM();
            this.ConnectToServerVM = new ConnectToServerVM();
            this.AutoBrightnessVM = new AutoBrightnessVM();
            this.MultipleABLVM = new MultipleABLVM();
            this.ClockSetVM = new ClockSetVM();
            this.DSTControlVM = new DSTControlVM();
            this.HolidayManagementVM = new HolidayManagementVM();
            this.ManualSettingsVM = new ManualSettingsVM();
            this.LocationVM = new LocationVM();
            this.MailAlertVM = new MailAlertVM();
            this.ExportPopupVM = new ExportPopupVM();
            this.DeviceGroupingVM = new DeviceGroupingVM();
            this.DiagnosticsInfoVM = new DiagnosticsInfoVM();
            this.MultiLinkHDRVM = new MultiLinkHDRVM();
            this.PillarSelectionVM = new PillarSelectionVM();
            this.ManagedHostFinder = new ManagedHostFinder();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Double-checked creation of the single instance. The first check skips the lock once the
        /// object exists, and the second check inside the lock makes two threads racing on first
        /// use build only one object.
        /// </summary>
        public static ApplicationVM Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        if (instance == null)
                        {
                            // The result is discarded because the constructor stores itself in
                            // instance.
                            new ApplicationVM();
                        }
                    }
                }

                return instance;
            }
        }

        public MonitorWindowVM MonitorWindowVM { get; }

        public SupportVM SupportVM { get; }

        public TreeViewVM TreeViewVM { get; }

        public ViewPortVM ViewPortVM { get; }

        public GroupLayoutVM GroupLayoutVM { get; }

        public InformationVM InformationVM { get; }

        public ProgressBarVM ProgressBarVM { get; }

        /// <summary>
        /// The backing field is created by its initializer, which runs before the constructor body,
        /// so this view-model exists before any sub view-model is built.
        /// </summary>
        public ProgressBarConnectionVM ProgressBarConnectionVM => progressBarConnectionVM;

        public ConnectionFailVM ConnectionFailVM { get; }

        public ConnectToServerVM ConnectToServerVM { get; }

        public AutoBrightnessVM AutoBrightnessVM { get; }

        public MultipleABLVM MultipleABLVM { get; }

        public ClockSetVM ClockSetVM { get; }

        public DSTControlVM DSTControlVM { get; }

        public HolidayManagementVM HolidayManagementVM { get; }

        public ManualSettingsVM ManualSettingsVM { get; }

        public LocationVM LocationVM { get; }

        public MailAlertVM MailAlertVM { get; }

        public ExportPopupVM ExportPopupVM { get; }

        public DeviceGroupingVM DeviceGroupingVM { get; }

        public DiagnosticsInfoVM DiagnosticsInfoVM { get; }

        public MultiLinkHDRVM MultiLinkHDRVM { get; }

        public PillarSelectionVM PillarSelectionVM { get; }

        /// <summary>
        /// These four setter-backed view-models stay null until something assigns them, so readers
        /// must allow for null.
        /// </summary>
        public GradationCalibrationVM GradationCalibrationVM { get; set; }

        public HdmiUHDColorVM HdmiUHDColorVM { get; set; }

        public LEDPictureSizeVM LEDPictureSizeVM { get; set; }

        public OSDVM OSDVM { get; set; }

        public ManagedHostFinder ManagedHostFinder { get; }

        public NewConnectionVM NewConnection { get; } = new NewConnectionVM();

        /// <summary>
        /// AddConnections starts one connection worker for each entry in this list.
        /// </summary>
        public ObservableCollection<NewConnectionVM> NewConnectionList { get; } = new ObservableCollection<NewConnectionVM>();

        public ObservableCollection<NewConnectionVM> NewSearchedConnectionList { get; } = new ObservableCollection<NewConnectionVM>();

        /// <summary>
        /// The cabinet last selected in a viewport; the information views show it.
        /// </summary>
        public DeviceInfo LastSelectedDevice
        {
            get => lastSelectedDevice;
            // Raises IsCabinetSelected as well, because that property is computed from this field
            // and has no setter of its own to announce changes. Both events are raised even when
            // the same value is set again.
            set
            {
                lastSelectedDevice = value;
                NotifyPropertyChanged(nameof(LastSelectedDevice));
                NotifyPropertyChanged(nameof(IsCabinetSelected));
            }
        }

        /// <summary>
        /// Whether a cabinet is selected; the information view's cabinet section, which acts on
        /// LastSelectedDevice, can be used only then.
        /// </summary>
        public bool IsCabinetSelected => lastSelectedDevice != null;

        public bool DeviceTabVisible
        {
            get => deviceTabVisible;
            set
            {
                deviceTabVisible = value;
                NotifyPropertyChanged(nameof(DeviceTabVisible));
            }
        }

        public bool ShowAdvancedSettings { get; set; }

        /// <summary>
        /// IsGetNewData and IsLoadingCompeleted raise no change notification, so a view bound to
        /// them does not update when they are set.
        /// </summary>
        public bool IsGetNewData { get => isGetNewData; set => isGetNewData = value; }

        public bool IsLoadingCompeleted { get; set; }

        public string LSMStartDateTime => lsmStartDateTime;

        public string SetPassword
        {
            get => setPassword;
            set
            {
                // A null value is stored as an empty string, so this getter and the other two
                // password getters never return null and the values can be compared directly.
                setPassword = value ?? string.Empty;
                NotifyPropertyChanged(nameof(SetPassword));
            }
        }

        public string ConfirmPassword
        {
            get => confirmPassword;
            set
            {
                confirmPassword = value ?? string.Empty;
                NotifyPropertyChanged(nameof(ConfirmPassword));
            }
        }

        public string CurrentPassword
        {
            get => currentPassword;
            set
            {
                currentPassword = value ?? string.Empty;
                NotifyPropertyChanged(nameof(CurrentPassword));
            }
        }

        /// <summary>
        /// Shows the main window panel named after the tab and hides the others. While the sign-in
        /// or sign-up page is shown, the toolbar and the device tree cannot be used; a Home or
        /// Device button is left checked only while its own page is shown, so a click on it always
        /// switches.
        /// </summary>
        public void ShowHideMainWindowTabs(MainWindowTabs mainWindowTab)
        {
            // Invoke runs the switch synchronously on the UI thread, so worker threads can call
            // this method. When there is no current Application, nothing happens.
            Application.Current?.Dispatcher.Invoke(() =>
            {
                Window mainWindow = Application.Current.MainWindow;
                if (mainWindow == null)
                {
                    return;
                }

                // Each enum value's name must match an element name in the main window. Values
                // without a matching element are skipped, and every matching panel except the
                // requested one is collapsed.
                foreach (MainWindowTabs tab in Enum.GetValues(typeof(MainWindowTabs)))
                {
                    if (mainWindow.FindName(tab.ToString()) is UIElement panel)
                    {
                        panel.Visibility = tab == mainWindowTab ? Visibility.Visible : Visibility.Collapsed;
                    }
                }

                if (mainWindow is MainWindow main)
                {
                    // The chained assignment gives the toolbar and the tree the same enabled
                    // state.
                    main.toolBar.IsEnabled = main.leftTree.IsEnabled = mainWindowTab != MainWindowTabs.SignInTab && mainWindowTab != MainWindowTabs.SignUpTab;
                    // For tabs other than Home and Device, shownButton is null and the toggle
                    // state is always refreshed. IsChecked is a nullable bool, so "!= true" also
                    // covers an unset state.
                    var shownButton = mainWindowTab == MainWindowTabs.HomeTab ? main.HomeButton : mainWindowTab == MainWindowTabs.DeviceTab ? main.DeviceButton : null;
                    if (shownButton?.IsChecked != true)
                    {
                        main.UpdateToggleButtonState();
                    }
                }
            });
        }

        /// <summary>
        /// Opens on the sign-in page when a password is in use (the sign-up page while none is
        /// stored yet); otherwise loads the stored connections, after which the main window picks
        /// its page.
        /// </summary>
        public void UpdateStartPage()
        {
            DataTable login = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetLoginData();
            // The login table may be null, empty, or missing a column. Each case falls back to no
            // password being used.
            bool hasRow = login != null && login.Rows.Count > 0;
            // A cell reads true only when its text parses as a boolean. "True" gives true, while
            // "1" or an empty cell fails TryParse and counts as false.
            bool usePassword = hasRow && login.Columns.Contains(AppConfigReader.UsePassword)
                && bool.TryParse(login.Rows[0][AppConfigReader.UsePassword].ToString(), out bool use) && use;
            // A missing column leaves the password empty, which leads to the sign-up page when a
            // password is in use.
            string password = hasRow && login.Columns.Contains(AppConfigReader.Password) ? login.Rows[0][AppConfigReader.Password].ToString() : string.Empty;

            if (usePassword)
            {
                this.ShowHideMainWindowTabs(string.IsNullOrEmpty(password) ? MainWindowTabs.SignUpTab : MainWindowTabs.SignInTab);
            }
            else
            {
                LoadConnectionsFromDB();
            }
        }

        /// <summary>
        /// Closes the S-Box sessions and the host finder when the application ends.
        /// </summary>
        public void UnInitialize()
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // ToList takes a snapshot, so the loop is not broken if the tree collection changes
            // while sessions close. Only the top-level S-Box entries are closed this way.
            foreach (DeviceInfo deviceInfoSBox in this.TreeViewVM.DeviceInfoCollection.ToList())
            {
                wrapper.UnInitializeConnection(deviceInfoSBox.IPAddress);
            }

            this.ManagedHostFinder.Uninitialize();
        }

        /// <summary>
        /// Connects every S-Box of the new connection list, one worker each, behind the
        /// connection progress dialog.
        /// </summary>
        public void AddConnections(string progressMessage)
        {
            // progressBarCount counts the workers started in this call. progressBarConnection is
            // the dialog that the worker handlers share.
            this.progressBarCount = 0;
            this.progressBarConnection = new ProgressBarConnection(progressMessage, true);
            // A snapshot of the list, so changes made to NewConnectionList while workers run do
            // not break this loop.
            foreach (NewConnectionVM connection in this.NewConnectionList.ToList())
            {
                // Disposing the worker at the end of this block does not cancel its work, which
                // has already been queued to run on a thread-pool thread.
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += this.bgworker_AddConnections_DoWork;
                    bgworker.RunWorkerCompleted += this.bgworker_Connection_RunWorkerCompleted;
                    // The connection is passed as the worker argument, so DoWork reads it from its
                    // event arguments rather than from the list.
                    bgworker.RunWorkerAsync(connection);
                    this.progressBarCount++;
                }
            }

            // With an empty connection list no worker starts, and the dialog is not shown.
            if (this.progressBarCount > 0)
            {
                this.progressBarConnection.ShowProgress();
            }
        }

        public void RefreshInformationView()
        {
            // An empty property name tells WPF bindings that every property of this object may
            // have changed.
            this.NotifyPropertyChanged(string.Empty);
            this.InformationVM.NotifyUI();
        }

        /// <summary>
        /// Builds the device tree of the S-Box at ipAddress from the wrapper's data: its cabinet
        /// groups, IG cards and cabinets, then all their values (RefreshConnectionData). The tree
        /// it replaces, if any, hands on what the user set on it: group, location and selections.
        /// </summary>
        public DeviceInfo FillConnectionData(string ipAddress, DeviceInfo deviceInfoSBoxOld)
        {
            // The wrapper is the only data source. The old tree supplies only values the user set
            // or that the wrapper leaves empty.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            ManagedSBoxData sboxData = wrapper.GetSBoxData(ipAddress);
            // The old name is kept only when the wrapper reports an empty one. The old model type
            // is kept whenever an old tree exists, even if the wrapper reports a different one.
            DeviceInfo deviceInfoSBox = new DeviceInfo
            {
                IPAddress = ipAddress,
                Name = string.IsNullOrEmpty(sboxData.Name) && deviceInfoSBoxOld != null ? deviceInfoSBoxOld.Name : sboxData.Name,
                ModelType = deviceInfoSBoxOld != null ? deviceInfoSBoxOld.ModelType : (ModelType)sboxData.ModelType,
                PathType = sboxData.PathType,
                RedunIPAddress = sboxData.RedunIPAddress,
                CabinetCount = sboxData.CabinetCount,
                SetId = sboxData.SetId,
                StartRange = sboxData.StartRange,
                EndRange = sboxData.EndRange,
                ModuleRowCount = sboxData.RowCount,
                ModuleColumnCount = sboxData.ColumnCount,
                HSMInfoProcessingPath = sboxData.HSMInfoProcessingPath,
                TemperatureCompensation = sboxData.TemperatureCompensation,
                LED3DSettingSupported = sboxData.LED3DSettingSupported,
                LEDBrightnessSettingSupported = sboxData.LEDBrightnessSettingSupported,
                UseIGIP = sboxData.IGIPSupported,
                NotifyLightSensorError = sboxData.NotifyLightSensorError,
            };
            // The PIN is set after the initializer, through the device's PIN helper.
            deviceInfoSBox.PINHelper.PIN = sboxData.PIN;
            // These values are copied before the cabinet groups are built, because each group
            // takes its GroupName from deviceInfoSBox.
            if (deviceInfoSBoxOld != null)
            {
                deviceInfoSBox.GroupName = deviceInfoSBoxOld.GroupName;
                deviceInfoSBox.Location = deviceInfoSBoxOld.Location;
                deviceInfoSBox.IsSelectedForAutoBrightness = deviceInfoSBoxOld.IsSelectedForAutoBrightness;
                deviceInfoSBox.IsSelectedForMultipleABL = deviceInfoSBoxOld.IsSelectedForMultipleABL;
                deviceInfoSBox.ZoomFactorVP = deviceInfoSBoxOld.ZoomFactorVP;
            }

            // Only for these two model types are ports paired. An odd port index is the back side,
            // so ports 0, 1, 2 and 3 become Front, Back, Front and Back; every other model has
            // only front ports.
            bool pairedPorts = deviceInfoSBox.ModelType == ModelType.WithCabinetIP8K || deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KPILLAR;
            // Sorting by port index puts SubDevices in port order. That order decides which group
            // FirstOrDefault finds when IG cards are matched below.
            foreach (ManagedZoneCardData zoneCardData in wrapper.GetZoneCardDataCollection(ipAddress).OrderBy(x => x.PortIndex))
            {
                // A previous group is matched by IP address. A match keeps its layout index and
                // zoom, and a new group starts at layout index = port index with zoom 1.
                DeviceInfo deviceInfoOld = deviceInfoSBoxOld?.SubDevices.FirstOrDefault(x => x.IPAddress == zoneCardData.IPAddress);
                DeviceInfo deviceInfoCabinetGroup = new DeviceInfo
                {
                    IPAddressParent = ipAddress,
                    IPAddress = zoneCardData.IPAddress,
                    Name = zoneCardData.Name,
                    ModelType = deviceInfoSBox.ModelType,
                    GroupName = deviceInfoSBox.GroupName,
                    PortIndex = zoneCardData.PortIndex,
                    PortType = pairedPorts && zoneCardData.PortIndex % 2 == 1 ? PortType.Back : PortType.Front,
                    LayoutIndex = deviceInfoOld != null ? deviceInfoOld.LayoutIndex : zoneCardData.PortIndex,
                    ZoomFactorVP = deviceInfoOld != null ? deviceInfoOld.ZoomFactorVP : 1,
                };
                deviceInfoSBox.SubDevices.Add(deviceInfoCabinetGroup);
            }

            foreach (ManagedIGCardData igCardData in wrapper.GetIGCardDataCollection(ipAddress))
            {
                DeviceInfo deviceInfoIGCard = new DeviceInfo { IPAddressParent = ipAddress, IPAddress = igCardData.IPAddress, Name = igCardData.Name, ModelType = deviceInfoSBox.ModelType, PortIndex = igCardData.PortIndex, SetId = igCardData.SetId };
                deviceInfoSBox.SubDevicesIG.Add(deviceInfoIGCard);
                // This runs after the group loop, so the groups already exist. An IG card is
                // linked to the first group on its port; if no group matches, the card is still
                // listed in SubDevicesIG, but no group gets its address.
                DeviceInfo deviceInfoCabinetGroup = deviceInfoSBox.SubDevices.FirstOrDefault(x => x.PortIndex == igCardData.PortIndex);
                if (deviceInfoCabinetGroup != null)
                {
                    deviceInfoCabinetGroup.IGIPAddress = igCardData.IPAddress;
                }
            }

            foreach (ManagedCabinetData cabinetData in wrapper.GetCabinetDataCollection(ipAddress))
            {
                // On a Tizen S-Box, a cabinet goes under the group whose IP address equals the
                // cabinet's own. Otherwise it goes directly under the S-Box. A Tizen cabinet with
                // no matching group is left out of the tree.
                DeviceInfo parent = deviceInfoSBox.IsTizenSBox ? deviceInfoSBox.SubDevices.FirstOrDefault(x => x.IPAddress == cabinetData.IPAddress) : deviceInfoSBox;
                if (parent == null)
                {
                    continue;
                }

                DeviceInfo deviceInfoCabinet = new DeviceInfo
                {
                    IPAddressParent = ipAddress,
                    IPAddress = cabinetData.IPAddress,
                    ZoneId = cabinetData.ZoneId,
                    SetId = cabinetData.SetId,
                    PortIndex = cabinetData.PortIndex,
                    RedunPortIndex = cabinetData.RedunPortIndex,
                    RedunIPAddress = cabinetData.RedunIPAddress,
                    PowerStatus = cabinetData.IsPowerOn,
                    VideoPath = cabinetData.VideoPath,
                    DynamicPeaking = cabinetData.DynamicPeaking,
                    LEDBrightnessSettingSupported = cabinetData.LEDBrightnessSettingSupported,
                };
                // Like the S-Box, each cabinet receives its PIN through its PIN helper after
                // construction.
                deviceInfoCabinet.PINHelper.PIN = cabinetData.PIN;
                parent.SubDevices.Add(deviceInfoCabinet);
            }

            // This fills in the values of the complete tree, so it must run after all three loops
            // have added their devices.
            this.RefreshConnectionData(ipAddress, false, false, deviceInfoSBox);
            return deviceInfoSBox;
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional call avoids an exception when no view has subscribed.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
