/*
 * Code-behind for a WPF control that shows one sending box, finds it again from the IP address in
 * tbSBoxIPAddress, and turns its buttons into calls on ApplicationVM, DeviceInfoHelper and the
 * LEDWorkflowCLIWrapper singleton. When the control becomes visible it builds the list of cabinet
 * groups for the items controls, choosing a port order from the model type. The video path buttons
 * start BackgroundWorker batches whose work runs off the UI thread. The progressBar and
 * progressBarCount fields are shared by every batch: a non-null progressBar blocks a second batch,
 * each started worker adds one to the count, and bgworker_WorkCompleted subtracts one and ends the
 * batch at zero or below. The deviceInfoSBox field is written by the click handlers and read by
 * the show worker, so a batch relies on it not being changed while the batch runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.MessageBox;
using LEDDisplayManagement.ViewModel;
using LEDWorkflowCLIWrapper;
using Action = System.Action;
using ProgressBar = LEDDisplayManagement.Dialogs.ProgressBar;

namespace LEDDisplayManagement.UserControls
{
    /// <summary>
    /// Interaction logic for HomeDevice.xaml
    /// </summary>
    public partial class HomeDevice : UserControl
    {
        /// <summary>
        /// Non-null from the moment a video path click handler starts a batch until
        /// bgworker_WorkCompleted closes it; every batch handler except Hide checks it for null
        /// before starting, so only one batch runs at a time.
        /// </summary>
        ProgressBar progressBar;
        /// <summary>
        /// Number of workers in the current batch that have not yet reported completion. Each
        /// RunWorkerAsync call adds one and each RunWorkerCompleted subtracts one. The batch ends
        /// when the count drops to zero or below.
        /// </summary>
        int progressBarCount;

        /// <summary>
        /// S-box of the latest video path click, looked up from tbSBoxIPAddress.
        /// bgworker_VideoPathShow_DoWork reads it from the worker thread and also reassigns it.
        /// Several methods declare a local with the same name, and the local hides this field
        /// inside them.
        /// </summary>
        DeviceInfo deviceInfoSBox;
        public HomeDevice()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Works only on the change to visible, and uses this control's IsVisible rather than the
        /// sender's. It expects SingleSBox.DataContext to hold a DeviceInfo, shows that device's
        /// output resolution, and then binds the matching tree-view entry's cabinet groups to one
        /// of the two items controls.
        /// </summary>
        private void SingleSBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                DeviceInfo deviceInfo = this.SingleSBox.DataContext as DeviceInfo;

                // Each resolution type maps to a fixed pixel size, and any value the switch does
                // not list falls back to 1920x1080, the same size as FHD.
                int resX = 0, resY = 0;
                switch ((DeviceInfo.DeviceOutputResolutionTypes)(deviceInfo.DeviceOutputResolution))
                {
                    case DeviceInfo.DeviceOutputResolutionTypes.FHD:
                        resX = 1920;
                        resY = 1080;
                        break;
                    case DeviceInfo.DeviceOutputResolutionTypes.UHD_4K:
                        resX = 3840;
                        resY = 2160;
                        break;
                    case DeviceInfo.DeviceOutputResolutionTypes.EightK:
                        resX = 7680;
                        resY = 4320;
                        break;
                    default:
                        {
                            resX = 1920;
                            resY = 1080;

                        }
                        break;
                }
                // Pivot swaps width and height, so UHD_4K in pivot mode is shown as "2160x3840"
                // and in normal mode as "3840x2160".
                tbRes.Text = deviceInfo.IsPivot ? string.Format("{0}x{1}", resY, resX) : string.Format("{0}x{1}", resX, resY);

                // The DataContext object only supplies the IP address. The items come from the
                // entry in TreeViewVM.DeviceInfoCollection with the same IPAddress, and the break
                // at the end stops at the first match.
                foreach (DeviceInfo sbox in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection)
                {
                    if (sbox.IPAddress == deviceInfo.IPAddress)
                    {
                        // Tizen boxes get newly built group objects shown in itemControlTizen.
                        // Other boxes bind their existing SubDevices list to itemControl
                        // unchanged.
                        if (sbox.IsTizenSBox)
                        {
                            // The order in which groups appear, picked by ModelType and for some
                            // models by ModelCode or IGOrder. The branches below compare these
                            // values with PortIndex or with LayoutIndex, depending on the branch.
                            int[] layoutIndexes = null;

                            if (sbox.ModelType == ModelType.WithCabinetIPUHD)
                            {
                                // eSendBoxT65 keeps the ports in sequence, and other UHD cabinet
                                // boxes swap the middle two, giving 0, 2, 1, 3.
                                if (sbox.ModelCode == ModelCode.eSendBoxT65)
                                    layoutIndexes = new int[] { 0, 1, 2, 3 };
                                else
                                    layoutIndexes = new int[] { 0, 2, 1, 3 };
                            }
                            else if (sbox.ModelType == ModelType.WithCabinetIP8KTWL)
                            {
                                layoutIndexes = new int[] { 2, 3, 6, 7, 0, 1, 4, 5 };
                            }
                            else if (sbox.ModelType == ModelType.WithCabinetIP8K)
                            {
                                // IGOrder picks which of the two eight-entry orders is used. The
                                // same flag picks between the two four-entry pillar orders below.
                                if (sbox.IGOrder)
                                    layoutIndexes = new int[] { 0, 4, 8, 12, 2, 6, 10, 14 };
                                else
                                    layoutIndexes = new int[] { 0, 2, 8, 10, 4, 6, 12, 14 };
                            }
                            else if (sbox.ModelType == ModelType.WithCabinetIP4KPILLAR)
                            {
                                if (sbox.IGOrder)
                                    layoutIndexes = new int[] { 0, 4, 2, 6 };
                                else
                                    layoutIndexes = new int[] { 0, 2, 4, 6 };
                            }
                            else if (sbox.ModelType == ModelType.WithCabinetIPAllInOne)
                            {
                                layoutIndexes = new int[] { 3, 2, 1, 0 };
                            }
                            else if (sbox.ModelType == ModelType.WithCabinetIP4KOutdoor ||
                                     sbox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                            {
                                layoutIndexes = new int[] { 0, 1, 2, 3 };
                            }
                            else {
                                // Any model not listed gets a one-element array holding 0, so
                                // exactly one group with index 0 is built.
                                layoutIndexes = new int[1];
                            }

                            // Each new DeviceInfo acts as a display group carrying PortIndex and
                            // IPAddressParent. Its SubDevices are filled by AddRange from the
                            // sending box's existing groups, so the cabinets listed are the same
                            // objects held in the tree.
                            List<DeviceInfo> deviceInfoCollection = new List<DeviceInfo>();

                            // Pillar layouts fold the array into pairs: outer i runs over the
                            // first half, and inner j takes i, i+2 and so on. With {0, 2, 4, 6},
                            // group 0 collects ports 0 and 4 (plus back ports 1 and 5) and group 1
                            // collects ports 2 and 6 (plus 3 and 7). With {0, 4, 2, 6}, group 0
                            // has PortIndex 0 and collects ports 0 and 2, and group 1 has
                            // PortIndex 4 and collects ports 4 and 6.
                            if (sbox.ModelType == ModelType.WithCabinetIP4KPILLAR)
                            {
                                for (int i = 0; i < layoutIndexes.Count() / 2; i++)
                                {
                                    DeviceInfo deviceInfoCabinetGroupFwd = new DeviceInfo
                                    {
                                        PortIndex = layoutIndexes[i],
                                        IPAddressParent = sbox.IPAddress
                                    };
                                    if (deviceInfoCabinetGroupFwd != null)
                                    {
                                        for (int j = i; j < layoutIndexes.Count(); j += 2)
                                        {
                                            int layoutIndex = layoutIndexes[j];
                                            // The main match needs only PortIndex, of any
                                            // PortType. The next lookup accepts only a
                                            // PortType.Back group at PortIndex + 1, so a back port
                                            // is added after its front port within the group.
                                            DeviceInfo deviceInfoCabinetGroup = sbox.SubDevices.FirstOrDefault(x => x.PortIndex == layoutIndex);
                                            if (deviceInfoCabinetGroup != null)
                                                deviceInfoCabinetGroupFwd.SubDevices.AddRange(deviceInfoCabinetGroup.SubDevices);

                                            DeviceInfo deviceInfoCabinetGroupBack = sbox.SubDevices.FirstOrDefault(x => x.PortIndex == layoutIndex + 1 && x.PortType == PortType.Back);
                                            if (deviceInfoCabinetGroupBack != null)
                                                deviceInfoCabinetGroupFwd.SubDevices.AddRange(deviceInfoCabinetGroupBack.SubDevices);
                                        }

                                        deviceInfoCollection.Add(deviceInfoCabinetGroupFwd);
                                    }
                                }
                            }
                            else if (sbox.ModelNameSeries == ModelNameSeries.eCX4B && sbox.PathType == PathTypeConst.HYBRID)
                            {
                                for (int i = 0; i < layoutIndexes.Count(); i++)
                                {
                                    DeviceInfo deviceInfoCabinetGroupFwd = new DeviceInfo
                                    {
                                        PortIndex = layoutIndexes[i],
                                        IPAddressParent = sbox.IPAddress
                                    };
                                    if (deviceInfoCabinetGroupFwd != null)
                                    {
                                        int layoutIndex = layoutIndexes[i];

                                        DeviceInfo deviceInfoCabinetGroupAlive = sbox.SubDevices.FirstOrDefault(x => x.PortIndex == layoutIndex && x.PathType == PathTypeConst.FORWARD);
                                        // If no FORWARD group exists at this port, the redundant
                                        // lookup is skipped too, and the empty group is still
                                        // added so that every layout index keeps a slot.
                                        if (deviceInfoCabinetGroupAlive != null)
                                        {
                                            deviceInfoCabinetGroupFwd.SubDevices.AddRange(
                                                 deviceInfoCabinetGroupAlive.SubDevices.Where(x => x.AliveStatus));

                                            DeviceInfo deviceInfoCabinetGroupRedun = sbox.SubDevices.FirstOrDefault(x =>x.IPAddress==deviceInfoCabinetGroupAlive.RedunIPAddress);
                                            if (deviceInfoCabinetGroupRedun != null)
                                                deviceInfoCabinetGroupFwd.SubDevices.AddRange(
                                                    deviceInfoCabinetGroupRedun.SubDevices.Where(x => x.AliveStatus));
                                        }

                                        deviceInfoCollection.Add(deviceInfoCabinetGroupFwd);
                                    }
                                }
                            }
                            else
                            {
                                // Unlike the two branches above, this branch matches existing
                                // groups by LayoutIndex, and it pairs a Back group at LayoutIndex
                                // + 1 with each front group.
                                foreach (int i in layoutIndexes)
                                {
                                    int layoutIndex = i;
                                    DeviceInfo deviceInfoCabinetGroup = new DeviceInfo
                                    {
                                        PortIndex = layoutIndex,
                                        IPAddressParent = sbox.IPAddress
                                    };
                                    if (deviceInfoCabinetGroup != null)
                                    {
                                        DeviceInfo deviceInfoCabinetGroupFwd = sbox.SubDevices.FirstOrDefault(x => x.LayoutIndex == layoutIndex);
                                        if (deviceInfoCabinetGroupFwd != null)
                                            deviceInfoCabinetGroup.SubDevices.AddRange(deviceInfoCabinetGroupFwd.SubDevices);

                                        DeviceInfo deviceInfoCabinetGroupBack = sbox.SubDevices.FirstOrDefault(x => x.LayoutIndex == layoutIndex + 1 && x.PortType == PortType.Back);
                                        if (deviceInfoCabinetGroupBack != null)
                                            deviceInfoCabinetGroup.SubDevices.AddRange(deviceInfoCabinetGroupBack.SubDevices);

                                        // AllInOne uses the order {3, 2, 1, 0} and keeps only
                                        // indexes below SubdevicesColumnCount, at most that many.
                                        // With a column count of 2, indexes 3 and 2 are skipped
                                        // and 1 then 0 are added, so the display order is 1, 0.
                                        if (sbox.ModelType == ModelType.WithCabinetIPAllInOne)
                                        {
                                            if (layoutIndex < sbox.SubdevicesColumnCount && deviceInfoCollection.Count() < sbox.SubdevicesColumnCount)
                                                deviceInfoCollection.Add(deviceInfoCabinetGroup);
                                        }
                                        else
                                            deviceInfoCollection.Add(deviceInfoCabinetGroup);
                                    }
                                }
                            }

                            // Clearing ItemsSource before assigning the new list regenerates the
                            // item containers. UpdateLayout then runs measure and arrange at once,
                            // so the new items are laid out before the handler returns.
                            itemControlTizen.ItemsSource = null;
                            itemControlTizen.ItemsSource = deviceInfoCollection;
                            itemControlTizen.UpdateLayout();
                        }
                        else
                        {
                            // itemControl may be given the same SubDevices list object it already
                            // shows. Assigning null first makes the control rebuild its items,
                            // which a plain reassignment of the same reference would not.
                            itemControl.ItemsSource = null;
                            itemControl.ItemsSource = sbox.SubDevices;
                            itemControl.UpdateLayout();
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Marks the Home tab as the parent tab for layout editing, then hands the DeviceInfo found
        /// for the shown IP address to the import routine.
        /// </summary>
        private void button_Import_Click(object sender, RoutedEventArgs e)
        {
            ApplicationVM.Instance.ViewPortVM.EditLayoutParentTab = MainWindowTabs.HomeTab;
            ImportExportSBoxSettingVM.ImportSettingsData(
                DeviceInfoHelper.GetDeviceInfo(tbSBoxIPAddress.Text));
        }

        /// <summary>
        /// Exports the settings of the DeviceInfo found for the IP address shown in the text box.
        /// </summary>
        private void button_Export_Click(object sender, RoutedEventArgs e)
        {
            ImportExportSBoxSettingVM.ExportSettingsData(
                    DeviceInfoHelper.GetDeviceInfo(tbSBoxIPAddress.Text));
        }

        /// <summary>
        /// Asks a Yes/No question built from localized string 1042 and the device name.
        /// DeleteConnection runs only when the device is found and the answer is Yes, so an unknown
        /// IP address does nothing.
        /// </summary>
        private void button_Delete_Click(object sender, RoutedEventArgs e)
        {
            DeviceInfo deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(tbSBoxIPAddress.Text);
            if (deviceInfoSBox != null && LEDMessageBox.Show(string.Format(CultureInfo.InvariantCulture, LanguageHelper.GetString(1042), deviceInfoSBox.Name), LEDMessageBoxType.YesNo) == LEDMessageBoxResult.Yes)
            {
                ApplicationVM.Instance.DeleteConnection(deviceInfoSBox);
            }
        }

        /// <summary>
        /// Selects the shown box and opens it for editing. Outdoor fascia and all-in-one models get
        /// the modal EditConnection dialog, and every other model enters edit-layout mode on the
        /// Device tab.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            DeviceInfo deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(tbSBoxIPAddress.Text);
            if (deviceInfoSBox != null)
            {
                // While edit-layout mode allows drag and drop, switching to a different box first
                // reverts the layout data being edited for the box currently in the viewport.
                // Editing the box already shown keeps its pending changes.
                if (ApplicationVM.Instance.ViewPortVM.EditLayoutMode && ApplicationVM.Instance.ViewPortVM.DragdropAllowed)
                {
                    if (deviceInfoSBox.IPAddress != ApplicationVM.Instance.ViewPortVM.CurrentViewportIPAddress)
                        ApplicationVM.Instance.ViewPortVM.RevertLayoutData();
                }

                deviceInfoSBox.IsSelectedInTreeView = true;
                // A Tizen box with at least one group points the viewport at its first group's IP
                // address and clears IsTizenSBoxSelected. A Tizen box with no groups, and any
                // other box, uses the box's own address.
                if (deviceInfoSBox.IsTizenSBox && deviceInfoSBox.SubDevices.Count > 0)
                {
                    ApplicationVM.Instance.TreeViewVM.IsTizenSBoxSelected = false;
                    ApplicationVM.Instance.ViewPortVM.UpdateViewport(deviceInfoSBox.SubDevices[0].IPAddress);
                }
                else
                {
                    ApplicationVM.Instance.ViewPortVM.UpdateViewport(deviceInfoSBox.IPAddress);
                }

            }
            // This second null check makes every step below skip an unknown IP address, because
            // the block above only covers the selection and viewport steps.
            if (deviceInfoSBox == null)
                return;
            ApplicationVM.Instance.ViewPortVM.EditLayoutParentTab = MainWindowTabs.HomeTab;
            if(deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia ||
                deviceInfoSBox.ModelType == ModelType.WithCabinetIPAllInOne)
            {
                // The dialog is built from DeviceInfoHelper.CurrentSBox, not from the local
                // lookup. It is centered on the main window, and ShowDialog blocks until it is
                // closed.
                EditConnection ec = new Dialogs.EditConnection(DeviceInfoHelper.CurrentSBox);
                ec.Owner = Application.Current.MainWindow;
                ec.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                ec.ShowDialog();
            }
            else
            {
                ApplicationVM.Instance.ViewPortVM.OpenEditLayoutMode();
                ApplicationVM.Instance.ShowHideMainWindowTabs(MainWindowTabs.DeviceTab);
            }
        }

        /// <summary>
        /// Sets the home tab's MouseOverChildDataGrid only when the grid's first ScrollViewer
        /// currently shows its vertical scrollbar. A grid with no scrollbar, or no ScrollViewer,
        /// leaves the flag unchanged.
        /// </summary>
        private void dataGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            ScrollViewer scrollViewer = CommonHelper.GetFirstChildOfType<ScrollViewer>(sender as DependencyObject);
            if (scrollViewer != null)
            {
                if (scrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
                {
                    ((MainWindow)((App)Application.Current).MainWindow).homeTab.MouseOverChildDataGrid = true;
                }
            }
        }

        /// <summary>
        /// Clears the flag on every leave, whether or not the enter handler set it.
        /// </summary>
        private void dataGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            ((MainWindow)((App)Application.Current).MainWindow).homeTab.MouseOverChildDataGrid = false;
        }

        /// <summary>
        /// Refreshes the box together with its DeviceInfoSibling when it has one, in one
        /// RefreshConnection call with false as the first argument. An unknown IP address does
        /// nothing.
        /// </summary>
        private void ButtonRefresh_Click(object sender, RoutedEventArgs e)
        {
            DeviceInfo deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(tbSBoxIPAddress.Text);
            if (deviceInfoSBox != null)
            {
                List<DeviceInfo> deviceInfoSBoxCollection = new List<DeviceInfo> { deviceInfoSBox };
                if (deviceInfoSBox.DeviceInfoSibling != null)
                    deviceInfoSBoxCollection.Add(deviceInfoSBox.DeviceInfoSibling);
                ApplicationVM.Instance.SupportVM.RefreshConnection(false, deviceInfoSBoxCollection);
            }
        }

        /// <summary>
        /// Navigates from a fault entry to its cabinet group. The clicked button's DataContext must
        /// be a DeviceFaultItem whose IPAddress resolves to a device; otherwise nothing happens.
        /// Screen-layout view mode is always switched off before the group is selected and the
        /// Device tab is shown.
        /// </summary>
        private void ButtonFaultLink_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                DeviceFaultItem cabinetFaultItem = button.DataContext as DeviceFaultItem;
                if (cabinetFaultItem != null)
                {
                    DeviceInfo deviceInfoCabinetGroup = DeviceInfoHelper.GetDeviceInfo(cabinetFaultItem.IPAddress);
                    if (deviceInfoCabinetGroup != null)
                    {
                        ApplicationVM.Instance.ViewPortVM.ViewPortViewModeScreenLayout = false;

                        // Only a LinkID above 1 changes the view mode. For example, LinkID 2 sets
                        // ViewPortViewMode to 2 on the group and on every cabinet in it, and then
                        // notifies the diagnostics and viewport view models. LinkID 0 or 1 only
                        // selects the group and switches tabs.
                        if (cabinetFaultItem.LinkID > 1)
                        {
                            deviceInfoCabinetGroup.ViewPortViewMode = cabinetFaultItem.LinkID;
                            deviceInfoCabinetGroup.SubDevices.ForEach(delegate(DeviceInfo x)
                            {
                                x.ViewPortViewMode = cabinetFaultItem.LinkID;
                            });

                            ApplicationVM.Instance.DiagnosticsInfoVM.NotifyUICG();
                            ApplicationVM.Instance.ViewPortVM.NotifyViewportViewModeChanged();
                        }
                        deviceInfoCabinetGroup.IsSelectedInTreeView = true;
                        ApplicationVM.Instance.ShowHideMainWindowTabs(MainWindowTabs.DeviceTab);
                    }
                }
            }
        }

        
        /// <summary>
        /// Raised by bgworker_WorkCompleted once, when the last worker of a batch has finished, and
        /// before the progress bar is closed.
        /// </summary>
        public event EventHandler OnSetVideoPath;
        /// <summary>
        /// Normal mode starts one worker per cabinet group, each with the argument list {0, group},
        /// so every group is set in parallel. A box with no groups leaves the count at 0, and the
        /// progress bar is dropped without ever being shown.
        /// </summary>
        private void button_VideoPathNormal_Click(object sender, RoutedEventArgs e)
        {
            deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(tbSBoxIPAddress.Text);

            if (deviceInfoSBox != null && progressBar == null)
            {
                // RunWorkerAsync returns at once. This handler and the completion events both run
                // on the UI thread, so no completion can subtract from progressBarCount before
                // every worker has been counted and this handler has returned.
                progressBar = new ProgressBar(LanguageHelper.GetString("Setting.Label.SettingDevice"));
                progressBarCount = 0;

                if (progressBar != null)
                {
                    foreach (DeviceInfo deviceInfoCabinetGroup in deviceInfoSBox.SubDevices)
                    {
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            bgworker.DoWork += bgworker_VideoPath_DoWork;
                            bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                            List<object> list = new List<object>() { 0, deviceInfoCabinetGroup };
                            bgworker.RunWorkerAsync(list);
                            progressBarCount++;
                        }
                    }

                    // The bar is shown only when at least one worker was started. Setting it back
                    // to null otherwise lets the next click start a new batch.
                    if (progressBarCount > 0)
                        progressBar.ShowProgress();
                    else
                        progressBar = null;
                }
            }
        }

        /// <summary>
        /// Forward mode sends the value 1. Outdoor and outdoor-fascia boxes get one worker per
        /// FORWARD group plus one per REVERSE group's sibling, and a REVERSE group without a
        /// sibling is skipped. Every other model gets a single worker that receives the box itself
        /// in place of a group.
        /// </summary>
        private void button_VideoPathForward_Click(object sender, RoutedEventArgs e)
        {
            deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(tbSBoxIPAddress.Text);
            if (deviceInfoSBox != null && progressBar == null)
            {
                progressBar = new ProgressBar(LanguageHelper.GetString("Setting.Label.SettingDevice"));
                progressBarCount = 0;

                if (progressBar != null)
                {
                    if (deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoor || 
                        deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                    {
                        foreach (DeviceInfo deviceInfoCabinetGroup in deviceInfoSBox.SubDevices)
                        {
                            if (deviceInfoCabinetGroup.PathType == PathTypeConst.FORWARD)
                            {
                                using (BackgroundWorker bgworker = new BackgroundWorker())
                                {
                                    bgworker.DoWork += bgworker_VideoPath_DoWork;
                                    bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                    List<object> list = new List<object>() { 1, deviceInfoCabinetGroup };
                                    bgworker.RunWorkerAsync(list);
                                    progressBarCount++;
                                }
                            }
                            else if (deviceInfoCabinetGroup.PathType == PathTypeConst.REVERSE)
                            {
                                // For a REVERSE group the worker targets its sibling, not the
                                // group itself. Groups with any other PathType start no worker.
                                DeviceInfo deviceInfoCabinetGroupSibling = deviceInfoCabinetGroup.DeviceInfoSibling;
                                if (deviceInfoCabinetGroupSibling != null)
                                {
                                    using (BackgroundWorker bgworker = new BackgroundWorker())
                                    {
                                        bgworker.DoWork += bgworker_VideoPath_DoWork;
                                        bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                        List<object> list = new List<object>() { 1, deviceInfoCabinetGroupSibling };
                                        bgworker.RunWorkerAsync(list);
                                        progressBarCount++;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            bgworker.DoWork += bgworker_VideoPath_DoWork;
                            bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                            List<object> list = new List<object>() { 1, deviceInfoSBox };
                            bgworker.RunWorkerAsync(list);
                            progressBarCount++;
                        }
                    }

                    if (progressBarCount > 0)
                        progressBar.ShowProgress();
                    else
                        progressBar = null;
                }
            }
        }

        /// <summary>
        /// Mirror of the Forward handler that sends the value 2. For outdoor boxes, REVERSE groups
        /// are set directly and FORWARD groups through their sibling. Every other model again
        /// passes the box itself to a single worker.
        /// </summary>
        private void button_VideoPathBackward_Click(object sender, RoutedEventArgs e)
        {
            deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(tbSBoxIPAddress.Text);
            if (deviceInfoSBox != null && progressBar == null)
            {
                progressBar = new ProgressBar(LanguageHelper.GetString("Setting.Label.SettingDevice"));
                progressBarCount = 0;

                if (progressBar != null)
                {
                    if (deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoor ||
                        deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                    {
                        foreach (DeviceInfo deviceInfoCabinetGroup in deviceInfoSBox.SubDevices)
                        {
                            if (deviceInfoCabinetGroup.PathType == PathTypeConst.REVERSE)
                            {
                                using (BackgroundWorker bgworker = new BackgroundWorker())
                                {
                                    bgworker.DoWork += bgworker_VideoPath_DoWork;
                                    bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                    List<object> list = new List<object>() { 2, deviceInfoCabinetGroup };
                                    bgworker.RunWorkerAsync(list);
                                    progressBarCount++;
                                }
                            }
                            else if (deviceInfoCabinetGroup.PathType == PathTypeConst.FORWARD)
                            {
                                DeviceInfo deviceInfoCabinetGroupSibling = deviceInfoCabinetGroup.DeviceInfoSibling;
                                if (deviceInfoCabinetGroupSibling != null)
                                {
                                    using (BackgroundWorker bgworker = new BackgroundWorker())
                                    {
                                        bgworker.DoWork += bgworker_VideoPath_DoWork;
                                        bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                                        List<object> list = new List<object>() { 2, deviceInfoCabinetGroupSibling };
                                        bgworker.RunWorkerAsync(list);
                                        progressBarCount++;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            bgworker.DoWork += bgworker_VideoPath_DoWork;
                            bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                            List<object> list = new List<object>() { 2, deviceInfoSBox };
                            bgworker.RunWorkerAsync(list);
                            progressBarCount++;
                        }
                    }
                    if (progressBarCount > 0)
                        progressBar.ShowProgress();
                    else
                        progressBar = null;
                }
            }
        }

        /// <summary>
        /// Runs bgworker_VideoPathShow_DoWork on one worker with no argument, under the
        /// RefreshingConnection label. The count stays 0, so the completion lowers it to -1, which
        /// still meets the zero-or-below test and closes the bar.
        /// </summary>
        private void button_VideoPathShow_Click(object sender, RoutedEventArgs e)
        {
            deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(tbSBoxIPAddress.Text);
            if (deviceInfoSBox != null && progressBar == null)
            {
                progressBarCount = 0;
                progressBar = new ProgressBar(LanguageHelper.GetString("Support.Label.RefreshingConnection"));
                if (progressBar != null)
                {
                    using (BackgroundWorker bgworker = new BackgroundWorker())
                    {
                        bgworker.DoWork += bgworker_VideoPathShow_DoWork;
                        bgworker.RunWorkerCompleted += bgworker_WorkCompleted;
                        bgworker.RunWorkerAsync();
                        progressBar.ShowProgress();
                    }
                }
            }
        }

        /// <summary>
        /// Hiding talks to no device and runs on the UI thread without a progress bar. It logs
        /// start and end, and for each group it resets ViewPortViewMode to 0 on the group, its
        /// cabinets, its sibling and the sibling's cabinets.
        /// </summary>
        private void button_VideoPathHide_Click(object sender, RoutedEventArgs e)
        {
            deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(tbSBoxIPAddress.Text);
            if (deviceInfoSBox != null)
            {
                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                               deviceInfoSBox.IPAddress,
                               "Hide Video Path start.");

                foreach (DeviceInfo deviceInfoCabinetGroup in deviceInfoSBox.SubDevices)
                {
                    deviceInfoCabinetGroup.ViewPortViewMode = 0;
                    deviceInfoCabinetGroup.SubDevices.ForEach(delegate(DeviceInfo x)
                    {
                        x.ViewPortViewMode = 0;
                    });

                    if (deviceInfoCabinetGroup.DeviceInfoSibling != null)
                    {
                        deviceInfoCabinetGroup.DeviceInfoSibling.ViewPortViewMode = 0;
                        deviceInfoCabinetGroup.DeviceInfoSibling.SubDevices.ForEach(delegate(DeviceInfo x)
                        {
                            x.ViewPortViewMode = 0;
                        });
                    }

                    // Only the cabinets of the box's own groups get VideoPath set to NOVIDEO. The
                    // sibling's cabinets keep their VideoPath and only have their view mode reset.
                    deviceInfoCabinetGroup.SubDevices.ForEach(delegate(DeviceInfo x)
                    {
                        x.VideoPath = VideoPathConst.NOVIDEO;
                    });
                }

                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                               deviceInfoSBox.IPAddress,
                               "Hide Video Path end.");
            }
        }

        /// <summary>
        /// Worker body for the Normal, Forward and Backward batches. The argument list holds the
        /// mode value at [0] and the target group at [1]. The method sets the video path through
        /// the wrapper, reads the state back, refreshes it, and clears the IsConnecting flags at
        /// the end.
        /// </summary>
        void bgworker_VideoPath_DoWork(object sender, DoWorkEventArgs e)
        {
            List<object> list = e.Argument as List<object>;
            int index = (int)list[0];
            DeviceInfo deviceInfoCabinetGroup = list[1] as DeviceInfo;
            // The first value is the mode passed by the click handler (0, 1 or 2). The second
            // starts at 0 and is set to 1 in each branch that sends a setting, so Forward sends
            // {1, 1}.
            int[] cabinetSettingValues = new int[2] { index, 0 };
            DeviceInfo deviceInfoSBox = null;

            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                                                              deviceInfoCabinetGroup.IPAddress,
                                                              "Set Video Path start.");

            if (deviceInfoCabinetGroup != null)
            {
                // The box is found from the group's IPAddressParent, not from the field. It and
                // the sibling's parent box carry IsConnecting = true until the cleanup at the end
                // of this method.
                deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(deviceInfoCabinetGroup.IPAddressParent);
                deviceInfoSBox.IsConnecting = true;
            }

            DeviceInfo deviceInfoSBoxSibling = null;
            DeviceInfo deviceInfoCabinetGroupSibling = deviceInfoCabinetGroup.DeviceInfoSibling;
            if (deviceInfoCabinetGroupSibling != null)
            {
                deviceInfoSBoxSibling = DeviceInfoHelper.GetDeviceInfo(deviceInfoCabinetGroupSibling.IPAddressParent);
                deviceInfoSBoxSibling.IsConnecting = true;
            }

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workflowCLIWrapperInstance = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // The branch depends on DeviceInfoHelper.CurrentNode's model type, not on the model of
            // the group passed in.
            if (DeviceInfoHelper.CurrentNode.ModelType == ModelType.WithCabinetIP4KOutdoor ||
                DeviceInfoHelper.CurrentNode.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
            {
                cabinetSettingValues[1] = 1;

                // The zone-card command goes to the whole group at once. The 30-second sleep after
                // it blocks only this worker thread, so the UI stays responsive and parallel
                // workers wait in parallel.
                workflowCLIWrapperInstance.SetZoneCardSetting(ManagedCabinetSettingCommand.VideoPath,
                                                              deviceInfoSBox.IPAddress,
                                                              deviceInfoCabinetGroup.IPAddress,
                                                              cabinetSettingValues);
                System.Threading.Thread.Sleep(30000);

                // refresh LOD info first
                if (deviceInfoCabinetGroup.PathType == PathTypeConst.FORWARD)
                {
                    SupportVM.RefreshAliveStatus(deviceInfoSBox, deviceInfoCabinetGroup, false);
                    if (deviceInfoCabinetGroupSibling != null)
                        SupportVM.RefreshAliveStatus(deviceInfoSBoxSibling, deviceInfoCabinetGroupSibling, false);
                }
                else if (deviceInfoCabinetGroup.PathType == PathTypeConst.REVERSE)
                {
                    if (deviceInfoCabinetGroupSibling != null)
                        SupportVM.RefreshAliveStatus(deviceInfoSBoxSibling, deviceInfoCabinetGroupSibling, false);
                    SupportVM.RefreshAliveStatus(deviceInfoSBox, deviceInfoCabinetGroup, false);
                }
                // Sibling values first fill the error-pixel counts of this group's non-alive
                // cabinets. Then each non-alive cabinet either has its connection status queried
                // again with the value 5, when SubDevicesAlive holds a cabinet with the same
                // ZoneId and SetId, or is marked not alive through SetAliveFalse.
                if (deviceInfoCabinetGroup != null)
                {
                    // 1. Copy LOD data first.
                    if (deviceInfoCabinetGroupSibling != null)
                        copyLODData(deviceInfoCabinetGroup, deviceInfoCabinetGroupSibling);

                    // This count only decides whether the loop is needed, and the loop checks
                    // AliveStatus again for each cabinet.
                    if (deviceInfoCabinetGroup.SubDevicesOwn.Count(x => !x.AliveStatus) > 0)
                    {
                        // 2. Refresh connection by alive LED modules.
                        foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroup.SubDevicesOwn)
                        {
                            if (!deviceInfoCabinet.AliveStatus)
                            {
                                if (deviceInfoCabinetGroup.SubDevicesAlive.FirstOrDefault(
                                    x => x.ZoneId == deviceInfoCabinet.ZoneId && x.SetId == deviceInfoCabinet.SetId) != null)
                                {
                                    deviceInfoCabinet.ConnectionStatus = workflowCLIWrapperInstance.RefreshConnectionStatus(
                                        deviceInfoSBox.IPAddress,
                                        deviceInfoCabinet.IPAddress,
                                        deviceInfoCabinet.ZoneId,
                                        deviceInfoCabinet.SetId,
                                        5);
                                }
                                // 3. Set all other LED modules (that still disconnected) as disconnected.
                                else
                                {
                                    workflowCLIWrapperInstance.SetAliveFalse(
                                    deviceInfoSBox.IPAddress,
                                    deviceInfoCabinet.IPAddress,
                                    deviceInfoCabinet.ZoneId,
                                    deviceInfoCabinet.SetId);
                                }
                            }
                        }
                    }
                }
                // The same three steps for the sibling, this time copying from the group. Because
                // the group was filled from the sibling first, a cabinet that is dead on both
                // sides gets the sibling's original counts, and the sibling gets those same values
                // back.
                if (deviceInfoCabinetGroupSibling != null)
                {
                    // 1. Copy LOD data first.
                    if (deviceInfoCabinetGroup != null)
                        copyLODData(deviceInfoCabinetGroupSibling, deviceInfoCabinetGroup);

                    if (deviceInfoCabinetGroupSibling.SubDevicesOwn.Count(x => !x.AliveStatus) > 0)
                    {
                        // 2. Refresh connection by alive LED modules.
                        foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroupSibling.SubDevicesOwn)
                        {
                            if (!deviceInfoCabinet.AliveStatus)
                            {
                                if (deviceInfoCabinetGroupSibling.SubDevicesAlive.FirstOrDefault(
                                    x => x.ZoneId == deviceInfoCabinet.ZoneId && x.SetId == deviceInfoCabinet.SetId) != null)
                                {
                                    deviceInfoCabinet.ConnectionStatus = workflowCLIWrapperInstance.RefreshConnectionStatus(
                                        deviceInfoSBoxSibling.IPAddress,
                                        deviceInfoCabinet.IPAddress,
                                        deviceInfoCabinet.ZoneId,
                                        deviceInfoCabinet.SetId,
                                        5);
                                }
                                // 3. Set all other LED modules (that still disconnected) as disconnected.
                                else
                                {
                                    workflowCLIWrapperInstance.SetAliveFalse(
                                    deviceInfoSBoxSibling.IPAddress,
                                    deviceInfoCabinet.IPAddress,
                                    deviceInfoCabinet.ZoneId,
                                    deviceInfoCabinet.SetId);
                                }
                            }
                        }
                    }
                }

                // AliveIDRange values are captured before RefreshConnectionData runs below and
                // passed later to LogZoneCardAliveDataUpdate. A missing group gives an empty
                // string.
                string aliveIDRange = deviceInfoCabinetGroup?.AliveIDRange ?? "";
                string aliveIDRangeSibling = deviceInfoCabinetGroupSibling?.AliveIDRange ?? "";

                // With no sibling box the collection is requested for an empty address. Each
                // returned record updates only the sibling cabinet that matches it on ZoneId,
                // SetId and IPAddress, and records with no match are ignored.
                foreach (ManagedCabinetData cabinetDataSibling
                         in workflowCLIWrapperInstance.GetCabinetDataCollection(deviceInfoSBoxSibling?.IPAddress ?? ""))
                {
                    DeviceInfo deviceInfoCabinetSibling =
                        deviceInfoCabinetGroupSibling?.SubDevices?.FirstOrDefault(
                            c => c.ZoneId == cabinetDataSibling.ZoneId && c.SetId == cabinetDataSibling.SetId
                                                                  && c.IPAddress == cabinetDataSibling.IPAddress);
                    if (deviceInfoCabinetSibling != null)
                    {
                        deviceInfoCabinetSibling.SetVideoPathData(cabinetDataSibling);
                    }
                }

                // The same match-and-update step for the group's own box, using the data just read
                // from the wrapper.
                foreach (ManagedCabinetData cabinetData
                         in workflowCLIWrapperInstance.GetCabinetDataCollection(deviceInfoSBox.IPAddress))
                {
                    DeviceInfo deviceInfoCabinet =
                        deviceInfoCabinetGroup?.SubDevices?.FirstOrDefault(
                            c => c.ZoneId == cabinetData.ZoneId && c.SetId == cabinetData.SetId
                                                                  && c.IPAddress == cabinetData.IPAddress);
                    if (deviceInfoCabinet != null)
                    {
                        deviceInfoCabinet.SetVideoPathData(cabinetData);
                    }
                }

                // Each box is refreshed and its alive-data change is logged only when both the box
                // and the group exist, first for the group's side and then for the sibling's.
                if (deviceInfoSBox != null && deviceInfoCabinetGroup != null)
                {
                    ApplicationVM.Instance.RefreshConnectionData(deviceInfoSBox.IPAddress, false, true);

                    ApplicationVM.Instance.LogZoneCardAliveDataUpdate(deviceInfoCabinetGroup, aliveIDRange, deviceInfoSBox);
                }
                if (deviceInfoSBoxSibling != null && deviceInfoCabinetGroupSibling != null)
                {
                    ApplicationVM.Instance.RefreshConnectionData(deviceInfoSBoxSibling.IPAddress, false, true);

                    ApplicationVM.Instance.LogZoneCardAliveDataUpdate(deviceInfoCabinetGroupSibling, aliveIDRangeSibling, deviceInfoSBoxSibling);
                }

                // The video path notifications go out before the general UI notifications. The
                // current viewport is then refreshed once for both sides.
                deviceInfoCabinetGroup?.NotifyUIVideoPath();
                deviceInfoCabinetGroupSibling?.NotifyUIVideoPath();

                deviceInfoCabinetGroup?.NotifyUI();
                deviceInfoCabinetGroupSibling?.NotifyUI();
                
                ApplicationVM.Instance.ViewPortVM.RefreshCurrentViewport();

                // Dispatcher.Invoke runs synchronously on the UI thread. Switching Visibility to
                // Hidden and back to Visible changes IsVisible twice, which can re-run
                // visibility-driven rebuilds such as SingleSBox_IsVisibleChanged.
                Dispatcher.Invoke(new Action(() =>
               {
                   this.Visibility = System.Windows.Visibility.Hidden;
                   this.Visibility = System.Windows.Visibility.Visible;
               }));
            }
            else
            {
                // Without zone cards there are two paths. When CurrentNode is a Tizen box, or
                // every cabinet in it is selected in the viewport, a single SetCabinetSetting goes
                // to the first cabinet of the group whose ConnectionStatus is true, and nothing is
                // sent when none is connected.
                if (DeviceInfoHelper.CurrentNode.IsTizenSBox ||
                    DeviceInfoHelper.CurrentNode.SubDevices.All(x => x.IsSelectedInViewPort))
                {
                    cabinetSettingValues[1] = 1;
                    DeviceInfo currentCabinet = deviceInfoCabinetGroup.SubDevices.FirstOrDefault(x => x.ConnectionStatus);
                    if (currentCabinet != null)
                    {
                        workflowCLIWrapperInstance.SetCabinetSetting(ManagedCabinetSettingCommand.VideoPath,
                                                                    deviceInfoSBox.IPAddress,
                                                                    currentCabinet.IPAddress,
                                                                    currentCabinet.ZoneId,
                                                                    currentCabinet.SetId,
                                                                    cabinetSettingValues);
                    }
                }
                else
                {
                    // Otherwise only the cabinets selected in the viewport are set, one call each,
                    // and every call that returns false is logged as a failure for that cabinet's
                    // ZoneId and SetId.
                    foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroup.SubDevices)
                    {
                        if (deviceInfoCabinet.IsSelectedInViewPort)
                        {
                            if (!workflowCLIWrapperInstance.SetCabinetSetting(ManagedCabinetSettingCommand.VideoPath,
                                                                          deviceInfoSBox.IPAddress,
                                                                          deviceInfoCabinet.IPAddress,
                                                                          deviceInfoCabinet.ZoneId,
                                                                          deviceInfoCabinet.SetId,
                                                                          cabinetSettingValues))
                            {
                                ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                                                                                    deviceInfoCabinet.IPAddress,
                                                                                    deviceInfoCabinet.ZoneId,
                                                                                    deviceInfoCabinet.SetId,
                                                                                    "Failed to set Video Path.",
                                                                                    true,
                                                                                    true);
                            }
                        }
                    }
                }
            }
            
            // Cleanup runs after both branches. It clears IsConnecting and copies the group's
            // ViewPortViewMode down to each of its cabinets, and does the same on the sibling side
            // when a sibling box was found.
            deviceInfoSBox.IsConnecting = false;
            deviceInfoCabinetGroup.SubDevices.ForEach(delegate (DeviceInfo x) { x.ViewPortViewMode = deviceInfoCabinetGroup.ViewPortViewMode; });
            if (deviceInfoSBoxSibling != null)
            {
                deviceInfoSBoxSibling.IsConnecting = false;
                if (deviceInfoCabinetGroupSibling != null)
                    deviceInfoCabinetGroupSibling.SubDevices.ForEach(delegate (DeviceInfo x) { x.ViewPortViewMode = deviceInfoCabinetGroupSibling.ViewPortViewMode; });
            }

            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                                                              deviceInfoCabinetGroup.IPAddress,
                                                              "Set Video Path end.");
        }

        /// <summary>
        /// Worker body for the Show batch. It walks the groups of the box held in the
        /// deviceInfoSBox field, refreshes each group and its sibling, loads each cabinet's video
        /// path data, and finally sets ViewPortViewMode to 1 on both sides.
        /// </summary>
        void bgworker_VideoPathShow_DoWork(object sender, DoWorkEventArgs e)
        {
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                               deviceInfoSBox.IPAddress,
                               "Show Video Path start.");

            foreach (DeviceInfo deviceInfoCabinetGroup in deviceInfoSBox.SubDevices)
            {
                if (deviceInfoCabinetGroup != null)
                {
                    // Reassigning the field inside the loop does not change the sequence being
                    // walked, because the enumerator was taken from the original box. The final
                    // log entry uses whichever box was assigned last.
                    deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(deviceInfoCabinetGroup.IPAddressParent);
                    deviceInfoSBox.IsConnecting = true;
                }

                DeviceInfo deviceInfoSBoxSibling = null;
                DeviceInfo deviceInfoCabinetGroupSibling = deviceInfoCabinetGroup.DeviceInfoSibling;
                if (deviceInfoCabinetGroupSibling != null)
                {
                    deviceInfoSBoxSibling = DeviceInfoHelper.GetDeviceInfo(deviceInfoCabinetGroupSibling.IPAddressParent);
                    deviceInfoSBoxSibling.IsConnecting = true;
                }

                LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper workflowCLIWrapperInstance = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                // Here the branch depends on the model of the box just looked up, unlike the set
                // worker, which tests CurrentNode.
                if (deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoor ||
                    deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                {
                    // refresh LOD info first
                    SupportVM.RefreshAliveStatus(deviceInfoSBox, deviceInfoCabinetGroup, true);
                    if (deviceInfoCabinetGroupSibling != null)
                        SupportVM.RefreshAliveStatus(deviceInfoSBoxSibling, deviceInfoCabinetGroupSibling, true);

                    if (deviceInfoCabinetGroup != null)
                    {
                        if (deviceInfoCabinetGroup.SubDevicesOwn.Count(x => !x.AliveStatus) > 0)
                        {
                            foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroup.SubDevicesOwn)
                            {
                                if (!deviceInfoCabinet.AliveStatus)
                                {
                                    if (deviceInfoCabinetGroup.SubDevicesAlive.FirstOrDefault(x => x.ZoneId == deviceInfoCabinet.ZoneId &&
                                                                                              x.SetId == deviceInfoCabinet.SetId) != null)
                                    {
                                        // Non-alive cabinets with an alive counterpart of the same
                                        // ZoneId and SetId are queried with the value 5, and those
                                        // without one with 2. Unlike the set worker, no cabinet is
                                        // marked not alive here.
                                        deviceInfoCabinet.ConnectionStatus = workflowCLIWrapperInstance.RefreshConnectionStatus(
                                            deviceInfoSBox.IPAddress,
                                            deviceInfoCabinet.IPAddress,
                                            deviceInfoCabinet.ZoneId,
                                            deviceInfoCabinet.SetId,
                                            5);
                                    }
                                    else
                                    {
                                        deviceInfoCabinet.ConnectionStatus = workflowCLIWrapperInstance.RefreshConnectionStatus(
                                            deviceInfoSBox.IPAddress,
                                            deviceInfoCabinet.IPAddress,
                                            deviceInfoCabinet.ZoneId,
                                            deviceInfoCabinet.SetId,
                                            2);
                                    }
                                }
                            }
                        }
                    }
                    if (deviceInfoCabinetGroupSibling != null)
                    {
                        if (deviceInfoCabinetGroupSibling.SubDevicesOwn.Count(x => !x.AliveStatus) > 0)
                        {
                            foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroupSibling.SubDevicesOwn)
                            {
                                if (!deviceInfoCabinet.AliveStatus)
                                {
                                    if (deviceInfoCabinetGroupSibling.SubDevicesAlive.FirstOrDefault(x => x.ZoneId == deviceInfoCabinet.ZoneId &&
                                                                                                          x.SetId == deviceInfoCabinet.SetId) != null)
                                    {
                                        deviceInfoCabinet.ConnectionStatus = workflowCLIWrapperInstance.RefreshConnectionStatus(
                                            deviceInfoSBoxSibling.IPAddress,
                                            deviceInfoCabinet.IPAddress,
                                            deviceInfoCabinet.ZoneId,
                                            deviceInfoCabinet.SetId,
                                            5);
                                    }
                                    else
                                    {
                                        deviceInfoCabinet.ConnectionStatus = workflowCLIWrapperInstance.RefreshConnectionStatus(
                                            deviceInfoSBoxSibling.IPAddress,
                                            deviceInfoCabinet.IPAddress,
                                            deviceInfoCabinet.ZoneId,
                                            deviceInfoCabinet.SetId,
                                            2);
                                    }
                                }
                            }
                        }
                    }

                    // Same match-and-update step as in the set worker: data for the sibling box,
                    // or for an empty address when there is none, goes into the sibling cabinets
                    // that match it on ZoneId, SetId and IPAddress.
                    foreach (ManagedCabinetData cabinetDataSibling
                                       in workflowCLIWrapperInstance.GetCabinetDataCollection(deviceInfoSBoxSibling?.IPAddress ?? ""))
                    {
                        DeviceInfo deviceInfoCabinetSibling =
                            deviceInfoCabinetGroupSibling?.SubDevices?.FirstOrDefault(
                                c => c.ZoneId == cabinetDataSibling.ZoneId && c.SetId == cabinetDataSibling.SetId
                                                                      && c.IPAddress == cabinetDataSibling.IPAddress);
                        if (deviceInfoCabinetSibling != null)
                        {
                            deviceInfoCabinetSibling.SetVideoPathData(cabinetDataSibling);
                        }
                    }

                    foreach (ManagedCabinetData cabinetData
                             in workflowCLIWrapperInstance.GetCabinetDataCollection(deviceInfoSBox.IPAddress))
                    {
                        DeviceInfo deviceInfoCabinet =
                            deviceInfoCabinetGroup?.SubDevices?.FirstOrDefault(
                                c => c.ZoneId == cabinetData.ZoneId && c.SetId == cabinetData.SetId
                                                                      && c.IPAddress == cabinetData.IPAddress);
                        if (deviceInfoCabinet != null)
                        {
                            deviceInfoCabinet.SetVideoPathData(cabinetData);
                        }
                    }

                    if (deviceInfoSBox != null && deviceInfoCabinetGroup != null)
                    {
                        ApplicationVM.Instance.RefreshConnectionData(deviceInfoSBox.IPAddress, false, true);

                        deviceInfoCabinetGroup.NotifyUI();
                    }

                    if (deviceInfoSBoxSibling != null && deviceInfoCabinetGroupSibling != null)
                    {
                        ApplicationVM.Instance.RefreshConnectionData(deviceInfoSBoxSibling.IPAddress, false, true);

                        deviceInfoCabinetGroupSibling.NotifyUI();
                    }
                    deviceInfoCabinetGroup?.NotifyUIVideoPath();
                    deviceInfoCabinetGroupSibling?.NotifyUIVideoPath();
                    
                    ApplicationVM.Instance.ViewPortVM.RefreshCurrentViewport();
                }
                else
                {
                    // Without zone cards, each cabinet's video path is requested with
                    // GetCabinetSetting first and each failed request is logged. A second pass
                    // then copies VideoPath from GetCabinetData for every cabinet that returns
                    // data.
                    foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroup.SubDevices)
                    {
                        if (!workflowCLIWrapperInstance.GetCabinetSetting(ManagedCabinetSettingCommand.VideoPath,
                                                                     deviceInfoSBox.IPAddress,
                                                                     deviceInfoCabinet.IPAddress,
                                                                     deviceInfoCabinet.ZoneId,
                                                                     deviceInfoCabinet.SetId))
                        {
                            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                                                                                deviceInfoCabinet.IPAddress,
                                                                                deviceInfoCabinet.ZoneId,
                                                                                deviceInfoCabinet.SetId,
                                                                                "Failed to get Video Path.",
                                                                                true,
                                                                                true);
                        }
                    }

                    foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroup.SubDevices)
                    {
                        ManagedCabinetData cabinetData = workflowCLIWrapperInstance.GetCabinetData(deviceInfoSBox.IPAddress,
                                                                                                   deviceInfoCabinet.IPAddress,
                                                                                                   deviceInfoCabinet.ZoneId,
                                                                                                   deviceInfoCabinet.SetId);
                        if (cabinetData != null)
                        {
                            deviceInfoCabinet.VideoPath = cabinetData.VideoPath;
                        }
                    }
                }
                // IsConnecting is cleared for each group as soon as that group is done, and view
                // mode 1 is applied to the group and its cabinets. The sibling side gets the same
                // only when its box was found.
                deviceInfoSBox.IsConnecting = false;
                deviceInfoCabinetGroup.ViewPortViewMode = 1;
                deviceInfoCabinetGroup.SubDevices.ForEach(delegate (DeviceInfo x) { x.ViewPortViewMode = 1; });
                if (deviceInfoSBoxSibling != null)
                {
                    deviceInfoSBoxSibling.IsConnecting = false;
                    deviceInfoCabinetGroupSibling.ViewPortViewMode = 1;
                    deviceInfoCabinetGroupSibling.SubDevices.ForEach(delegate (DeviceInfo x) { x.ViewPortViewMode = 1; });
                }
            }
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications,
                               deviceInfoSBox.IPAddress,
                               "Show Video Path end.");
        }

        /// <summary>
        /// Completion handler for every batch worker. Its decrement pairs with the increment made
        /// at start, and once the count is zero or below it raises OnSetVideoPath, restores the
        /// default cursor, and closes and releases the progress bar so that a new batch can start.
        /// </summary>
        void bgworker_WorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBarCount--;
            if (progressBarCount <= 0)
            {
                if (OnSetVideoPath!=null)
                {
                    OnSetVideoPath(this, new EventArgs());
                }
                CommonHelper.SetDefaultCursor();

                if (progressBar != null)
                {
                    progressBar.CloseProgress();
                    progressBar = null;
                }
            }
        }

        /// <summary>
        /// Fills gaps in the first group from the second. Only cabinets in the target's
        /// SubDevicesOwn with AliveStatus false are changed, and each takes all twelve
        /// ErrorPixelsModule values from the source cabinet with the same ZoneId and SetId. Alive
        /// cabinets, and cabinets with no match, keep their values.
        /// </summary>
        void copyLODData(DeviceInfo deviceInfoCabinetGroupTo, DeviceInfo deviceInfoCabinetGroupFrom)
        {
            foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroupTo.SubDevicesOwn)
            {
                if (!deviceInfoCabinet.AliveStatus)
                {
                    DeviceInfo deviceInfoCabinet2 = deviceInfoCabinetGroupFrom.SubDevicesOwn.FirstOrDefault(
                        x => x.ZoneId == deviceInfoCabinet.ZoneId && x.SetId == deviceInfoCabinet.SetId);
                    if (deviceInfoCabinet2 != null)
                    {
                        deviceInfoCabinet.ErrorPixelsModule1  = deviceInfoCabinet2.ErrorPixelsModule1;
                        deviceInfoCabinet.ErrorPixelsModule2  = deviceInfoCabinet2.ErrorPixelsModule2;
                        deviceInfoCabinet.ErrorPixelsModule3  = deviceInfoCabinet2.ErrorPixelsModule3;
                        deviceInfoCabinet.ErrorPixelsModule4  = deviceInfoCabinet2.ErrorPixelsModule4;
                        deviceInfoCabinet.ErrorPixelsModule5  = deviceInfoCabinet2.ErrorPixelsModule5;
                        deviceInfoCabinet.ErrorPixelsModule6  = deviceInfoCabinet2.ErrorPixelsModule6;
                        deviceInfoCabinet.ErrorPixelsModule7  = deviceInfoCabinet2.ErrorPixelsModule7;
                        deviceInfoCabinet.ErrorPixelsModule8  = deviceInfoCabinet2.ErrorPixelsModule8;
                        deviceInfoCabinet.ErrorPixelsModule9  = deviceInfoCabinet2.ErrorPixelsModule9;
                        deviceInfoCabinet.ErrorPixelsModule10 = deviceInfoCabinet2.ErrorPixelsModule10;
                        deviceInfoCabinet.ErrorPixelsModule11 = deviceInfoCabinet2.ErrorPixelsModule11;
                        deviceInfoCabinet.ErrorPixelsModule12 = deviceInfoCabinet2.ErrorPixelsModule12;
                    }
                }
            }
        }

        /// <summary>
        /// The border starts enabled and is disabled only when the box is found, is connected, and
        /// is an outdoor or outdoor-fascia model. It is checked once, when the border loads, and
        /// not when the connection changes later.
        /// </summary>
        private void VPNormalBorder_Loaded(object sender, RoutedEventArgs e)
        {
            Border vpBorder = sender as Border;
            if (vpBorder == null)
                return;

            vpBorder.IsEnabled = true;
            DeviceInfo deviceInfoSbox = DeviceInfoHelper.GetDeviceInfo(tbSBoxIPAddress.Text);
            if (deviceInfoSbox != null && deviceInfoSbox.ConnectionStatus)
            {
                if (deviceInfoSbox.ModelType == ModelType.WithCabinetIP4KOutdoor ||
                    deviceInfoSbox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                {
                    vpBorder.IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// Runs on every mouse move. For each group whose first cabinet has SetId 2, it writes this
        /// box's IP address into DeviceRunTimeTooltipIP on every tree-view entry. Several matching
        /// groups write the same value again, and a box with no such group changes nothing.
        /// </summary>
        private void btnPreviewMouseMove_Click(object sender, MouseEventArgs e)
        {
            DeviceInfo deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(tbSBoxIPAddress.Text);
            if (deviceInfoSBox == null)
                return;
            foreach (var device in deviceInfoSBox.SubDevices)
            {
                if (device.SubDevices.Count > 0 && device.SubDevices[0].SetId == 2)
                {
                    foreach (var item in ApplicationVM.Instance.TreeViewVM.DeviceInfoCollection)
                    {
                        item.DeviceRunTimeTooltipIP = deviceInfoSBox.IPAddress;
                    }
                }
            }
        }
    }
}
