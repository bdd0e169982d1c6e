/*
 * Manages the background work that loads, deletes and finishes connections to display controller
 * devices, and keeps the tree view, viewport, monitor log and progress bars in step with each one.
 * Loading sends the device's stored settings to LEDWorkflowCLIWrapper by a path chosen by
 * reachability and model type, then rebuilds the device node from the wrapper's data and swaps it
 * into the tree on the UI thread. Deleting removes child and parent nodes from the tree and from
 * the wrapper. The connection-completed handler acts only when the shared progressBarCount reaches
 * zero, then sorts successes from failures or undoes a cancelled batch. Both completion handlers
 * close the shared progressBar and progressBarConnection fields and set them to null.
 */
namespace LEDDisplayManagement.ViewModel
{
    using LEDDisplayManagement.Dialogs;
    using LEDDisplayManagement.Helpers;
    using LEDWorkflowCLIWrapper;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    internal partial class ApplicationVM : INotifyPropertyChanged
    {
        #region Private Method

        /// <summary>
        /// Loads the eachconnection.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void bgworker_LoadConnections_DoWork(object sender, DoWorkEventArgs e)
        {
            // Any exception thrown below, including a null MACAddress or a wrapper failure, is
            // caught and logged at the end instead of reaching the worker's completion as an
            // error.
            DeviceInfo deviceInfoSBoxToEdit;
            try
            {
                // The worker argument must be a DeviceInfo; any other value makes this null, so
                // nothing runs and e.Result is left null.
                deviceInfoSBoxToEdit = e.Argument as DeviceInfo;

                if (deviceInfoSBoxToEdit != null)
                {
                    // The bound is 1, so the body runs exactly once for the given device.
                    for (int i = 0; i < 1; i++)
                    {
                        // Looks up the dictionary key whose value equals the device's model type;
                        // if no entry matches, FirstOrDefault gives the default key, which is what
                        // is formatted into the log text.
                        string modelTypeName = UIHelpers.ModelTypeDictionary.FirstOrDefault(x => x.Value == deviceInfoSBoxToEdit.ModelType).Key;
                        Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBoxToEdit.IPAddress, string.Format(CultureInfo.InvariantCulture, "Load connection start [{0}].", modelTypeName), true);
                        LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.GetInstance();
                        // Marks the device as selected in the tree before the wrapper calls below.
                        deviceInfoSBoxToEdit.IsSelectedInTreeView = true;
                        bool isIpNotReachable = false;
                        // When the IP does not answer, the device is recorded as powered off and
                        // disconnected, and the progress bar is still advanced.
                        if (CommonHelper.IsIPReachable(deviceInfoSBoxToEdit.IPAddress) == false)
                        {
                            isIpNotReachable = true;
                            wrapper.UpdateSBoxPowerDB(deviceInfoSBoxToEdit.IPAddress, false);
                            wrapper.UpdateDeviceConnectionStatusDB(deviceInfoSBoxToEdit.IPAddress, false);
                            // Both counters go up by one, so the gap between total and connected
                            // cabinets stays the same for this device.
                            progressBarConnectionVM.TotalCabinets++;
                            progressBarConnectionVM.ConnectedCabinets++;
                            Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBoxToEdit.IPAddress, string.Format(CultureInfo.InvariantCulture, "IP not reachable."), true, true);
                        }

                        // Normalises the MAC for the wrapper, e.g. "AA:BB:CC:DD:EE:FF" becomes
                        // "aabbccddeeff"; the invariant culture keeps the lowercasing independent
                        // of the user's locale.
                        string actualMac = deviceInfoSBoxToEdit.MACAddress.Replace(":", "").ToLower(CultureInfo.InvariantCulture);
                        // Only one branch runs: unreachable devices get a dummy connection, and
                        // reachable ones are edited by model type.
                        if (isIpNotReachable)
                        {
                            wrapper.AddConnectionDummy(deviceInfoSBoxToEdit.Name, deviceInfoSBoxToEdit.IPAddress, (int)deviceInfoSBoxToEdit.ModelType, actualMac, deviceInfoSBoxToEdit.PINHelper.PIN);
                        }
                        else if (deviceInfoSBoxToEdit.ModelType == ModelType.WithoutCabinetIP)
                        {
                            wrapper.EditConnection(deviceInfoSBoxToEdit.IPAddress, deviceInfoSBoxToEdit.Name, deviceInfoSBoxToEdit.CabinetCount, deviceInfoSBoxToEdit.IsAutoSetId, false, actualMac, deviceInfoSBoxToEdit.PINHelper.PIN, this.isGetNewData);
                        }
                        else if (deviceInfoSBoxToEdit.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoSBoxToEdit.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                        {
                            // The array has exactly CabinetGroupCountMax slots and is indexed by
                            // port, so every port gets an entry whether or not a cabinet group
                            // exists on it.
                            ManagedCGConnectionDataEx[] managedCGConnectionDatas = new ManagedCGConnectionDataEx[deviceInfoSBoxToEdit.CabinetGroupCountMax];
                            for (int portIdx = 0; portIdx < deviceInfoSBoxToEdit.CabinetGroupCountMax; portIdx++)
                            {
                                // Finds the cabinet group on this port; if two sub-devices share a
                                // port, only the first is used.
                                DeviceInfo deviceInfoCG = deviceInfoSBoxToEdit.SubDevices.FirstOrDefault(x => x.PortIndex == portIdx);
                                if (deviceInfoCG != null)
                                {
                                    // A configured group sends its own name, IP and path settings
                                    // together with the parent device's PIN.
                                    managedCGConnectionDatas[portIdx] = new ManagedCGConnectionDataEx(
                                        deviceInfoCG.Name,
                                        deviceInfoCG.IPAddressHelper.ActualIPOrZeroIPIfDefault,
                                        deviceInfoSBoxToEdit.PINHelper.PIN,
                                        deviceInfoCG.PortIndex,
                                        deviceInfoCG.PathType,
                                        deviceInfoCG.RedunPortIndex,
                                        deviceInfoCG.CabinetCountList,
                                        deviceInfoCG.IsAutoSetIdList);
                                }
                                else
                                {
                                    // An empty port gets a placeholder named from its 1-based
                                    // number, e.g. port index 2 becomes "Cabinet Group 3", with a
                                    // zero IP, no PIN and five-entry lists of zero counts and
                                    // false flags.
                                    managedCGConnectionDatas[portIdx] = new ManagedCGConnectionDataEx(
                                        "Cabinet Group " + (portIdx + 1).ToString(),
                                        "0.0.0.0",
                                        string.Empty,
                                        portIdx,
                                        0,
                                        0,
                                        Enumerable.Repeat(0, 5).ToList(),
                                        Enumerable.Repeat(false, 5).ToList());
                                }
                            }

                            // The returned flag decides whether the cabinet groups are added; when
                            // it is false the groups are not added here.
                            bool determinedPath = wrapper.EditConnectionTizenOutDoor(
                                deviceInfoSBoxToEdit.IPAddress,
                                deviceInfoSBoxToEdit.Name,
                                (int)deviceInfoSBoxToEdit.ModelType,
                                deviceInfoSBoxToEdit.PathType,
                                deviceInfoSBoxToEdit.PINHelper.PIN,
                                actualMac,
                                true,
                                new System.Collections.ObjectModel.Collection<ManagedCGConnectionDataEx>(managedCGConnectionDatas),
                                true,
                                this.isGetNewData);
                            if (determinedPath == true)
                            {
                                // Adds each cabinet group IP reported by the wrapper concurrently;
                                // Parallel.ForEach returns only after every addition finishes, so
                                // the cancel check below sees the state after all of them.
                                Parallel.ForEach(wrapper.GetTizenCabinetGroupsIPAddress(deviceInfoSBoxToEdit.IPAddress), tizenCabinetGroupIPAddress =>
                                {
                                    wrapper.AddConnectionTizenCabinetGroups(deviceInfoSBoxToEdit.IPAddress, tizenCabinetGroupIPAddress, this.isGetNewData, true, new List<bool>());
                                });
                                // If the user cancelled while the groups were being added, the
                                // connection just set up for this device is uninitialised again.
                                if (Instance.ProgressBarConnectionVM.CancelTask)
                                {
                                    wrapper.UnInitializeConnection(deviceInfoSBoxToEdit.IPAddress);
                                }
                            }
                        }
                        else
                        {
                            // Unlike the outdoor path, this one builds a growing collection, but
                            // it still adds one entry per port in port order.
                            var managedCGConnectionDatas = new System.Collections.ObjectModel.Collection<ManagedCGConnectionData>();
                            for (int portIdx = 0; portIdx < deviceInfoSBoxToEdit.CabinetGroupCountMax; portIdx++)
                            {
                                DeviceInfo deviceInfoCG = deviceInfoSBoxToEdit.SubDevices.FirstOrDefault(x => x.PortIndex == portIdx);
                                // Looks up the matching IG sub-device on the same port; its IP is
                                // sent alongside the cabinet group's.
                                DeviceInfo deviceInfoIG = deviceInfoSBoxToEdit.SubDevicesIG.FirstOrDefault(x => x.PortIndex == portIdx);
                                if (deviceInfoCG != null)
                                {
                                    // For the all-in-one model the cabinet group's own DeviceInfo
                                    // is overwritten before it is packed, so the new count and
                                    // auto-set flag remain on the object after this call.
                                    if (deviceInfoCG.ModelType == ModelType.WithCabinetIPAllInOne)
                                    {
                                        deviceInfoCG.CabinetCount = Int32.MaxValue;
                                        deviceInfoCG.IsAutoSetId = false;
                                    }

                                    // When no IG sub-device exists on this port, an empty string
                                    // is sent as the IG IP.
                                    managedCGConnectionDatas.Add(new ManagedCGConnectionData(
                                        deviceInfoCG.Name,
                                        deviceInfoCG.IPAddressHelper.ActualIPOrZeroIPIfDefault,
                                        deviceInfoIG != null ? deviceInfoIG.IPAddressHelper.ActualIPOrZeroIPIfDefault : string.Empty,
                                        deviceInfoCG.PortIndex,
                                        deviceInfoCG.CabinetCount,
                                        deviceInfoCG.IsAutoSetId));
                                }
                                else
                                {
                                    // Unlike the outdoor placeholder, this one sends zero IPs for
                                    // both the group and the IG slot, with a zero cabinet count
                                    // and auto-set off.
                                    managedCGConnectionDatas.Add(
                                  new ManagedCGConnectionData(
                                        "Cabinet Group " + (portIdx + 1).ToString(),
                                        "0.0.0.0",
                                        "0.0.0.0",
                                        portIdx,
                                        0,
                                        false));
                                }
                            }

                            // Passes -1 and 0 as fixed arguments; the group addition and cancel
                            // handling that follow mirror the outdoor branch.
                            if (wrapper.EditConnectionTizen(deviceInfoSBoxToEdit.IPAddress, deviceInfoSBoxToEdit.Name, (int)deviceInfoSBoxToEdit.ModelType, -1, deviceInfoSBoxToEdit.UseIGIP, 0, deviceInfoSBoxToEdit.PINHelper.PIN, actualMac, true, managedCGConnectionDatas, true, this.isGetNewData))
                            {
                                Parallel.ForEach(wrapper.GetTizenCabinetGroupsIPAddress(deviceInfoSBoxToEdit.IPAddress), tizenCabinetGroupIPAddress =>
                                    {
                                        wrapper.AddConnectionTizenCabinetGroups(deviceInfoSBoxToEdit.IPAddress, tizenCabinetGroupIPAddress, this.isGetNewData, true, new List<bool>());
                                    });
                                if (Instance.ProgressBarConnectionVM.CancelTask)
                                {
                                    wrapper.UnInitializeConnection(deviceInfoSBoxToEdit.IPAddress);
                                }
                            }
                        }

                        // Disconnected cabinets are purged for every model except the two 4K
                        // outdoor ones, including unreachable and non-cabinet-IP devices.
                        if (deviceInfoSBoxToEdit.ModelType != ModelType.WithCabinetIP4KOutdoor
                            && deviceInfoSBoxToEdit.ModelType != ModelType.WithCabinetIP4KOutdoorFascia)
                        {
                            wrapper.DeleteDisconnectedCabinets(deviceInfoSBoxToEdit.IPAddress);
                        }

                        // Builds a fresh device node from the wrapper's data for this IP, using
                        // the edited node as its source; this new object replaces the old one in
                        // the tree below.
                        DeviceInfo deviceInfoSBox = FillConnectionData(deviceInfoSBoxToEdit.IPAddress, deviceInfoSBoxToEdit);
                        // The sync multiplier is fetched from the device before the device data is
                        // read, and the genlock values from that data are copied next.
                        wrapper.GetSyncMultiplierFromSBox(deviceInfoSBox.IPAddress);
                        var sbox = wrapper.GetSBoxData(deviceInfoSBox.IPAddress);
                        // Genlock values go to the current device only when both the wrapper data
                        // and a current device exist.
                        if (sbox != null && DeviceInfoHelper.CurrentSBox != null)
                        {
                            DeviceInfoHelper.CurrentSBox.GenLockSignalInformationData.m_nSyncMutiplier = sbox.genLockSignalInformation.m_nSyncMutiplier;
                            DeviceInfoHelper.CurrentSBox.GenLockSignalInformationData.m_nGLSIVFrequency = sbox.genLockSignalInformation.m_nGLSIVFrequency;
                        }

                        if (deviceInfoSBox != null)
                        {
                            // Dispatcher.Invoke runs the tree swap on the UI thread and blocks
                            // until it completes, so the new node is in the tree before the
                            // viewport updates below.
                            Application.Current.Dispatcher.Invoke(
                               () =>
                               {
                                   Instance.TreeViewVM.RemoveAndAddDeviceInfo(deviceInfoSBoxToEdit, deviceInfoSBox);
                                   deviceInfoSBox.IsSelectedInTreeView = true;
                                   Instance.ViewPortVM.CloseEditLayoutMode();
                               });
                            // Viewport, dehumidification and failure logging are skipped for
                            // unreachable devices, which were already logged as unreachable.
                            if (!isIpNotReachable)
                            {
                                if (deviceInfoSBox.IsTizenSBox)
                                {
                                    // Refreshes the viewport for each cabinet group and selects it
                                    // in the tree.
                                    foreach (DeviceInfo deviceInfoCG in deviceInfoSBox.SubDevices)
                                    {
                                        if (deviceInfoCG != null)
                                        {
                                            Instance.ViewPortVM.UpdateViewport(deviceInfoCG.IPAddress);
                                            deviceInfoCG.IsSelectedInTreeView = true;
                                        }
                                    }
                                    // The dehumidification query needs at least one cabinet group
                                    // with a zone card, and it is skipped for the 4K outdoor
                                    // models.
                                    if (deviceInfoSBox.ModelType != ModelType.WithCabinetIP4KOutdoor
                                        && deviceInfoSBox.ModelType != ModelType.WithCabinetIP4KOutdoorFascia
                                        && deviceInfoSBox.SubDevices.Count() > 0
                                        && deviceInfoSBox.SubDevices[0].SubDevices.Count() > 0)
                                    {
                                        // Only the first zone card of the first cabinet group is
                                        // asked; its answer is stored on the parent device.
                                        DeviceInfo deviceInfoZoneCard = deviceInfoSBox.SubDevices[0].SubDevices[0];
                                        bool isRunning = false;
                                        int hourLeft = 0, minutesLeft = 0;
                                        // The ref values are kept only when the call succeeds;
                                        // otherwise the status is reset to not running with 0
                                        // hours and 0 minutes left.
                                        if (wrapper.GetDehumidificationStatus(deviceInfoSBox.IPAddress, deviceInfoZoneCard.IPAddress, deviceInfoZoneCard.ZoneId, deviceInfoZoneCard.SetId, ref isRunning, ref hourLeft, ref minutesLeft))
                                        {
                                            deviceInfoSBox.DehumidificationRunning = isRunning;
                                            deviceInfoSBox.DehumidificationHourLeft = hourLeft;
                                            deviceInfoSBox.DehumidificationMinLeft = minutesLeft;
                                        }
                                        else
                                        {
                                            deviceInfoSBox.DehumidificationRunning = false;
                                            deviceInfoSBox.DehumidificationHourLeft = 0;
                                            deviceInfoSBox.DehumidificationMinLeft = 0;
                                        }
                                    }
                                }
                                // The node's ConnectionStatus comes from FillConnectionData, so a
                                // reachable device that still did not connect gets its own log
                                // entry.
                                if (!deviceInfoSBox.ConnectionStatus)
                                {
                                    Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, string.Format(CultureInfo.InvariantCulture, "Failed to connect."), true, true);
                                }
                            }

                            // The end entry is logged for reachable and unreachable devices alike,
                            // whenever a node was built.
                            Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, string.Format(CultureInfo.InvariantCulture, "Load connection end."), true);
                        }

                        // Output inversion is refreshed only for the current device, and only when
                        // it belongs to the eCS4B series with IGResolution equal to 3.
                        if (DeviceInfoHelper.CurrentSBox != null
                            && DeviceInfoHelper.CurrentSBox.ModelNameSeries == ModelNameSeries.eCS4B
                            && DeviceInfoHelper.CurrentSBox.IGResolution == 3)
                        {
                            DeviceInfoHelper.CurrentSBox.OutPortOutputInversion = wrapper.GetOutPortOutputInvert(DeviceInfoHelper.CurrentSBox.IPAddress);
                            SetOutputDiagonalInversionValues(DeviceInfoHelper.CurrentSBox);
                        }
                    }

                    // Set only after a DeviceInfo argument was processed without an exception; an
                    // exception before this line leaves e.Result null.
                    e.Result = false;
                }
            }
            catch (Exception ex)
            {
                // Swallowing the exception means RunWorkerCompleted sees no error, and the node
                // may be left half updated.
                Logger.Log(ex);
            }
        }

        /// <summary>
        /// Sets the output diagonal inversion values.
        /// </summary>
        /// <param name="deviceInfoSBox">The device information SBox.</param>
        private static void SetOutputDiagonalInversionValues(DeviceInfo deviceInfoSBox)
        {
            // Reads the inversion value from the wrapper itself rather than from the device's
            // OutPortOutputInversion property.
            int outPortOutputInversion = LEDWorkflowCLIWrapper.GetInstance().GetOutPortOutputInvert(deviceInfoSBox.IPAddress);
            // Converts to a base-2 string with no leading zeros, e.g. 192 becomes "11000000" and 3
            // becomes "11".
            string binaryOutPortOutputInversion = Convert.ToString(outPortOutputInversion, 2);
            // Integer division: a CabinetGroupCountMax of 8 gives 2 outputs, and anything below 4
            // gives 0.
            int numOfOutputs = deviceInfoSBox.CabinetGroupCountMax / 4;
            // Pads to at least 8 characters, so 3 becomes "00000011"; longer strings are left
            // unchanged.
            binaryOutPortOutputInversion = binaryOutPortOutputInversion.PadLeft(8, '0');
            // Pads on the right to 8 characters per output with '0'. With 192 and 8 groups the
            // string is "1100000000000000", so ports with PortIndex 4 or more read the padding
            // when the value is 255 or less.
            binaryOutPortOutputInversion = binaryOutPortOutputInversion.PadRight(numOfOutputs * 8, '0');
            foreach (DeviceInfo deviceInfoCG in deviceInfoSBox.SubDevices)
            {
                // Each port owns two characters at PortIndex*2; PortIndex*2+2 must not exceed the
                // string length, or Substring throws.
                var portValue = binaryOutPortOutputInversion.Substring(deviceInfoCG.PortIndex * 2, 2);
                // Only "11" counts as inverted, e.g. "11" is 3 and is inverted, while "10" and
                // "01" are not.
                deviceInfoCG.IsOutputInverted = (Convert.ToInt32(portValue, 2)) == 3;
                // Inverted groups are aligned top-right and marked upside down, the rest top-left
                // and not upside down, so the layout flags agree with the device value.
                if (deviceInfoCG.IsOutputInverted)
                {
                    Instance.ViewPortVM.AutoAlignTopRightZigZag(deviceInfoCG.IPAddress);
                    // UpsidedownCabinetGroups is indexed by PortIndex, so it must have a slot for
                    // every port index present.
                    Instance.GroupLayoutVM.UpsidedownCabinetGroups[deviceInfoCG.PortIndex] = true;
                }
                else
                {
                    Instance.ViewPortVM.AutoAlignTopLeftZigZag(deviceInfoCG.IPAddress);
                    Instance.GroupLayoutVM.UpsidedownCabinetGroups[deviceInfoCG.PortIndex] = false;
                }
            }
        }

        /// <summary>
        /// Gets the output inversion port.
        /// </summary>
        /// <param name="OutPortOutputInversion">The out port output inversion.</param>
        /// <param name="port">The port.</param>
        /// <returns></returns>
        private OutPortOutputInversion GetOutputInversionPort(int outPortOutputInversion, int port)
        {
            // Ports outside 1 to 8 match neither branch and return 0.
            int portValue = 0;
            if (port <= 4)
            {
                // Ports 1 to 4 read two-bit fields in the low byte from the top down, e.g. with
                // 192 port 1 shifts by 6 and gives (192 >> 6) & 3 = 3, and port 4 shifts by 0.
                // Port 0 or below also takes this branch, with a shift of 8 or more.
                portValue = (outPortOutputInversion >> ((4 - port) * 2)) & 3;
            }
            else if (port <= 8)
            {
                // Ports 5 to 8 read the second byte the same way, so port 5 shifts by 14 and port
                // 8 by 8.
                portValue = (outPortOutputInversion >> (8 + ((8 - port) * 2))) & 3;
            }

            // Casts the two-bit value 0 to 3 straight to the enum.
            return (OutPortOutputInversion)portValue;
        }
        #endregion

        #region Method

        /// <summary>
        /// Deletes the connection.
        /// </summary>
        /// <param name="deviceInfoSBox">The device information SBox.</param>
        public void DeleteConnection(DeviceInfo deviceInfoSBox)
        {
            // The dialog is stored in the shared field that the completion handlers close and set
            // to null.
            progressBar = new ProgressBar("Deleting...", false, null, true);

            if (progressBar != null)
            {
                // Background worker started.
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += bgworker_DeleteConnection_DoWork;
                    bgworker.RunWorkerCompleted += bgworker_RunWorkerCompleted;
                    // The DeviceInfo is passed as the worker argument and read back from
                    // e.Argument in the DoWork handler.
                    bgworker.RunWorkerAsync(deviceInfoSBox);
                }

                // The progress dialog is shown after the work starts; bgworker_RunWorkerCompleted
                // closes it.
                progressBar.ShowProgress();
            }
        }

        /// <summary>
        /// Deletes the each connection.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void bgworker_DeleteConnection_DoWork(object sender, DoWorkEventArgs e)
        {
            // A null or non-DeviceInfo argument makes the whole deletion a no-op.
            DeviceInfo deviceInfoSBox = e.Argument as DeviceInfo;

            if (deviceInfoSBox != null)
            {
                LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.GetInstance();
                if (deviceInfoSBox.IsTizenSBox)
                {
                    // A 4K outdoor device that is paired with a sibling is unpaired before its own
                    // children are deleted.
                    if (deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                    {
                        if (deviceInfoSBox.DeviceInfoSibling != null)
                        {
                            DeviceInfo deviceInfoSiblingSBox = deviceInfoSBox.DeviceInfoSibling;

                            // Remove redundent connection.
                            deviceInfoSBox.RedunIPAddress = string.Empty;
                            deviceInfoSiblingSBox.NotifyIsPaired();
                            foreach (DeviceInfo deviceInfoZoneCard in deviceInfoSiblingSBox.SubDevices)
                            {
                                // Keeps only the entries whose IP equals the zone card's own IP,
                                // which drops cabinets added from the device being deleted.
                                deviceInfoZoneCard.SubDevices.RemoveAll(x => x.IPAddress != deviceInfoZoneCard.IPAddress);
                                deviceInfoZoneCard.NotifyUI();
                            }

                            // Update connected or disconnected count for remaining dhumidification for ipoutdoor 4k.
                            deviceInfoSiblingSBox.UpdateConnectedDisconnectedStatus();
                        }
                    }

                    // Cabinet groups are removed from both the tree and the wrapper, while IG
                    // sub-devices are removed from the wrapper only because they have no tree node
                    // here.
                    foreach (DeviceInfo deviceInfoCG in deviceInfoSBox.SubDevices)
                    {
                        Instance.TreeViewVM.RemoveDeviceInfo(deviceInfoCG);
                        wrapper.DeleteConnection(deviceInfoCG.IPAddress);
                    }

                    foreach (DeviceInfo deviceInfoIG in deviceInfoSBox.SubDevicesIG)
                    {
                        wrapper.DeleteConnection(deviceInfoIG.IPAddress);
                    }
                }

                // The parent is removed last, after all of its children.
                Instance.TreeViewVM.RemoveDeviceInfo(deviceInfoSBox);
                wrapper.DeleteConnection(deviceInfoSBox.IPAddress);

                Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBox.IPAddress, string.Format(CultureInfo.InvariantCulture, "Connection deleted."), true);

                // When the last device is gone, the window returns to the new connection tab.
                if (Instance.TreeViewVM.DeviceInfoCollection.Count == 0)
                {
                    Instance.ShowHideMainWindowTabs(MainWindowTabs.NewConnectionTab);
                }

                Instance.ViewPortVM.UpdateViewportLabel();
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the bgworker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Restores the cursor and closes whichever of the two shared progress dialogs is open;
            // setting each field to null keeps a second completion from closing it again.
            CommonHelper.SetDefaultCursor();
            if (progressBar != null)
            {
                progressBar.CloseProgress();
                progressBar = null;
            }

            if (progressBarConnection != null)
            {
                progressBarConnection.CloseProgress();
                progressBarConnection = null;
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the bgworker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void bgworker_Connection_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Every connection worker shares this handler, and only the one that brings the
            // counter to zero runs the batch finish below.
            progressBarCount--;

            if (progressBarCount == 0)
            {
                // A cancelled batch skips the success and failure sorting and goes to the cancel
                // branch instead.
                if (!this.ProgressBarConnectionVM.CancelTask)
                {
                    int successfulConnectionCount = 0;
                    NewConnectionVM connection = null;
                    bool runGenLockCheck = false;
                    // A missing result counts as false, and a false result skips the success and
                    // failure sorting and tab switching.
                    if (e.Result != null)
                    {
                        runGenLockCheck = (bool)e.Result;
                    }

                    if (runGenLockCheck)
                    {
                        // Adding successfull conncetions from New connection tab to device tree and removing from new connection tab list.
                        if (Instance.NewConnectionList.Count > 0)
                        {
                            // A selected pending connection counts as a success when its IP is in
                            // the tree; it is removed from the pending list, and connection keeps
                            // the last one found.
                            foreach (var deviceSBox in Instance.TreeViewVM.DeviceInfoCollection)
                            {
                                // This is an exact, case-sensitive string match on the IP address.
                                var foundConnection = Instance.NewConnectionList.FirstOrDefault(x => x.IPAddress.Equals(deviceSBox.IPAddress));

                                if (foundConnection != null && foundConnection.IsSelected)
                                {
                                    successfulConnectionCount++;
                                    connection = foundConnection;
                                    Instance.NewConnectionList.Remove(foundConnection);
                                }
                            }
                        }

                        // Failed connections will remain in new connection tab and fail connection dialog pops up.
                        if (Instance.NewConnectionList.Count > 0)
                        {
                            // The dialog list is rebuilt from scratch for each batch, with one
                            // entry per connection still pending.
                            this.ConnectionFailVM.FailConnections.Clear();
                            foreach (NewConnectionVM connectionVM in NewConnectionList)
                            {
                                string error = string.Empty;

                                // Errors are matched by substring in this order, so the first
                                // marker found wins; anything unmatched gets the generic retry
                                // message.
                                if (connectionVM.Error.Contains("[TLS PreHandshake - PIN required]"))
                                {
                                    error = "Enter the device PIN for connection when the device's Secured Protocol is On.";
                                }
                                else if (connectionVM.Error.Contains("[TLS PreHandshake - PIN not required]"))
                                {
                                    error = "Device PIN is not needed for connection when the device's Secured Protocol is Off.";
                                }
                                else if (connectionVM.Error.Contains("[Invalid Pin]"))
                                {
                                    error = "The entered PIN is incorrect. Please try again.";
                                }
                                else if (connectionVM.Error.Contains("[Device Blocked]"))
                                {
                                    error = "Device is blocked because Invalid PIN was entered 5 times. To reconnect, please restart your device.";
                                }
                                else if (connectionVM.Error.Contains("IP not reachable."))
                                {
                                    error = "IP not reachable.";
                                }
                                else
                                {
                                    error = "Failed to connect. Please try again.";
                                }

                                this.ConnectionFailVM.AddFailConnection(connectionVM.Name, connectionVM.IPAddress, error);
                                // Clearing the error lets a later attempt start without the old
                                // message.
                                connectionVM.Error = string.Empty;
                            }

                            // The dialog is modal and centred on the main window, so this handler
                            // waits until the user closes it.
                            Dialogs.ConnectionFail connectionFail = new Dialogs.ConnectionFail
                            {
                                Owner = Application.Current.MainWindow,
                                WindowStartupLocation = WindowStartupLocation.CenterOwner
                            };

                            connectionFail.ShowDialog();
                        }
                        else if (successfulConnectionCount == 1)
                        {
                            // QRD scenario, After successfull 1 connection we need to land into layout configuration page.
                            Application.Current.Dispatcher.Invoke(
                               () =>
                               {
                                   if (connection != null)
                                   {
                                       DeviceInfo deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(connection.IPAddress);

                                       if (deviceInfoSBox != null)
                                       {
                                           deviceInfoSBox.IsSelectedInTreeView = true;
                                       }

                                       // Exiting the layout editor returns to the device tab.
                                       Instance.ViewPortVM.EditLayoutParentTab = MainWindowTabs.DeviceTab;

                                       // Tizen devices show their first cabinet group in the
                                       // viewport when one exists, otherwise the device itself.
                                       if (deviceInfoSBox.IsTizenSBox)
                                       {
                                           if (deviceInfoSBox.SubDevices.Count > 0)
                                           {
                                               Instance.TreeViewVM.IsTizenSBoxSelected = false;
                                               Instance.ViewPortVM.UpdateViewport(deviceInfoSBox.SubDevices[0].IPAddress);
                                           }
                                           else
                                           {
                                               Instance.ViewPortVM.UpdateViewport(deviceInfoSBox.IPAddress);
                                           }

                                           // The 4K outdoor fascia and all-in-one models open the
                                           // device tab, and every other model opens the layout
                                           // editor.
                                           if (deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia || deviceInfoSBox.ModelType == ModelType.WithCabinetIPAllInOne)
                                           {
                                               Instance.ShowHideMainWindowTabs(MainWindowTabs.DeviceTab);
                                           }
                                           else
                                           {
                                               Instance.ViewPortVM.OpenEditLayoutMode();
                                           }
                                       }
                                       else if (deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia || deviceInfoSBox.ModelType == ModelType.WithCabinetIPAllInOne)
                                       {
                                           Instance.ShowHideMainWindowTabs(MainWindowTabs.DeviceTab);
                                       }
                                       else
                                       {
                                           Instance.ViewPortVM.OpenEditLayoutMode();
                                       }
                                   }
                               });
                            // Runs after the synchronous Invoke above returns, so the device tab
                            // is shown whichever branch ran inside it.
                            Instance.ShowHideMainWindowTabs(MainWindowTabs.DeviceTab);
                        }
                        else
                        {
                            Instance.ShowHideMainWindowTabs(MainWindowTabs.HomeTab);
                        }
                    }

                    // Runs for every batch that was not cancelled, whatever the result, and
                    // relinks paired 4K outdoor zone cards.
                    foreach (DeviceInfo deviceInfoSBox in Instance.TreeViewVM.DeviceInfoCollection)
                    {
                        if (deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoSBox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                        {
                            foreach (DeviceInfo deviceInfoZoneCard in deviceInfoSBox.SubDevices)
                            {
                                DeviceInfo deviceInfoSiblingTizen = deviceInfoZoneCard.DeviceInfoSibling;
                                if (deviceInfoSiblingTizen != null)
                                {
                                    // Removes everything except the card's own entry, then appends
                                    // the sibling's own sub-devices, so the list holds this card
                                    // plus its sibling's cabinets without duplicates from earlier
                                    // runs.
                                    deviceInfoZoneCard.SubDevices.RemoveAll(x => x.IPAddress != deviceInfoZoneCard.IPAddress);
                                    deviceInfoZoneCard.SubDevices.AddRange(deviceInfoSiblingTizen.SubDevicesOwn);

                                    deviceInfoZoneCard.NotifyUIVideoPath();
                                    deviceInfoZoneCard.NotifyUI();

                                    // The viewport is refreshed only when one is showing a device,
                                    // and the paired sibling is refreshed too.
                                    if (!string.IsNullOrEmpty(Instance.ViewPortVM.CurrentViewportIPAddress))
                                    {
                                        Application.Current.Dispatcher.Invoke(
                                        () =>
                                        {
                                            Instance.ViewPortVM.UpdateViewport(Instance.ViewPortVM.CurrentViewportIPAddress);
                                            DeviceInfo deviceInfoViewportSBox = DeviceInfoHelper.GetDeviceInfo(Instance.ViewPortVM.CurrentViewportIPAddress);
                                            // DeviceInfoHelper.GetDeviceInfo must return a device
                                            // for the current viewport IP here, since its sibling
                                            // is read directly.
                                            DeviceInfo deviceInfoSBoxSibling = deviceInfoViewportSBox.DeviceInfoSibling;
                                            if (deviceInfoSBoxSibling != null)
                                            {
                                                Instance.ViewPortVM.UpdateViewport(deviceInfoSBoxSibling.IPAddress);
                                            }
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Cancel Connection.
                    Application.Current.Dispatcher.Invoke(
                       () =>
                       {
                           // Each pending connection is deleted through DeleteConnection, which
                           // starts its own worker and progress dialog for that device.
                           foreach (NewConnectionVM connectionVM in NewConnectionList)
                           {
                               DeviceInfo deviceInfoSBox = DeviceInfoHelper.GetDeviceInfo(connectionVM.IPAddress);
                               DeleteConnection(deviceInfoSBox);
                           }
                       });
                }

                // These steps run for both the normal and the cancelled path once the last worker
                // finishes.
                this.TreeViewVM.SyncGroupAndDeviceInfoCollections();

                // ToList takes a snapshot, and the connecting flag is cleared on every device in
                // the tree.
                this.TreeViewVM.DeviceInfoCollection.ToList().ForEach(x => x.IsConnecting = false);

                if (progressBar != null)
                {
                    progressBar.CloseProgress();
                    progressBar = null;
                }

                if (progressBarConnection != null)
                {
                    progressBarConnection.CloseProgress();
                    progressBarConnection = null;
                }

                // Both flags are set to true after every finished batch, cancelled or not.
                instance.IsGetNewData = true;
                instance.IsLoadingCompeleted = true;
            }
        }

        #endregion Method
    }
}
