/*
 * Viewport bookkeeping and layout commands of the device tab. One viewport per cabinet group
 * (or per S-Box without groups), keyed by that node's IP address and holding its cabinets; a new
 * viewport starts at the origin with the S-Box's output resolution. UpdateViewport makes a
 * node's viewport the current one. Edit layout mode allows dragging; entering it backs up the
 * cabinet positions, Revert puts them back, and leaving it returns to the tab it was opened from.
 *
 * The Align commands line up the cabinets selected in the viewport (all cabinets when none is
 * selected). The AutoAlign commands place the connected cabinets, in list order, on a grid of
 * cells as large as the largest cabinet, starting from the named corner: ZigZag fills rows that
 * all run the same way, Z fills rows that alternate direction, Patern and ZVertical do the same
 * by columns, the four two-direction ZigZag commands fill bands two cells wide (the start
 * corner, the direction inside a band and the direction from band to band are in the name), and
 * the Pillars commands give each zone a column. Cabinets that do not fit go to the viewport's
 * origin. A zone id above 0 limits a command to that zone's live cabinets, and an auto
 * alignment also to the horizontal strip from hOffset, hWidth wide.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.Model;

    internal partial class ViewPortVM
    {
        /// <summary>
        /// Number of grid columns in each band of the two-direction ZigZag layouts. AutoAlignBands
        /// divides the index by BandWidth * rows to find a cabinet's band, so with 4 rows each band
        /// holds 8 cabinets.
        /// </summary>
        private const int BandWidth = 2;

        /// <summary>
        /// Held by GetViewport while it looks up or creates a viewport, and by RefreshAllViewports
        /// while it copies the viewport list, so those two see the dictionary in one consistent
        /// state across threads.
        /// </summary>
        private readonly object viewportLock = new object();
        /// <summary>
        /// Cabinet X and Y positions saved by BackUpLayoutData, keyed by the cabinet objects of the
        /// viewport that was current at that time; RevertLayoutData writes them back.
        /// </summary>
        private readonly Dictionary<DeviceInfo, Tuple<int, int>> layoutBackup = new Dictionary<DeviceInfo, Tuple<int, int>>();
        /// <summary>
        /// Viewport rectangle saved as X, Y, width and height in that order. RevertLayoutData reads
        /// the four entries by index, and null means there is no backup.
        /// </summary>
        private int[] viewportBackup;
        /// <summary>
        /// EditLayoutMode and DragdropAllowed both read this field, so every change to it raises
        /// both names.
        /// </summary>
        private bool editLayoutMode;
        private bool viewPortViewModeScreenLayout = true;
        private bool isPillarOutlineShown;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Keyed by the IP address of the cabinet-group node or S-Box that owns the viewport.
        /// CreateViewport adds entries, and GetViewport also searches the values by cabinet
        /// address.
        /// </summary>
        public Dictionary<string, Viewport> ViewportDictionary { get; } = new Dictionary<string, Viewport>();

        /// <summary>
        /// Set only by UpdateViewport. ViewportLabel and UpdateZoomFactor look the node up again
        /// from this address each time they run.
        /// </summary>
        public string CurrentViewportIPAddress { get; private set; }

        public string ViewportLabel
        {
            get
            {
                // Returns empty text when no viewport has been made current, or when
                // DeviceInfoHelper no longer knows the address.
                DeviceInfo node = string.IsNullOrEmpty(this.CurrentViewportIPAddress) ? null : DeviceInfoHelper.GetDeviceInfo(this.CurrentViewportIPAddress);
                return node == null ? string.Empty : node.Name;
            }
        }

        public bool EditLayoutMode
        {
            get { return this.editLayoutMode; }
        }

        public bool DragdropAllowed
        {
            get { return this.editLayoutMode; }
        }

        public MainWindowTabs EditLayoutParentTab { get; set; } = MainWindowTabs.HomeTab;

        public bool ViewportDataChanged { get; set; }

        public bool ViewPortViewModeScreenLayout
        {
            get { return this.viewPortViewModeScreenLayout; }
            set
            {
                // The setter raises the change even when the value is unchanged, so bound views
                // refresh on every assignment.
                this.viewPortViewModeScreenLayout = value;
                this.NotifyPropertyChanged(nameof(this.ViewPortViewModeScreenLayout));
            }
        }

        public bool IsPillarOutlineShown
        {
            get { return this.isPillarOutlineShown; }
        }

        public bool AllCRCPillarsSelected
        {
            // False when there is no current viewport or it has no pillars, so an empty pillar
            // list never counts as all selected.
            get { return this.CurrentViewPort != null && this.CurrentViewPort.PillarSelection.Count > 0 && this.CurrentViewPort.PillarSelection.All(x => x.IsSelectPillar); }
        }

        /// <summary>
        /// The viewport of the node with this IP address, or the one holding a cabinet with it;
        /// a known node without a viewport gets one.
        /// </summary>
        public Viewport GetViewport(string ipAddress)
        {
            lock (this.viewportLock)
            {
                Viewport viewport = null;
                // A null address returns null at once: the || short-circuits before TryGetValue,
                // so viewport is still null. A direct key hit returns the stored viewport.
                if (ipAddress == null || this.ViewportDictionary.TryGetValue(ipAddress, out viewport))
                {
                    return viewport;
                }

                // Otherwise the address is treated as a cabinet's, and the first viewport that
                // lists a cabinet with it is returned.
                viewport = this.ViewportDictionary.Values.FirstOrDefault(x => x.ViewPortDevices.Any(d => d.IPAddress == ipAddress));
                if (viewport == null)
                {
                    DeviceInfo node = DeviceInfoHelper.GetDeviceInfo(ipAddress);
                    // Only a node that DeviceInfoHelper knows gets a new viewport. CreateViewport
                    // stores it while the lock is still held, so two callers of GetViewport cannot
                    // both create one for the same address.
                    viewport = node == null ? null : this.CreateViewport(node);
                }

                return viewport;
            }
        }

        public void UpdateViewport(string ipAddress)
        {
            DeviceInfo node = DeviceInfoHelper.GetDeviceInfo(ipAddress);
            // An unknown address changes nothing. For a known node, GetViewport always returns a
            // viewport, because it creates one when none exists.
            if (node == null)
            {
                return;
            }

            Viewport viewport = this.GetViewport(ipAddress);
            // Replaces the viewport's cabinet list with the node's current sub-devices, so
            // cabinets added or removed since the viewport was made are picked up.
            viewport.ViewPortDevices = node.SubDevices.ToList();
            // The address and viewport are set before the notifications, so ViewportLabel and
            // UpdateZoomFactor, which read them, see the new node.
            this.CurrentViewportIPAddress = ipAddress;
            this.CurrentViewPort = viewport;
            this.NotifyPropertyChanged(nameof(this.CurrentViewportIPAddress));
            this.NotifyPropertyChanged(nameof(this.CurrentViewPort));
            this.UpdateViewportLabel();
            this.UpdateZoomFactor();
        }

        public void UpdateViewportLabel()
        {
            this.NotifyPropertyChanged(nameof(this.ViewportLabel));
        }

        public void UpdateZoomFactor()
        {
            DeviceInfo node = string.IsNullOrEmpty(this.CurrentViewportIPAddress) ? null : DeviceInfoHelper.GetDeviceInfo(this.CurrentViewportIPAddress);
            // Nothing happens until UpdateViewport has set both the address and the current
            // viewport.
            if (node != null && this.CurrentViewPort != null)
            {
                this.CurrentViewPort.ZoomFactor = node.ZoomFactorVP;
                this.NotifyPropertyChanged(nameof(this.CurrentViewPort));
            }
        }

        public void RefreshAllViewports()
        {
            List<Viewport> viewports;
            lock (this.viewportLock)
            {
                // The viewports are copied under the lock, and RefreshViewport then runs on the
                // copy outside it, because RefreshViewport may post work to the UI thread.
                viewports = this.ViewportDictionary.Values.ToList();
            }

            viewports.ForEach(this.RefreshViewport);
        }

        public void RefreshCurrentViewport()
        {
            if (this.CurrentViewPort != null)
            {
                // Unsaved changes are marked only while layout editing is on, the same rule
                // FinishLayout follows.
                if (this.editLayoutMode)
                {
                    this.ViewportDataChanged = true;
                }

                this.RefreshViewport(this.CurrentViewPort);
            }
        }

        /// <summary>
        /// Fits the current viewport to its connected cabinets.
        /// </summary>
        public void ResizeCurrentViewport()
        {
            // Only connected cabinets count. Example: two 480x270 cabinets at (100,50) and
            // (580,50) give X 100, Y 50, width 1060 - 100 = 960 and height 320 - 50 = 270. With no
            // connected cabinet, the viewport is left as it is.
            List<DeviceInfo> devices = this.CurrentViewPort == null ? new List<DeviceInfo>() : this.CurrentViewPort.ViewPortDevices.Where(x => x.ConnectionStatus).ToList();
            if (devices.Count == 0)
            {
                return;
            }

            this.CurrentViewPort.ViewportXPostion = devices.Min(x => x.XPosition);
            this.CurrentViewPort.ViewportYPostion = devices.Min(x => x.YPosition);
            this.CurrentViewPort.ViewportWidth = devices.Max(x => x.XPosition + x.HorizontalResolution) - this.CurrentViewPort.ViewportXPostion;
            this.CurrentViewPort.ViewportHeight = devices.Max(x => x.YPosition + x.VerticalResolution) - this.CurrentViewPort.ViewportYPostion;
            this.RefreshCurrentViewport();
        }

        public void NotifyViewportViewModeChanged()
        {
            // Every viewport gets a new device list before the current one is announced, so views
            // of the other viewports redraw as well.
            this.RefreshAllViewports();
            this.NotifyPropertyChanged(nameof(this.CurrentViewPort));
        }

        public void OpenEditLayoutMode()
        {
            this.editLayoutMode = true;
            // The backup is taken of whichever viewport is current at this moment.
            // ViewportDataChanged is cleared after the backup, so each edit session starts with no
            // changes.
            this.BackUpLayoutData();
            this.ViewportDataChanged = false;
            this.NotifyPropertyChanged(nameof(this.EditLayoutMode));
            this.NotifyPropertyChanged(nameof(this.DragdropAllowed));
        }

        public void CloseEditLayoutMode()
        {
            // The old state is kept so that closing when not in edit mode does not switch tabs.
            bool wasEditing = this.editLayoutMode;
            this.editLayoutMode = false;
            this.ViewportDataChanged = false;
            this.NotifyPropertyChanged(nameof(this.EditLayoutMode));
            this.NotifyPropertyChanged(nameof(this.DragdropAllowed));
            if (wasEditing)
            {
                // The tab is read now, not inside the posted action, so a later change to
                // EditLayoutParentTab cannot change where this close returns.
                MainWindowTabs parentTab = this.EditLayoutParentTab;
                this.OnUIThread(() => ApplicationVM.Instance.ShowHideMainWindowTabs(parentTab));
            }
        }

        public void BackUpLayoutData()
        {
            // Both backups are cleared first, so if there is no current viewport, a later revert
            // restores nothing from an older session.
            this.layoutBackup.Clear();
            this.viewportBackup = null;
            if (this.CurrentViewPort != null)
            {
                // Every cabinet of the current viewport is saved, connected or not. A cabinet
                // listed twice just overwrites its own entry.
                this.CurrentViewPort.ViewPortDevices.ForEach(x => this.layoutBackup[x] = Tuple.Create(x.XPosition, x.YPosition));
                this.viewportBackup = new[] { this.CurrentViewPort.ViewportXPostion, this.CurrentViewPort.ViewportYPostion, this.CurrentViewPort.ViewportWidth, this.CurrentViewPort.ViewportHeight };
            }
        }

        public void RevertLayoutData()
        {
            // Cabinet positions are restored even if the current viewport has changed since the
            // backup, because the entries hold the cabinet objects themselves.
            foreach (KeyValuePair<DeviceInfo, Tuple<int, int>> position in this.layoutBackup)
            {
                position.Key.XPosition = position.Value.Item1;
                position.Key.YPosition = position.Value.Item2;
            }

            // The saved rectangle goes onto whatever viewport is current now, and only when a
            // backup exists.
            if (this.CurrentViewPort != null && this.viewportBackup != null)
            {
                this.CurrentViewPort.ViewportXPostion = this.viewportBackup[0];
                this.CurrentViewPort.ViewportYPostion = this.viewportBackup[1];
                this.CurrentViewPort.ViewportWidth = this.viewportBackup[2];
                this.CurrentViewPort.ViewportHeight = this.viewportBackup[3];
                this.RefreshViewport(this.CurrentViewPort);
            }

            // After a revert nothing counts as changed, and the information view is refreshed to
            // show the restored positions.
            this.ViewportDataChanged = false;
            ApplicationVM.Instance.RefreshInformationView();
        }

        public void ShowPillarOutlineOn()
        {
            this.isPillarOutlineShown = true;
            this.NotifyPropertyChanged(nameof(this.IsPillarOutlineShown));
        }

        public void ShowPillarOutlineOff()
        {
            this.isPillarOutlineShown = false;
            this.NotifyPropertyChanged(nameof(this.IsPillarOutlineShown));
        }

        /// <summary>
        /// Sends the positions of the viewport's connected cabinets to the S-Box, zone by zone,
        /// and stores them in the database.
        /// </summary>
        public void UpdateCabinetXYPosition(string sboxIPAddress, string viewportIPAddress)
        {
            // A known node without a viewport gets one created here. An unknown address does
            // nothing.
            Viewport viewport = this.GetViewport(viewportIPAddress);
            if (viewport == null)
            {
                return;
            }

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // Disconnected cabinets are neither sent to the S-Box nor stored.
            List<DeviceInfo> cabinets = viewport.ViewPortDevices.Where(x => x.ConnectionStatus).ToList();
            foreach (IGrouping<int, DeviceInfo> zone in cabinets.GroupBy(x => x.ZoneId))
            {
                // Each cabinet becomes seven numbers in this fixed order: SetId, RotationAngle,
                // VWRotationAngle, X, Y, horizontal and vertical resolution. The wrapper gets one
                // call per zone id, with only that zone's entries.
                List<List<int>> positions = zone.Select(x => new List<int> { x.SetId, x.RotationAngle, x.VWRotationAngle, x.XPosition, x.YPosition, x.HorizontalResolution, x.VerticalResolution }).ToList();
                wrapper.SetCabinetsVideoWallPosition(sboxIPAddress, viewportIPAddress, positions, zone.Key);
            }

            // The database writes come after all zones have been sent, and the log entry comes
            // after those.
            cabinets.ForEach(x => ApplicationVM.Instance.AddCabinetDataDB(sboxIPAddress, x));
            ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, viewportIPAddress, "Cabinet positions updated.", true);
        }

        public void UpdateCabinetXYPositionAsync(string sboxIPAddress, string viewportIPAddress)
        {
            // Runs the update on the thread pool and returns at once. The caller gets no task to
            // wait on.
            Task.Run(() => this.UpdateCabinetXYPosition(sboxIPAddress, viewportIPAddress));
        }

        /// <summary>
        /// Stores the viewports of the S-Box (one per cabinet group) in the database.
        /// </summary>
        public void UpdateCabinetLayoutInfo(DeviceInfo deviceInfoSBox)
        {
            // A Tizen S-Box has one viewport per sub-device; any other S-Box has a single viewport
            // under its own address. GetViewport may create a viewport at the default size for a
            // node that had none, and that size is what gets stored.
            foreach (DeviceInfo node in deviceInfoSBox.IsTizenSBox ? deviceInfoSBox.SubDevices : new List<DeviceInfo> { deviceInfoSBox })
            {
                Viewport viewport = this.GetViewport(node.IPAddress);
                if (viewport != null)
                {
                    LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().AddViewportDataDB(node.IPAddress, viewport.ViewportXPostion, viewport.ViewportYPostion, viewport.ViewportWidth, viewport.ViewportHeight, viewport.RowCount, viewport.ColumnCount);
                }
            }
        }

        /// <summary>
        /// True when a cabinet of the given height no longer fits above y.
        /// </summary>
        public bool IsViewPortYUpFull(int yPosition, int height)
        {
            // Example: y 100 and height 200 with the viewport top at 0 give 100 - 200 = -100,
            // which is below 0, so the viewport is full. With no current viewport the result is
            // also true.
            return this.CurrentViewPort == null || yPosition - height < this.CurrentViewPort.ViewportYPostion;
        }

        public void AlignLeft(int zoneId = 0, int hOffset = 0, int hWidth = 0)
        {
            // Every aligned cabinet takes the smallest X in the group; Y positions are not
            // touched.
            this.Align(zoneId, hOffset, hWidth, devices => { int left = devices.Min(x => x.XPosition); devices.ForEach(x => x.XPosition = left); });
        }

        public void AlignRight(int zoneId = 0, int hOffset = 0, int hWidth = 0)
        {
            // Example: a 100-wide cabinet at X 0 and a 200-wide one at X 150 give a right edge of
            // 350, so they move to X 250 and X 150.
            this.Align(zoneId, hOffset, hWidth, devices => { int right = devices.Max(x => x.XPosition + x.HorizontalResolution); devices.ForEach(x => x.XPosition = right - x.HorizontalResolution); });
        }

        public void AlignCenter(int zoneId = 0, int hOffset = 0, int hWidth = 0)
        {
            this.Align(zoneId, hOffset, hWidth, devices =>
            {
                // With the same two cabinets the span runs from 0 to 350 and the center is 175, so
                // the 100-wide cabinet goes to X 125 and the 200-wide one to X 75. Integer
                // division drops half pixels.
                int center = (devices.Min(x => x.XPosition) + devices.Max(x => x.XPosition + x.HorizontalResolution)) / 2;
                devices.ForEach(x => x.XPosition = center - (x.HorizontalResolution / 2));
            });
        }

        public void AlignTop(int zoneId = 0, int hOffset = 0, int hWidth = 0)
        {
            this.Align(zoneId, hOffset, hWidth, devices => { int top = devices.Min(x => x.YPosition); devices.ForEach(x => x.YPosition = top); });
        }

        public void AlignBottom(int zoneId = 0, int hOffset = 0, int hWidth = 0)
        {
            // Each bottom edge is moved to the lowest bottom edge; for example, heights 270 and
            // 540 with the lowest edge at 810 give Y 540 and Y 270.
            this.Align(zoneId, hOffset, hWidth, devices => { int bottom = devices.Max(x => x.YPosition + x.VerticalResolution); devices.ForEach(x => x.YPosition = bottom - x.VerticalResolution); });
        }

        public void AlignMiddle(int zoneId = 0, int hOffset = 0, int hWidth = 0)
        {
            this.Align(zoneId, hOffset, hWidth, devices =>
            {
                int middle = (devices.Min(x => x.YPosition) + devices.Max(x => x.YPosition + x.VerticalResolution)) / 2;
                devices.ForEach(x => x.YPosition = middle - (x.VerticalResolution / 2));
            });
        }

        /// <summary>
        /// Puts the cabinets side by side in one row, keeping their left-to-right order.
        /// </summary>
        public void AlignHorizontal(int zoneId = 0, int hOffset = 0, int hWidth = 0)
        {
            this.Align(zoneId, hOffset, hWidth, devices =>
            {
                // The row starts at the top-left corner of the group's bounding box, and X grows
                // by each cabinet's width, so cabinets touch with no gaps. Example: widths 100 and
                // 200 starting at X 50 give X 50 and X 150.
                int x = devices.Min(d => d.XPosition);
                int y = devices.Min(d => d.YPosition);
                // ToList fixes the order before any X is written. OrderBy is stable, so cabinets
                // with equal X keep their list order.
                foreach (DeviceInfo device in devices.OrderBy(d => d.XPosition).ToList())
                {
                    device.XPosition = x;
                    device.YPosition = y;
                    x += device.HorizontalResolution;
                }
            });
        }

        /// <summary>
        /// Stacks the cabinets in one column, keeping their top-to-bottom order.
        /// </summary>
        public void AlignVertical(int zoneId = 0, int hOffset = 0, int hWidth = 0)
        {
            this.Align(zoneId, hOffset, hWidth, devices =>
            {
                int x = devices.Min(d => d.XPosition);
                int y = devices.Min(d => d.YPosition);
                // Same scheme as AlignHorizontal but by Y: each cabinet starts where the one above
                // it ends.
                foreach (DeviceInfo device in devices.OrderBy(d => d.YPosition).ToList())
                {
                    device.XPosition = x;
                    device.YPosition = y;
                    y += device.VerticalResolution;
                }
            });
        }

        public void AutoAlignTopLeftZ(int zoneId = 0, int hOffset = 0, int hWidth = 0)
        {
            // The Boolean arguments are fromRight, fromBottom, byColumns and alternate. This is
            // the only grid command that passes a zone and a strip.
            this.AutoAlign(this.CurrentViewPort, zoneId, hOffset, hWidth, false, false, false, true);
        }

        public void AutoAlignBottomLeftZigZag()
        {
            this.AutoAlign(this.CurrentViewPort, 0, 0, 0, false, true, false, false);
        }

        public void AutoAlignBottomRightZigZag()
        {
            this.AutoAlign(this.CurrentViewPort, 0, 0, 0, true, true, false, false);
        }

        public void AutoAlignTopLeftPatern()
        {
            this.AutoAlign(this.CurrentViewPort, 0, 0, 0, false, false, true, false);
        }

        public void AutoAlignTopRightPatern()
        {
            this.AutoAlign(this.CurrentViewPort, 0, 0, 0, true, false, true, false);
        }

        public void AutoAlignBottomLeftPatern()
        {
            this.AutoAlign(this.CurrentViewPort, 0, 0, 0, false, true, true, false);
        }

        public void AutoAlignBottomRightPatern()
        {
            this.AutoAlign(this.CurrentViewPort, 0, 0, 0, true, true, true, false);
        }

        public void AutoAlignTopLeftZVertical()
        {
            this.AutoAlign(this.CurrentViewPort, 0, 0, 0, false, false, true, true);
        }

        public void AutoAlignTopRightZVertical()
        {
            this.AutoAlign(this.CurrentViewPort, 0, 0, 0, true, false, true, true);
        }

        public void AutoAlignBottomLeftZVertical()
        {
            this.AutoAlign(this.CurrentViewPort, 0, 0, 0, false, true, true, true);
        }

        public void AutoAlignBottomRightZVertical()
        {
            this.AutoAlign(this.CurrentViewPort, 0, 0, 0, true, true, true, true);
        }

        public void AutoAlign_LeftBottom_LeftRight_ZigZag_LeftToRight(string ipAddress)
        {
            // The first flag sets the direction inside each row of a band. The second sets which
            // end of the viewport the bands start from.
            this.AutoAlignBands(this.GetViewport(ipAddress), false, false);
        }

        public void AutoAlign_LeftBottom_RightLeft_ZigZag_LeftToRight(string ipAddress)
        {
            this.AutoAlignBands(this.GetViewport(ipAddress), true, false);
        }

        public void AutoAlign_RightBottom_LeftRight_ZigZag_RightToLeft(string ipAddress)
        {
            this.AutoAlignBands(this.GetViewport(ipAddress), false, true);
        }

        public void AutoAlign_RightBottom_RightLeft_ZigZag_RightToLeft(string ipAddress)
        {
            this.AutoAlignBands(this.GetViewport(ipAddress), true, true);
        }

        public void TopRightToBottomPillars()
        {
            // The flags are fromRight and fromBottom. Here the first zone takes the rightmost
            // column, and rows count down from the top.
            this.AutoAlignPillars(true, false);
        }

        public void BottomLeftToTopPillars()
        {
            this.AutoAlignPillars(false, true);
        }

        /// <summary>
        /// Stacks the pillar's cabinets from the bottom of its viewport at xPositionOffset and
        /// moves the offset past the pillar, for the next pillar of the row.
        /// </summary>
        public void AutoAlignBottomLeftPillar(string ipAddress, ref int xPositionOffset)
        {
            Viewport viewport = this.GetViewport(ipAddress);
            // An unknown viewport or one with no connected cabinet leaves xPositionOffset
            // unchanged.
            List<DeviceInfo> devices = viewport == null ? new List<DeviceInfo>() : viewport.ViewPortDevices.Where(x => x.ConnectionStatus).ToList();
            if (devices.Count == 0)
            {
                return;
            }

            // X is the viewport's left edge plus the running offset. Y starts at the viewport's
            // bottom edge, and each cabinet is placed above the previous one in list order; for
            // example, a bottom edge of 1080 and 270-high cabinets give Y 810, then 540.
            int x = viewport.ViewportXPostion + xPositionOffset;
            int y = viewport.ViewportYPostion + viewport.ViewportHeight;
            foreach (DeviceInfo device in devices)
            {
                y -= device.VerticalResolution;
                device.XPosition = x;
                device.YPosition = y;
            }

            // The offset grows by the widest cabinet of this pillar; for example, widths 100 and
            // 120 add 120.
            xPositionOffset += devices.Max(d => d.HorizontalResolution);
            this.RefreshViewport(viewport);
        }

        private void Align(int zoneId, int hOffset, int hWidth, Action<List<DeviceInfo>> align)
        {
            if (this.CurrentViewPort == null)
            {
                return;
            }

            // A zone id of 0 or below takes every connected cabinet. Above 0 it takes only the
            // alive cabinets of that zone.
            List<DeviceInfo> devices = this.CurrentViewPort.ViewPortDevices.Where(x => x.ConnectionStatus && (zoneId <= 0 || (x.ZoneId == zoneId && x.AliveStatus))).ToList();
            // Selection counts only among the filtered cabinets. If none of them is selected, the
            // whole filtered set is aligned.
            List<DeviceInfo> selected = devices.Where(x => x.IsSelectedInViewPort).ToList();
            if (selected.Count > 0)
            {
                devices = selected;
            }

            // When no cabinet matches, nothing happens, not even a refresh.
            if (devices.Count > 0)
            {
                align(devices);
                this.FinishLayout(this.CurrentViewPort);
            }
        }

        private void AutoAlign(Viewport viewport, int zoneId, int hOffset, int hWidth, bool fromRight, bool fromBottom, bool byColumns, bool alternate)
        {
            if (viewport == null)
            {
                return;
            }

            // Only the zone and alive filters apply here; Arrange drops disconnected cabinets
            // afterwards.
            List<DeviceInfo> devices = viewport.ViewPortDevices.Where(x => zoneId <= 0 || (x.ZoneId == zoneId && x.AliveStatus)).ToList();
            // With a zone, the grid spans the strip that starts hOffset past the viewport's X and
            // is hWidth wide. Arrange still uses one column when hWidth is narrower than a cell.
            int areaX = zoneId > 0 ? viewport.ViewportXPostion + hOffset : viewport.ViewportXPostion;
            int areaWidth = zoneId > 0 ? hWidth : viewport.ViewportWidth;
            this.Arrange(viewport, devices, areaX, areaWidth, (index, columns, rows) =>
            {
                // Example on 4 columns by 4 rows, filling by rows: index 5 gives major 1 and minor
                // 1, so column 1, row 1. With alternate set, the odd major flips minor to 4 - 1 -
                // 1 = 2, giving column 2. With fromBottom, row 1 becomes 4 - 1 - 1 = 2.
                int major = index / (byColumns ? rows : columns);
                int minor = index % (byColumns ? rows : columns);
                if (alternate && major % 2 == 1)
                {
                    minor = (byColumns ? rows : columns) - 1 - minor;
                }

                int column = byColumns ? major : minor;
                int row = byColumns ? minor : major;
                // On a 4x4 grid, index 16 gives row 4, past the last row, so the result is null
                // and the cabinet goes to the viewport origin.
                return column >= columns || row >= rows ? null : Tuple.Create(fromRight ? columns - 1 - column : column, fromBottom ? rows - 1 - row : row);
            });
        }

        private void AutoAlignBands(Viewport viewport, bool insideFromRight, bool bandsFromRight)
        {
            if (viewport == null)
            {
                return;
            }

            // All cabinets are passed here, and Arrange drops the disconnected ones, so index
            // counts connected cabinets only. No zone filter applies.
            this.Arrange(viewport, viewport.ViewPortDevices, viewport.ViewportXPostion, viewport.ViewportWidth, (index, columns, rows) =>
            {
                // With 4 rows, each band holds 8 cabinets, two per row, with rows filled from the
                // bottom. Example: index 5 gives band 0, inside 1 and row 3 - (5 % 8) / 2 = 1, so
                // column 1. With insideFromRight the column becomes 0; with bandsFromRight on 4
                // columns, band 0 starts at column 2.
                int band = index / (BandWidth * rows);
                int inside = index % BandWidth;
                int row = rows - 1 - ((index % (BandWidth * rows)) / BandWidth);
                // A band needs two whole columns. With 5 columns a third band would need 6, so its
                // cabinets go to the origin and the fifth column stays empty.
                if ((band + 1) * BandWidth > columns)
                {
                    return null;
                }

                int column = (bandsFromRight ? columns - ((band + 1) * BandWidth) : band * BandWidth) + (insideFromRight ? BandWidth - 1 - inside : inside);
                return Tuple.Create(column, row);
            });
        }

        private void AutoAlignPillars(bool fromRight, bool fromBottom)
        {
            Viewport viewport = this.CurrentViewPort;
            if (viewport == null)
            {
                return;
            }

            // Sorting by zone and then SetId keeps each zone's cabinets together. The index that
            // Arrange passes matches this list, because Arrange's connection filter keeps every
            // entry in the same order.
            List<DeviceInfo> devices = viewport.ViewPortDevices.Where(x => x.ConnectionStatus).OrderBy(x => x.ZoneId).ThenBy(x => x.SetId).ToList();
            // Zone ids come out in ascending order, and each zone's position in this list is its
            // column.
            List<int> zones = devices.Select(x => x.ZoneId).Distinct().ToList();
            this.Arrange(viewport, devices, viewport.ViewportXPostion, viewport.ViewportWidth, (index, columns, rows) =>
            {
                DeviceInfo device = devices[index];
                int column = zones.IndexOf(device.ZoneId);
                // The row is the cabinet's place within its zone by SetId. Example: with zones 3
                // and 5, the second cabinet of zone 5 gets column 1 and row 1; with fromRight on 4
                // columns, it moves to column 2.
                int row = devices.Where(x => x.ZoneId == device.ZoneId).ToList().IndexOf(device);
                return column >= columns || row >= rows ? null : Tuple.Create(fromRight ? columns - 1 - column : column, fromBottom ? rows - 1 - row : row);
            });
        }

        /// <summary>
        /// Places the connected devices on a grid of cells as large as the largest device;
        /// cell(index, columns, rows) gives each device's column and row, or null when it does
        /// not fit, in which case it goes to the viewport's origin.
        /// </summary>
        private void Arrange(Viewport viewport, IEnumerable<DeviceInfo> devices, int areaX, int areaWidth, Func<int, int, int, Tuple<int, int>> cell)
        {
            List<DeviceInfo> placed = devices.Where(x => x.ConnectionStatus).ToList();
            if (placed.Count == 0)
            {
                return;
            }

            // Math.Max(1, ...) keeps a zero resolution from dividing by zero, and guarantees at
            // least one column and one row when the area is smaller than a cell. Example: a
            // 1920x1080 viewport whose largest cabinet is 480x270 gives 4 columns and 4 rows; a
            // 500-wide cabinet gives only 3 columns.
            int cellWidth = Math.Max(1, placed.Max(x => x.HorizontalResolution));
            int cellHeight = Math.Max(1, placed.Max(x => x.VerticalResolution));
            int columns = Math.Max(1, areaWidth / cellWidth);
            int rows = Math.Max(1, viewport.ViewportHeight / cellHeight);
            for (int index = 0; index < placed.Count; index++)
            {
                Tuple<int, int> position = cell(index, columns, rows);
                // Columns are measured from areaX, but rows always start at the viewport's top. A
                // null cell puts the cabinet at the viewport origin, not at areaX.
                placed[index].XPosition = position == null ? viewport.ViewportXPostion : areaX + (position.Item1 * cellWidth);
                placed[index].YPosition = position == null ? viewport.ViewportYPostion : viewport.ViewportYPostion + (position.Item2 * cellHeight);
            }

            // The grid size used here is kept on the viewport, and UpdateCabinetLayoutInfo writes
            // it to the database.
            viewport.RowCount = rows;
            viewport.ColumnCount = columns;
            this.FinishLayout(viewport);
        }

        private void FinishLayout(Viewport viewport)
        {
            // Unsaved changes are marked only in edit layout mode; the view is redrawn in every
            // case.
            if (this.editLayoutMode)
            {
                this.ViewportDataChanged = true;
            }

            this.RefreshViewport(viewport);
            ApplicationVM.Instance.RefreshInformationView();
        }

        /// <summary>
        /// Hands the view a new copy of the device list (same order) so that it redraws the
        /// viewport.
        /// </summary>
        private void RefreshViewport(Viewport viewport)
        {
            this.OnUIThread(() =>
            {
                // Makes a new list of the same cabinets. Replacing the reference lets bindings see
                // a change even when only positions inside the list moved.
                viewport.ViewPortDevices = viewport.ViewPortDevices.ToList();
                if (viewport == this.CurrentViewPort)
                {
                    this.NotifyPropertyChanged(nameof(this.CurrentViewPort));
                }
            });
        }

        private Viewport CreateViewport(DeviceInfo node)
        {
            // The output resolution comes from the parent S-Box when the node has a parent address
            // that DeviceInfoHelper knows, and from the node itself otherwise.
            DeviceInfo sbox = string.IsNullOrEmpty(node.IPAddressParent) ? node : (DeviceInfoHelper.GetDeviceInfo(node.IPAddressParent) ?? node);
            Tuple<int, int> size = Viewport.OutputResolution(sbox);
            Viewport viewport = new Viewport
            {
                ViewPortDevices = node.SubDevices.ToList(),
                ViewportXPostion = 0,
                ViewportYPostion = 0,
                ViewportWidth = size.Item1,
                ViewportHeight = size.Item2
            };
            // The indexer overwrites any existing entry for this address.
            this.ViewportDictionary[node.IPAddress] = viewport;
            return viewport;
        }

        private void OnUIThread(Action action)
        {
            // The action runs inline on the UI thread, or when there is no WPF Application.
            // Otherwise BeginInvoke queues it and returns without waiting, so it runs later.
            if (Application.Current == null || Application.Current.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(action);
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            // Nothing is raised when no handler is attached.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
