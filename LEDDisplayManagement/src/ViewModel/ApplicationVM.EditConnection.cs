/*
 * Reconnects LED display controllers from background workers. LoadConnections starts one worker
 * per device in the tree view. bgworker_EditConnection_DoWork applies an edited S-box and its
 * cabinet groups to the hardware through the LEDWorkflowCLIWrapper singleton, then rebuilds the
 * device from the wrapper, swaps it into the tree view and rewrites its database rows. Changes to
 * bound collections and the tree are marshalled to the UI thread with Dispatcher.Invoke; wrapper
 * calls, logging and progress counters stay on the worker thread. The edit path passes
 * isGetNewData to each wrapper edit and re-add call, and LoadConnections stores the result of
 * CheckUpdateDatabase on the singleton before any worker starts.
 */
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace LEDDisplayManagement.ViewModel
{
    partial class ApplicationVM : INotifyPropertyChanged
    {
        #region Public/Internal

        /// <summary>
        /// Refreshes every device shown in the tree view. Each worker runs
        /// bgworker_LoadConnections_DoWork with one DeviceInfo and reports to
        /// bgworker_Connection_RunWorkerCompleted. By the end of the loop, progressBarCount equals
        /// the number of workers started.
        /// </summary>
        public void LoadConnections()
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper LEDWorkflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // Stored before any worker is started, so every worker runs after the flag has been
            // set from the database check.
            Instance.IsGetNewData = LEDWorkflow.CheckUpdateDatabase();
            progressBarCount = 0;
            progressBarConnection = new ProgressBarConnection(LanguageHelper.GetString("LID_mb_FetchingInformation"), true, tokenSource: null, useAlternateCLI: true);
            if (progressBarConnection != null)
                {
                progressBarCount = 0;
                progressBarConnection = new ProgressBarConnection(LanguageHelper.GetString("LID_mb_FetchingInformation"), true, tokenSource: null, useAlternateCLI: true);
                if (progressBarConnection != null)
                {
                    // ToList takes a copy, so the loop is not affected if the tree's collection
                    // changes while workers are being started.
                    var treeItems = Instance.TreeViewVM.DeviceInfoCollection.ToList(); ;
                    foreach (DeviceInfo device in treeItems)
                    {
                        using (BackgroundWorker bgworker = new BackgroundWorker())
                        {
                            //dowork doesn't need gui access
                            bgworker.DoWork += new DoWorkEventHandler(bgworker_LoadConnections_DoWork);
                            //this runs in the thread that started it (usually the gui)
                            bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_Connection_RunWorkerCompleted);
                            // The device is passed as the worker argument. RunWorkerAsync returns
                            // at once, so the devices are processed concurrently on pool threads.
                            bgworker.RunWorkerAsync(device);
                            progressBarCount += 1;
                        }
                    }

                    // The dialog is shown only when at least one worker was started; for an empty
                    // tree it is created but never shown.
                    if (progressBarCount > 0)
                    {
                        progressBarConnection.ShowProgress();
                    }

                }
                }
            

        }
        #endregion

        #region Private

        /// <summary>
        /// Worker body for editing one S-box connection. e.Argument must be a List&lt;object&gt;
        /// laid out by position: [0] the DeviceInfo to edit, [1] changeModel, [2] apply, [3] names
        /// (S-box first, then one per sub-device in list order), [4] IP addresses whose connections
        /// are deleted afterwards, [5] the DataBackUp entries used to trim cabinets from the
        /// database. A missing entry or a wrong type throws and ends in the catch. If the device
        /// entry is null, nothing is done and e.Result is not set.
        /// </summary>
        private void bgworker_EditConnection_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                List<object> obj = e.Argument as List<object>;
                DeviceInfo deviceInfoSBoxToEdit = obj[0] as DeviceInfo;
                bool changeModel = (bool)obj[1];

                bool apply = (bool)obj[2];
                List<string> Names = obj[3] as List<string>;
                List<string> selectedIpaddress = obj[4] as List<string>;
                List<DataBackUp> dataBackupList = obj[5] as List<DataBackUp>;
                if (deviceInfoSBoxToEdit != null)
                {
                    deviceInfoSBoxToEdit.IsConnecting = true;
                    LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper LEDWorkflow = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

                    // Reverse lookup of the model name by its enum value, used only for the log
                    // line. It is null when the type has no dictionary entry.
                    string Model =UIHelpers.ModelTypeDictionary.FirstOrDefault(x => x.Value == deviceInfoSBoxToEdit.ModelType).Key;
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBoxToEdit.IPAddress, string.Format(CultureInfo.InvariantCulture, "Edit connection start [{0}].", Model), true);

                    // Faults and the fault-device count are cleared on the UI thread before the
                    // edit, because the Update...FaultStatus methods only append to
                    // DeviceFaultList and add to FaultDevice.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        deviceInfoSBoxToEdit.DeviceFaultList.Clear();
                        deviceInfoSBoxToEdit.FaultDevice = 0;

                    }));
                    
                    // Unreachable host: the device is counted as both total and connected so the
                    // progress still advances. It is then marked disconnected, its default
                    // sub-devices are dropped and edit layout mode is closed. Nothing is sent to
                    // the device or written to the database.
                    if (!CommonHelper.IsIPReachable(deviceInfoSBoxToEdit.IPAddress))
                    {
                        progressBarConnectionVM.TotalCabinets++;
                        progressBarConnectionVM.ConnectedCabinets++;
                        ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBoxToEdit.IPAddress, string.Format(CultureInfo.InvariantCulture, "IP not reachable.", new object[0]), true, true);
                        deviceInfoSBoxToEdit.ConnectionStatus = false;
                        deviceInfoSBoxToEdit.SubDevices.RemoveAll(x => x.IsDefault);
                        ViewPortVM.CloseEditLayoutMode();
                       
                    }
                    else
                    {

                        // Colons are removed and letters lowered, e.g. AA:BB:CC:00:11:22 becomes
                        // aabbcc001122.
                        string macID = deviceInfoSBoxToEdit.MACAddress.Replace(":", "").ToLower(CultureInfo.InvariantCulture);

                        // Names[0] renames the S-box and Names[i] renames SubDevices[i - 1], so
                        // Names may hold at most one more entry than SubDevices. An extra name
                        // throws and lands in the catch.
                        if (Names != null && Names.Count > 0)
                        {
                            deviceInfoSBoxToEdit.Name = Names[0];

                            for (int i = 1; i < Names.Count; i++)
                            {
                                deviceInfoSBoxToEdit.SubDevices[i - 1].Name = Names[i];

                            }
                            ApplicationVM.Instance.ViewPortVM.UpdateViewportLabel();
                        }

                        // There are three edit paths by model. A box without cabinet IPs sends
                        // only its own cabinet count and auto-set-ID flag. The two 4K outdoor
                        // models send ManagedCGConnectionDataEx groups. All other models send
                        // ManagedCGConnectionData groups.
                        if (deviceInfoSBoxToEdit.ModelType == ModelType.WithoutCabinetIP)
                        {
                            LEDWorkflow.EditConnection(deviceInfoSBoxToEdit.IPAddress, deviceInfoSBoxToEdit.Name, deviceInfoSBoxToEdit.CabinetCount, deviceInfoSBoxToEdit.IsAutoSetId, false, macID, deviceInfoSBoxToEdit.PINHelper.PIN, isGetNewData);
                        }
                        else if (deviceInfoSBoxToEdit.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoSBoxToEdit.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                        {
                            Collection<ManagedCGConnectionDataEx> cabinetGroups = new Collection<ManagedCGConnectionDataEx>();
                            // Groups are gathered by PortIndex 0 to Count-1, so the list follows
                            // port order rather than collection order. A group whose PortIndex is
                            // at or beyond Count, or repeats an earlier index, is not sent. For
                            // example, port indexes 0 and 2 in a two-item list send only port 0.
                            for (int i = 0; i < deviceInfoSBoxToEdit.SubDevices.Count; i++)
                            {
                                DeviceInfo deviceInfoCabinetGroup = deviceInfoSBoxToEdit.SubDevices.FirstOrDefault(x => x.PortIndex == i);
                                if (deviceInfoCabinetGroup != null)
                                {
                                    // The Ex form carries the S-box PIN and the group's path type,
                                    // redundant port and per-zone cabinet count and auto-set-ID
                                    // lists. The plain form below carries the IG address and
                                    // single count and flag values.
                                    ManagedCGConnectionDataEx cg = new ManagedCGConnectionDataEx(deviceInfoCabinetGroup.Name, deviceInfoCabinetGroup.IPAddressHelper.ActualIPOrZeroIPIfDefault, deviceInfoSBoxToEdit.PINHelper.PIN, deviceInfoCabinetGroup.PortIndex, deviceInfoCabinetGroup.PathType, deviceInfoCabinetGroup.RedunPortIndex, deviceInfoCabinetGroup.CabinetCountList, deviceInfoCabinetGroup.IsAutoSetIdList);
                                    cabinetGroups.Add(cg);
                                }
                            }
                            // An IPv6 address forces the change-model flag to true whatever the
                            // caller passed.
                            bool edited = LEDWorkflow.EditConnectionTizenOutDoor(deviceInfoSBoxToEdit.IPAddress, deviceInfoSBoxToEdit.Name, (int)deviceInfoSBoxToEdit.ModelType, deviceInfoSBoxToEdit.PathType, deviceInfoSBoxToEdit.PINHelper.PIN, macID, deviceInfoSBoxToEdit.IPAddressHelper.IsIPv6 ? true : changeModel, cabinetGroups, apply, isGetNewData);
                            if (edited)
                            {
                                // After a successful edit, each cabinet group address the wrapper
                                // now reports is reconnected in parallel. A cancel request raised
                                // in the meantime then releases the S-box connection.
                                Parallel.ForEach(LEDWorkflow.GetTizenCabinetGroupsIPAddress(deviceInfoSBoxToEdit.IPAddress), (string tizenCabinetGroupIPAddress) =>
                                {
                                    LEDWorkflow.AddConnectionTizenCabinetGroups(deviceInfoSBoxToEdit.IPAddress, tizenCabinetGroupIPAddress, isGetNewData, true, new List<bool>());
                                });
                                if (ApplicationVM.Instance.ProgressBarConnectionVM.CancelTask)
                                {
                                    LEDWorkflow.UnInitializeConnection(deviceInfoSBoxToEdit.IPAddress);
                                }
                            }

                        }
                        else
                        {
                            Collection<ManagedCGConnectionData> cabinetGroups = new Collection<ManagedCGConnectionData>();
                            for (int i = 0; i < deviceInfoSBoxToEdit.SubDevices.Count; i++)
                            {
                                DeviceInfo deviceInfoCabinetGroup = deviceInfoSBoxToEdit.SubDevices.FirstOrDefault(x => x.PortIndex == i);
                                if (deviceInfoCabinetGroup != null)
                                {
                                    if (deviceInfoCabinetGroup.ModelType == ModelType.WithCabinetIPAllInOne)
                                    {
                                        // All-in-one cabinet groups are sent with CabinetCount
                                        // int.MaxValue and auto-set-ID off. These values are
                                        // written to the DeviceInfo itself, not only to the data
                                        // sent.
                                        deviceInfoCabinetGroup.CabinetCount = int.MaxValue;
                                        deviceInfoCabinetGroup.IsAutoSetId = false;
                                    }
                                    ManagedCGConnectionData cg = new ManagedCGConnectionData(deviceInfoCabinetGroup.Name, deviceInfoCabinetGroup.IPAddressHelper.ActualIPOrZeroIPIfDefault, deviceInfoCabinetGroup.IGIPAddressHelper.ActualIPOrZeroIPIfDefault, deviceInfoCabinetGroup.PortIndex, deviceInfoCabinetGroup.CabinetCount, deviceInfoCabinetGroup.IsAutoSetId);

                                    cabinetGroups.Add(cg);

                                }
                            }
                            // IGOrder is sent as 0 for false and 1 for true. The IPv6 rule for
                            // changeModel is the same as in the 4K outdoor branch.
                            bool edited = LEDWorkflow.EditConnectionTizen(deviceInfoSBoxToEdit.IPAddress, deviceInfoSBoxToEdit.Name, (int)deviceInfoSBoxToEdit.ModelType, deviceInfoSBoxToEdit.IGOrder == false ? 0 : 1, deviceInfoSBoxToEdit.UseIGIP, deviceInfoSBoxToEdit.IGResolution, deviceInfoSBoxToEdit.PINHelper.PIN, macID, deviceInfoSBoxToEdit.IPAddressHelper.IsIPv6 ? true : changeModel, cabinetGroups, apply, isGetNewData);

                            if (edited)
                            {
                                Parallel.ForEach(LEDWorkflow.GetTizenCabinetGroupsIPAddress(deviceInfoSBoxToEdit.IPAddress), (string tizenCabinetGroupIPAddress) =>
                                {
                                    LEDWorkflow.AddConnectionTizenCabinetGroups(deviceInfoSBoxToEdit.IPAddress, tizenCabinetGroupIPAddress, isGetNewData, true, new List<bool>());
                                });
                                if (ApplicationVM.Instance.ProgressBarConnectionVM.CancelTask)
                                {
                                    LEDWorkflow.UnInitializeConnection(deviceInfoSBoxToEdit.IPAddress);
                                }
                            }

                        }


                        // Disconnected cabinets are removed through the wrapper for every model
                        // except the two 4K outdoor types.
                        if (deviceInfoSBoxToEdit.ModelType != ModelType.WithCabinetIP4KOutdoor && deviceInfoSBoxToEdit.ModelType != ModelType.WithCabinetIP4KOutdoorFascia)
                        {
                            LEDWorkflow.DeleteDisconnectedCabinets(deviceInfoSBoxToEdit.IPAddress);
                        }

                        if (deviceInfoSBoxToEdit != null)
                        {
                            if (ViewPortVM != null)
                            {
                                if (this.ViewPortVM.CurrentViewPort != null)
                                {
                                    // The current viewport is scrolled back to 0,0 before the
                                    // device is rebuilt.
                                    this.ViewPortVM.CurrentViewPort.ViewportYPostion = this.ViewPortVM.CurrentViewPort.ViewportXPostion = 0;
                                }

                            }

                            // FillConnectionData rebuilds the S-box from its address, and the
                            // result replaces deviceInfoSBoxToEdit in the tree further down.
                            // IGResolution here, and sub-device names below, are copied from the
                            // edited object onto it.
                            DeviceInfo device = FillConnectionData(deviceInfoSBoxToEdit.IPAddress, deviceInfoSBoxToEdit);
                            device.IGResolution = deviceInfoSBoxToEdit.IGResolution;

                            // For UHD boxes with IGResolution 3, the output-inversion setting is
                            // read back from the current S-box and one upside-down flag is set for
                            // each of eight output ports.
                            if (device.ModelType == ModelType.WithCabinetIPUHD && device.IGResolution == 3)
                            {
                                SetOutputDiagonalInversionValues(device);
                                if (DeviceInfoHelper.CurrentSBox != null)
                                {
                                    int diagonalFlip = LEDWorkflow.GetOutPortOutputInvert(DeviceInfoHelper.CurrentSBox.IPAddress);
                                    List<int> diagonalFlipbit = new List<int>() { 0, 0, 0, 0, 0, 0, 0, 0 };

                                    DeviceInfoHelper.CurrentSBox.OutPortOutputInversion = diagonalFlip;
                                    // Index i checks port i + 1 (1-based). A port with no
                                    // sub-device at that index, or with zero cabinets, is marked
                                    // not upside down; with three sub-devices, indexes 3 to 7 are
                                    // all false.
                                    for (int i = 0, count = 8; i < count; i++)
                                    {
                                        if (DeviceInfoHelper.CurrentSBox.SubDevices.Count > i && DeviceInfoHelper.CurrentSBox.SubDevices[i].CabinetCount > 0)
                                        {
                                            diagonalFlipbit[i] = Instance.GetOutputInversionPort(DeviceInfoHelper.CurrentSBox.OutPortOutputInversion, (i + 1)) == OutPortOutputInversion.DiagonalFlip ? 1 : 0;
                                            DeviceInfoHelper.CurrentSBox.IsUpsideDownSelects[i] = Instance.GetOutputInversionPort(DeviceInfoHelper.CurrentSBox.OutPortOutputInversion, (i + 1)) == OutPortOutputInversion.DiagonalFlip ? 1 : 0;
                                            ApplicationVM.Instance.GroupLayoutVM.UpsidedownCabinetGroups[i] = Convert.ToBoolean(diagonalFlipbit[i]);
                                        }
                                        else
                                        {
                                            ApplicationVM.Instance.GroupLayoutVM.UpsidedownCabinetGroups[i] = false;
                                        }
                                    }

                                }


                            }

                            // The rebuilt device is marked as connecting, as the edited one was at
                            // the start.
                            device.IsConnecting = true;

                            if (device.ModelType != ModelType.WithoutCabinetIP)
                            {
                                foreach (DeviceInfo deviceInfoCabinetGroup in deviceInfoSBoxToEdit.SubDevices)
                                {
                                    // Sub-devices are matched by IP address, so a group whose
                                    // address changed in the edit keeps the name the rebuild gave
                                    // it.
                                    DeviceInfo subDevice = device.SubDevices.FirstOrDefault(x => x.IPAddress == deviceInfoCabinetGroup.IPAddress);
                                    if (subDevice != null)
                                    {

                                        subDevice.Name = deviceInfoCabinetGroup.Name;
                                    }
                                }
                            }


                            // Connections listed by the caller are deleted only after the new
                            // device data has been read.
                            foreach (string ipaddress in selectedIpaddress)
                            {
                                LEDWorkflow.DeleteConnection(ipaddress);
                            }

                            if (device != null)
                            {
                                // The tree swap, the selection and leaving edit layout mode run on
                                // the UI thread. Invoke is synchronous, so the worker waits for
                                // them before touching the viewport.
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    Instance.TreeViewVM.RemoveAndAddDeviceInfo(deviceInfoSBoxToEdit, device);
                                    device.IsSelectedInTreeView = true;
                                    Instance.ViewPortVM.CloseEditLayoutMode();
                                }));
                            }


                            // For Tizen boxes, each cabinet group's viewport is refreshed and the
                            // group is selected as well, then the cabinet layout is redrawn.
                            if (device.IsTizenSBox)
                            {
                                foreach (DeviceInfo deviceInfoCabinetGroup in device.SubDevices)
                                {
                                    if (deviceInfoCabinetGroup != null)
                                    {
                                        Instance.ViewPortVM.UpdateViewport(deviceInfoCabinetGroup.IPAddress);
                                        deviceInfoCabinetGroup.IsSelectedInTreeView = true;
                                    }
                                }

                                Instance.ViewPortVM.UpdateCabinetLayoutInfo(device);

                            }

                            // The S-box name row is updated for every model, before the per-model
                            // cabinet rows.
                            LEDWorkflow.UpdateSBoxNameDB(device.IPAddress, device.Name);

                            // Database sync: rows are rewritten from the rebuilt device. Cabinets
                            // that no longer exist are deleted by comparing the new counts with
                            // the backup taken before the edit.
                            if (device.IsTizenSBox)
                            {
                                foreach (DeviceInfo deviceInfoCabinetGroup in device.SubDevices)
                                {

                                    if (deviceInfoCabinetGroup != null)
                                    {
                                        AddZCardIGCardDataDB(device.IPAddress, deviceInfoCabinetGroup);
                                        // Backups are matched to a group by IP address, and only a
                                        // shrinking count triggers deletes. Each delete passes a
                                        // descending cabinet number that starts at the backup
                                        // count plus one; backup 10 and new count 7 give count 3
                                        // and calls with 11, 10 and 9.
                                        for (int j = 0; j < dataBackupList.Count; j++)
                                        {
                                            if (deviceInfoCabinetGroup.IPAddress.Equals(dataBackupList[j].IPAddress) &&
                                                deviceInfoCabinetGroup.CabinetCount < dataBackupList[j].CabinetCount)
                                            {
                                                if (device.ModelNameSeries != ModelNameSeries.eCX4B)
                                                {
                                                    int count = dataBackupList[j].CabinetCount - deviceInfoCabinetGroup.CabinetCount;
                                                    int temp = dataBackupList[j].CabinetCount + 1;
                                                    for (int k = 0; k < count; k++)
                                                    {
                                                        LEDWorkflow.DeleteDisconnectedCabinetsDB(dataBackupList[j].IPAddress, temp, -1);
                                                        temp--;
                                                    }
                                                }
                                                else
                                                {
                                                    // eCX4B groups are handled per zone, 1 to 5. Each
                                                    // zone's cabinet count is recounted from the group's
                                                    // cabinets, written into CabinetCountList, and
                                                    // compared with the backup's per-zone list. Both
                                                    // lists therefore need at least five entries.
                                                    for (int zoneID = 1; zoneID <= 5; zoneID++)
                                                    {
                                                        deviceInfoCabinetGroup.CabinetCountList[zoneID - 1] = deviceInfoCabinetGroup.SubDevices.Count(x => x.IPAddress == deviceInfoCabinetGroup.IPAddress && x.ZoneId == zoneID);
                                                        if (deviceInfoCabinetGroup.CabinetCountList[zoneID - 1] < dataBackupList[j].listCabinetCount[zoneID - 1])
                                                        {
                                                            int count = dataBackupList[j].listCabinetCount[zoneID - 1] - deviceInfoCabinetGroup.CabinetCountList[zoneID - 1];
                                                            int temp = dataBackupList[j].listCabinetCount[zoneID - 1] + 1;
                                                            for (int k = 0; k < count; k++)
                                                            {
                                                                LEDWorkflow.DeleteDisconnectedCabinetsDB(dataBackupList[j].IPAddress, temp, zoneID);
                                                                temp--;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                        }

                                        foreach (DeviceInfo deviceInfoCabinet in deviceInfoCabinetGroup.SubDevices)
                                        {
                                            if (deviceInfoCabinet != null)
                                            {
                                                AddCabinetDataDB(device.IPAddress, deviceInfoCabinet);
                                            }
                                        }
                                    }
                                }

                                if (device.UseIGIP)
                                {
                                    // Only IG cards with a non-zero address and SetId 2 are
                                    // written to the database.
                                    foreach (DeviceInfo igCard in device.SubDevicesIG.Where(igCard => igCard.IPAddress != "0.0.0.0" && igCard.SetId == 2))
                                    {
                                        if (igCard != null)
                                        {
                                            LEDWorkflow.AddConnectionDB(igCard.IPAddressHelper.ActualIPOrZeroIPIfDefault, igCard.Name, ((int)igCard.ModelType).ToString(),
                                               device.IPAddress, igCard.CabinetCount, igCard.PortIndex, igCard.MACAddress, igCard.PINHelper.PIN);
                                            AddZCardIGCardDataDB(device.IPAddress, igCard);
                                        }

                                    }
                                }
                            }
                            else
                            {
                                // Non-Tizen boxes use the first backup entry as the S-box's own
                                // backup, so the list must not be empty here. Deletes follow the
                                // same descending pattern as the Tizen path, with zone -1.
                                DataBackUp data = dataBackupList[0];
                                if (device.CabinetCount < data.CabinetCount)
                                {
                                    int count = data.CabinetCount - device.CabinetCount;
                                    int temp = data.CabinetCount + 1;
                                    for (int k = 0; k < count; k++)
                                    {
                                        LEDWorkflow.DeleteDisconnectedCabinetsDB(data.IPAddress, temp, -1);
                                        temp--;
                                    }
                                }

                                foreach (DeviceInfo deviceInfoCabinet in device.SubDevices)
                                {
                                    if (deviceInfoCabinet != null)
                                    {
                                        AddCabinetDataDB(device.IPAddress, deviceInfoCabinet);
                                    }
                                }

                                LEDWorkflow.UpdateSBoxDataForOrsayDB(device.IPAddress, device.CabinetCount, device.IsAutoSetId);

                            }

                        }
                    }
                    
                    ApplicationVM.Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBoxToEdit.IPAddress, string.Format(CultureInfo.InvariantCulture, "Edit connection end.", new object[0]), true);
                    e.Result = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including bad arguments or a wrapper error, is only logged, so the
                // worker completes without an error for the completion handler.
                Logger.Log(ex);
            }

            
        }
        #endregion
    }
}
