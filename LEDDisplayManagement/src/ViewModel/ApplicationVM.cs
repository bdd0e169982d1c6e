/*
 * Adds, edits and re-configures LED display connections on BackgroundWorker threads, so the slow
 * network calls stay off the UI thread. The add handler takes one NewConnectionVM and checks that
 * its IP is reachable. It then calls the wrapper method that fits the model type, builds a
 * DeviceInfo tree with FillConnectionData, stores that tree in the database, and hands it to the
 * tree view. For Tizen models it also aligns cabinet layouts and reads the backlight and
 * dehumidification state. The edit and IG-resolution entry points pack their inputs into a
 * List<object> and hand it to their worker, in the order the worker expects. All paths share the
 * singleton wrapper, the Instance view models and DeviceInfoHelper.CurrentSBox.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using LDMSFileUtility;
using LEDDisplayManagement.Dialogs;
using LEDDisplayManagement.Helpers;
using LEDWorkflowCLIWrapper;

namespace LEDDisplayManagement.ViewModel
{
    using System.Globalization;
    using System.Linq;

    internal partial class ApplicationVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Runs on a worker thread, and e.Argument must be a NewConnectionVM. The loop body runs at
        /// most once, so each continue or break ends the work and falls through to setting e.Result
        /// and refreshing the IP filter.
        /// </summary>
        private void bgworker_AddConnections_DoWork(object sender, DoWorkEventArgs e)
        {
            // The wrapper is a process-wide singleton, so every call below goes to the same
            // instance that other workers use.
            var ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            // A non-NewConnectionVM argument gives null here; the IsSelected read then throws, and
            // the catch below only logs it, because connection is null.
            var connection = e.Argument as NewConnectionVM;
            // Because attempt < 1, this is a single pass; continue does not retry.
            for (var attempt = 0; attempt < 1; attempt++)
            {
                try
                {
                    // Cancellation is checked before any network traffic, so a cancelled task
                    // sends nothing.
                    if (this.ProgressBarConnectionVM.CancelTask)
                    {
                        break;
                    }

                    // An unselected connection does no work, yet e.Result is still set to true
                    // below.
                    if (connection.IsSelected)
                    {
                        Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, connection.IPAddress, $"Add connection start [{connection.ModelTypeString}].");
                        Instance.MonitorWindowVM.UpdateIPAddressCollection(connection.IPAddress, true, true);

                        // For an unreachable IP, TotalCabinets and ConnectedCabinets both rise by
                        // one together, and the reason is stored in connection.Error before
                        // leaving.
                        if (!CommonHelper.IsIPReachable(connection.IPAddress))
                        {
                            this.progressBarConnectionVM.TotalCabinets++;
                            this.progressBarConnectionVM.ConnectedCabinets++;
                            connection.Error = "IP not reachable.";

                            Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, connection.IPAddress, $"IP not reachable.", true, true);
                            Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, connection.IPAddress, $"Add connection end.");
                            continue;
                        }

                        // Starts as false; each model branch below assigns the outcome of its
                        // wrapper call.
                        var addConnectionSuccess = default(bool);
                        if (connection.ModelType == ModelType.WithoutCabinetIP)
                        {
                            // This model has no cabinet groups, so only slot 0 of CabinetsCount
                            // and Automatic is read.
                            addConnectionSuccess = ledWorkflowCLIWrapper.AddConnection(connection.Name, connection.IPAddress, connection.CabinetsCount[0], connection.Automatic[0], connection.Existing, string.Empty, connection.PINHelper.PIN, this.isGetNewData);
                        }
                        else if (connection.ModelType == ModelType.WithCabinetIP4KOutdoor || connection.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                        {
                            // Outdoor models keep five zone slots per cabinet group in the flat
                            // CabinetsCount and Automatic arrays. Group 2, zone 3 reads index
                            // 2*5+3 = 13, so both arrays need at least CabinetGroupCountMax*5
                            // entries.
                            var cgConnectionDataCollection = new Collection<ManagedCGConnectionDataEx>();

                            for (var index = 0; index < connection.CabinetGroupCountMax; index++)
                            {
                                var cabinetCounts = new List<int>();
                                var automatics = new List<bool>();
                                for (var cabinetIndex = 0; cabinetIndex < 5; cabinetIndex++)
                                {
                                    cabinetCounts.Add(connection.CabinetsCount[index * 5 + cabinetIndex]);
                                    automatics.Add(connection.Automatic[index * 5 + cabinetIndex]);
                                }

                                // Each group entry carries its own IP (zero IP when left at
                                // default), path type and redundancy-pair port, along with its
                                // five zone counts and automatic flags.
                                var cgConnectionData = new ManagedCGConnectionDataEx("Cabinet " + connection.Names[index], connection.IPAddressesCG[index].ActualIPOrZeroIPIfDefault, connection.PINHelper.PIN, index, connection.PathTypeCG[index], connection.RedunPairPortIndex[index], cabinetCounts, automatics);
                                cgConnectionDataCollection.Add(cgConnectionData);
                            }

                            addConnectionSuccess = ledWorkflowCLIWrapper.AddConnectionTizenOutDoor(connection.Name, connection.IPAddress, (int)connection.ModelType, connection.PathType, connection.PINHelper.PIN, string.Empty, connection.Existing, cgConnectionDataCollection, this.isGetNewData);

                            if (addConnectionSuccess)
                            {
                                // Once the SBox is added, every cabinet group IP the wrapper
                                // reports is added in parallel. All iterations share
                                // connection.Automatic and isGetNewData.
                                Parallel.ForEach(ledWorkflowCLIWrapper.GetTizenCabinetGroupsIPAddress(connection.IPAddress), tizenCabinetGroupIPAddress =>
                                {
                                    ledWorkflowCLIWrapper.AddConnectionTizenCabinetGroups(connection.IPAddress, tizenCabinetGroupIPAddress, this.isGetNewData, connection.Existing, connection.Automatic);
                                });

                                // Cancellation is checked only after all parallel group adds
                                // finish. The connection is then uninitialised and counted as
                                // failed, so the failure log path runs.
                                if (Instance.ProgressBarConnectionVM.CancelTask == true)
                                {
                                    ledWorkflowCLIWrapper.UnInitializeConnection(connection.IPAddress);
                                    addConnectionSuccess = false;
                                }
                            }
                        }
                        else
                        {
                            // The other Tizen models hold one entry per group, so CabinetsCount
                            // and Automatic are indexed by group rather than by group*5.
                            var cgConnectionDataCollection = new Collection<ManagedCGConnectionData>();
                            for (var index = 0; index < connection.CabinetGroupCountMax; index++)
                            {
                                // All-in-one models write Int32.MaxValue and false back into the
                                // connection's own arrays. Later reads of connection.Automatic,
                                // such as the one passed to AddConnectionTizenCabinetGroups,
                                // therefore see the overridden values.
                                if (connection.ModelType == ModelType.WithCabinetIPAllInOne)
                                {
                                    connection.CabinetsCount[index] = Int32.MaxValue;
                                    connection.Automatic[index] = false;
                                }

                                var cgConnectionData = new ManagedCGConnectionData("Cabinet " + connection.Names[index], connection.IPAddressesCG[index].ActualIPOrZeroIPIfDefault, connection.IPAddressesIG[index].ActualIPOrZeroIPIfDefault, index, connection.CabinetsCount[index], connection.Automatic[index]);
                                cgConnectionDataCollection.Add(cgConnectionData);
                            }

                            // For 8KTWL the PIN is cleared on connection.PINHelper itself, so the
                            // empty PIN is what the wrapper receives and what stays on the
                            // connection.
                            if(connection.ModelType == ModelType.WithCabinetIP8KTWL)
                            {
                                connection.PINHelper.PIN = string.Empty;
                            }

                            // IGOrder is passed as 1 when true and 0 otherwise.
                            addConnectionSuccess = ledWorkflowCLIWrapper.AddConnectionTizen(connection.Name, connection.IPAddress, (int)connection.ModelType, connection.IGOrder == true ? 1 : 0, connection.UseIGIP, connection.IGResolution, connection.PINHelper.PIN, string.Empty, connection.Existing, cgConnectionDataCollection, this.isGetNewData);
                            if (addConnectionSuccess)
                            {
                                // Same parallel group add as the outdoor branch, with the
                                // cancellation check again done only after all groups finish.
                                Parallel.ForEach(ledWorkflowCLIWrapper.GetTizenCabinetGroupsIPAddress(connection.IPAddress), tizenCabinetGroupIPAddress =>
                                {
                                    ledWorkflowCLIWrapper.AddConnectionTizenCabinetGroups(connection.IPAddress, tizenCabinetGroupIPAddress, this.isGetNewData, connection.Existing, connection.Automatic);
                                });

                                if (Instance.ProgressBarConnectionVM.CancelTask == true)
                                {
                                    ledWorkflowCLIWrapper.UnInitializeConnection(connection.IPAddress);
                                    addConnectionSuccess = false;
                                }
                            }
                        }

                        // Any failed or cancelled add logs the failure and the end marker, then
                        // leaves the single-pass loop.
                        if (!addConnectionSuccess)
                        {
                            Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, connection.IPAddress, $"Failed to connect.", true, true);
                            Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, connection.IPAddress, $"Add connection end.");
                            continue;
                        }
                        else
                        {
                            // Disconnected cabinets are pruned for every model except the two
                            // outdoor ones.
                            if (connection.ModelType != ModelType.WithCabinetIP4KOutdoor && connection.ModelType != ModelType.WithCabinetIP4KOutdoorFascia)
                            {
                                ledWorkflowCLIWrapper.DeleteDisconnectedCabinets(connection.IPAddress);
                            }

                            // result is the device tree that all later steps save, display and
                            // align; the second argument is passed as null.
                            var result = FillConnectionData(connection.IPAddress, null);
                            // The inversion data is read for DeviceInfoHelper.CurrentSBox's own
                            // IP, not for connection.IPAddress, and only when a current SBox is
                            // set.
                            if (DeviceInfoHelper.CurrentSBox != null)
                            {
                                var OutPortOutputInvert = ledWorkflowCLIWrapper.GetOutPortOutputInvert(DeviceInfoHelper.CurrentSBox.IPAddress);
                                // Eight slots, one for each output port.
                                List<int> isUpsideDownSelects = new List<int>() { 0, 0, 0, 0, 0, 0, 0, 0 };

                                DeviceInfoHelper.CurrentSBox.OutPortOutputInversion = OutPortOutputInvert;

                                // Ports are numbered from 1, hence index + 1. A port with no
                                // sub-device or with zero cabinets resets its upside-down flag to
                                // false; with three sub-devices, indices 3 to 7 become false.
                                for (int index = 0; index < 8; index++)
                                {
                                    if(DeviceInfoHelper.CurrentSBox.SubDevices.Count > index && DeviceInfoHelper.CurrentSBox.SubDevices[index].CabinetCount > 0)
                                    {
                                        isUpsideDownSelects[index] = Instance.GetOutputInversionPort(DeviceInfoHelper.CurrentSBox.OutPortOutputInversion, index + 1) == OutPortOutputInversion.DiagonalFlip ? 1 : 0;
                                        DeviceInfoHelper.CurrentSBox.IsUpsideDownSelects[index] = Instance.GetOutputInversionPort(DeviceInfoHelper.CurrentSBox.OutPortOutputInversion, index + 1) == OutPortOutputInversion.DiagonalFlip ? 1 : 0;
                                        Instance.GroupLayoutVM.UpsidedownCabinetGroups[index] = Convert.ToBoolean(isUpsideDownSelects[index]);
                                    }
                                    else
                                    {
                                        Instance.GroupLayoutVM.UpsidedownCabinetGroups[index] = false;
                                    }                                    
                                }
                            }

                            if (connection.ModelType == ModelType.WithCabinetIP4KOutdoor || connection.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                            {
                                /*Fiber only enabling data manager, when IG cable is unplugged*/
                                if (!result.IsPaired && result.PathType == PathTypeConst.REVERSE)
                                {
                                    foreach (var item in result.SubDevices)
                                    {
                                        (item.SubDevices).ForEach(c => c.AliveStatus = false);
                                    }
                                }
                            }

                            // IsConnecting is set before the tree is stored and shown.
                            result.IsConnecting = true;

                            // The SBox row gets an empty parent IP, while the group, cabinet and
                            // IG rows below get result.IPAddress as parent. The model type is
                            // stored as its integer value written as a string.
                            ledWorkflowCLIWrapper.AddConnectionDB(result.IPAddress, result.Name, ((int)result.ModelType).ToString(), string.Empty, result.CabinetCount, result.PortIndex, result.MACAddress, result.PINHelper.PIN);
                            AddSboxDataDB(result);

                            // A Tizen SBox is stored as three levels (SBox, cabinet groups,
                            // cabinets); any other SBox keeps its cabinets directly under it.
                            if (result.IsTizenSBox)
                            {
                                foreach (var deviceInfoCabinetGroup in result.SubDevices)
                                {
                                    if (deviceInfoCabinetGroup != null)
                                    {
                                        ledWorkflowCLIWrapper.AddConnectionDB(deviceInfoCabinetGroup.IPAddressHelper.ActualIPOrZeroIPIfDefault, deviceInfoCabinetGroup.Name, ((int)deviceInfoCabinetGroup.ModelType).ToString(), result.IPAddress, deviceInfoCabinetGroup.CabinetCount, deviceInfoCabinetGroup.PortIndex, deviceInfoCabinetGroup.MACAddress, deviceInfoCabinetGroup.PINHelper.PIN);
                                        AddZCardIGCardDataDB(result.IPAddress, deviceInfoCabinetGroup);
                                        foreach (var cabinet in deviceInfoCabinetGroup.SubDevices)
                                        {
                                            if (cabinet != null)
                                            {
                                                AddCabinetDataDB(result.IPAddress, cabinet);
                                            }
                                        }
                                    }
                                }

                                if (result.UseIGIP)
                                {
                                    // Only IG cards with a non-zero IP and SetId 2 get their own
                                    // database row, and only when UseIGIP is set.
                                    foreach (var igCard in result.SubDevicesIG.Where(igCard => igCard.IPAddress != "0.0.0.0" && igCard.SetId == 2))
                                    {
                                        if (igCard != null)
                                        {
                                            ledWorkflowCLIWrapper.AddConnectionDB(igCard.IPAddressHelper.ActualIPOrZeroIPIfDefault, igCard.Name, ((int)igCard.ModelType).ToString(), result.IPAddress, igCard.CabinetCount, igCard.PortIndex, igCard.MACAddress, igCard.PINHelper.PIN);
                                            AddZCardIGCardDataDB(result.IPAddress, igCard);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (var cabinet in result.SubDevices)
                                {
                                    if (cabinet != null)
                                    {
                                        AddCabinetDataDB(result.IPAddress, cabinet);
                                    }
                                }
                            }

                            // Invoke runs on the UI thread and blocks this worker until it
                            // returns, so the tree entries exist before the viewport updates
                            // below.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                result.IsSelectedInTreeView = true;
                                Instance.TreeViewVM.DeviceInfoCollection.Add(result);
                                Instance.TreeViewVM.GroupInfoCollection.Add(result);
                            });

                            if (result.IsTizenSBox)
                            {
                                foreach (var deviceInfoCabinetGroup in result.SubDevices)
                                {
                                    if (deviceInfoCabinetGroup != null)
                                    {
                                        // Each cabinet group gets its own blocking dispatcher
                                        // call, which updates its viewport and selects it in the
                                        // tree.
                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            Instance.ViewPortVM.UpdateViewport(deviceInfoCabinetGroup.IPAddress);
                                            deviceInfoCabinetGroup.IsSelectedInTreeView = true;
                                        });
                                    }
                                }

                                // A fixed one-second pause holds this worker thread before layout
                                // alignment begins.
                                Thread.Sleep(1000);

                                if (connection.ModelType == ModelType.WithCabinetIP4KPILLAR)
                                {
                                    // Auto-alignment applies only to a new connection, or to an
                                    // existing one whose SBox address is IPv6.
                                    if (!connection.Existing || result.IPAddressHelper.IsIPv6)
                                    {
                                        var positions = default(int[]);
                                        if (result.IGOrder)
                                        {
                                            // With IGOrder the cabinets are visited by layout
                                            // index 0 to 7. Otherwise the order 0,1,4,5 then
                                            // 2,3,6,7 is used, so each run of four still forms one
                                            // row.
                                            positions = new[] { 0, 1, 2, 3, 4, 5, 6, 7 };
                                        }
                                        else
                                        {
                                            positions = new[] { 0, 1, 4, 5, 2, 3, 6, 7 }; // fixture for connected cabinet on reverse port
                                        }

                                        // AutoAlignBottomLeftPillar advances xPosOffset by ref. It
                                        // returns to 0 after the fourth visited index, so the
                                        // second group of four starts again from the left.
                                        int xPosOffset = 0;

                                        foreach (var layoutIndex in positions)
                                        {
                                            var cabinet = result.SubDevices.FirstOrDefault(x => x.LayoutIndex == layoutIndex);

                                            if (cabinet != null)
                                            {
                                                // Only cabinets marked automatic in the connection
                                                // are moved and have their positions sent.
                                                if (connection.IsAutomatic(cabinet.IPAddress))
                                                {
                                                    Instance.ViewPortVM.AutoAlignBottomLeftPillar(cabinet.IPAddress, ref xPosOffset);
                                                    Instance.ViewPortVM.UpdateCabinetXYPosition(result.IPAddress, cabinet.IPAddress);
                                                }
                                            }

                                            // The reset keys on positions[3] itself and happens
                                            // even when no cabinet has that layout index. In the
                                            // reverse order positions[3] is 5.
                                            if (layoutIndex == positions[3])
                                            {
                                                xPosOffset = 0;
                                            }
                                        }
                                    }
                                }
                                else if (connection.ModelType == ModelType.WithCabinetIP4KOutdoor)
                                {
                                    if (!connection.Existing || result.IPAddressHelper.IsIPv6)
                                    {
                                        // The four cabinet groups are handled in layout order 0 to
                                        // 3.
                                        var cgs = new[] { 0, 1, 2, 3 };

                                        foreach (var layoutIndex in cgs)
                                        {
                                            var cg = result.SubDevices.FirstOrDefault(x => x.LayoutIndex == layoutIndex);

                                            if (cg != null)
                                            {
                                                // A group with no connected cabinet is skipped,
                                                // because its pitch comes from a connected cabinet.
                                                if (cg.SubDevices.Count(x => x.ConnectionStatus == true) > 0)
                                                {
                                                    var xPosition = 0;
                                                    var yPosition = 0;
                                                    var zoneHeight = 0;
                                                    // The pitch of the first connected cabinet is looked
                                                    // up in reverse in PitchDictionary. With no match,
                                                    // itemSource is the key type's default.
                                                    var pitch = cg.SubDevices.FirstOrDefault(x => x.ConnectionStatus == true).Pitch;
                                                    var itemSource = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == pitch).Key;
                                                    // GetZoneDimensions fills the starting x, y and zone
                                                    // height for this group by ref.
                                                    DeviceInfoHelper.GetZoneDimensions(result, cg, itemSource, 0, ref xPosition, ref yPosition, ref zoneHeight);

                                                    // Each group has five zones; the flags are read at
                                                    // PortIndex*5 + zoneIndex, so PortIndex 1, zone 2
                                                    // uses slot 7.
                                                    for (int zoneIndex = 0; zoneIndex < 5; zoneIndex++)
                                                    {
                                                        // Taken together, a zone is aligned whenever its
                                                        // automatic flag is set or the connection is new.
                                                        if (connection.Automatic[cg.PortIndex * 5 + zoneIndex] || (connection.Existing == false && connection.Automatic[cg.PortIndex * 5 + zoneIndex] == false))
                                                        {
                                                            Instance.ViewPortVM.AutoAlignTopLeftZigZagZonewise(cg.IPAddress, zoneIndex + 1, xPosition, zoneHeight);
                                                            // Each changed cabinet adds seven ints in a fixed
                                                            // order: set id, rotation, video-wall rotation, x,
                                                            // y, then horizontal and vertical resolution. Only
                                                            // cabinets with PositionDataChanged are sent.
                                                            var infoList = new List<List<int>>();
                                                            foreach (var cabinet in cg.SubDevices.Where(c => c.ZoneId == zoneIndex + 1 && c.PositionDataChanged == true))
                                                            {
                                                                infoList.Add(new List<int>() { cabinet.SetId, cabinet.RotationAngle, cabinet.VWRotationAngle, cabinet.XPosition, cabinet.YPosition, cabinet.HorizontalResolution, cabinet.VerticalResolution });
                                                            }

                                                            // The zone id sent is zoneIndex + 1 when the zone
                                                            // has any cabinet, and 0 when it has none.
                                                            var zoneIndexTemp = cg.SubDevices.FirstOrDefault(c => c.ZoneId == zoneIndex + 1)?.ZoneId ?? 0;
                                                            ledWorkflowCLIWrapper.SetCabinetsVideoWallPosition(result.IPAddress, cg.IPAddress, infoList, zoneIndexTemp);

                                                            foreach (var cabinet in cg.SubDevices)
                                                            {
                                                                if (cabinet.ZoneId == zoneIndex + 1)
                                                                {
                                                                    // After the positions are sent, every cabinet in
                                                                    // this zone refreshes its stored X and Y against the
                                                                    // SBox.
                                                                    cabinet.UpdateCabinetXYPosition(result.IPAddress);
                                                                }
                                                            }
                                                        }

                                                        // xPosition advances by zoneHeight after every zone,
                                                        // whether or not it was aligned. With a start of 0
                                                        // and a height of 3, the zones start at 0, 3, 6, 9
                                                        // and 12.
                                                        xPosition = xPosition + zoneHeight;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (connection.ModelType != ModelType.WithCabinetIP4KOutdoorFascia)
                                {
                                    // The remaining Tizen models, except Fascia, align their
                                    // groups in parallel. 8KTWL uses the right-bottom,
                                    // right-to-left zigzag, and the others the top-left zigzag;
                                    // Fascia gets no auto-alignment here.
                                    Parallel.ForEach(result.SubDevices, deviceInfoCabinetGroup =>
                                    {
                                        if (!connection.Existing || result.IPAddressHelper.IsIPv6)
                                        {
                                            if (connection.IsAutomatic(deviceInfoCabinetGroup.IPAddress))
                                            {
                                                if (connection.ModelType == ModelType.WithCabinetIP8KTWL)
                                                {
                                                    Instance.ViewPortVM.AutoAlign_RightBottom_RightLeft_ZigZag_RightToLeft(deviceInfoCabinetGroup.IPAddress);
                                                }
                                                else
                                                {
                                                    Instance.ViewPortVM.AutoAlignTopLeftZigZag(deviceInfoCabinetGroup.IPAddress);
                                                }

                                                Instance.ViewPortVM.UpdateCabinetXYPosition(result.IPAddress, deviceInfoCabinetGroup.IPAddress);
                                            }
                                        }
                                    });
                                }

                                // Layout info is refreshed for every Tizen model, whether or not
                                // any alignment ran.
                                Instance.ViewPortVM.UpdateCabinetLayoutInfo(result);

                                var backlightEnergyStatus = 0;
                                // The worker waits six seconds before reading the backlight.
                                Thread.Sleep(6000);

                                // Each iteration overwrites backlightEnergyStatus, so the value
                                // applied below is the one read for the last group, or 0 when
                                // there are no groups.
                                foreach (var deviceInfoCabinetGroup in result.SubDevices)
                                {
                                    backlightEnergyStatus = ledWorkflowCLIWrapper.CustomGetCabinetBacklight(result.IPAddress, deviceInfoCabinetGroup.IPAddress);
                                }

                                // The backlight is copied only when an information view with a
                                // selected cabinet exists.
                                if (Instance.InformationVM?.Cabinet != null)
                                {
                                    Instance.InformationVM.Cabinet.Backlight = backlightEnergyStatus;
                                }

                                // Dehumidification is read for non-outdoor models only, and only
                                // from the first cabinet of the first group; both levels must be
                                // non-empty first.
                                if (connection.ModelType != ModelType.WithCabinetIP4KOutdoor && connection.ModelType != ModelType.WithCabinetIP4KOutdoorFascia)
                                {
                                    if (result.SubDevices.Count() > 0 && result.SubDevices[0].SubDevices.Count() > 0)
                                    {
                                        var cabinet = result.SubDevices[0].SubDevices[0];

                                        var isGetSuccess = false;
                                        var runningHourLeft = 0;
                                        var runningMinLeft = 0;
                                        // When the read succeeds, the running flag and the hours
                                        // and minutes left are copied. On failure all three reset
                                        // to false, 0 and 0, so stale values never remain.
                                        if (ledWorkflowCLIWrapper.GetDehumidificationStatus(result.IPAddress, cabinet.IPAddress, cabinet.ZoneId, cabinet.SetId, ref isGetSuccess, ref runningHourLeft, ref runningMinLeft))
                                        {
                                            result.DehumidificationRunning = isGetSuccess;
                                            result.DehumidificationHourLeft = runningHourLeft;
                                            result.DehumidificationMinLeft = runningMinLeft;
                                        }
                                        else
                                        {
                                            result.DehumidificationRunning = false;
                                            result.DehumidificationHourLeft = 0;
                                            result.DehumidificationMinLeft = 0;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A non-Tizen SBox aligns as a single unit keyed by its own IP,
                                // and only when slot 0 of Automatic is set.
                                if (connection.Automatic[0])
                                {
                                    Instance.ViewPortVM.AutoAlignTopLeftZigZag(result.IPAddress);
                                    Instance.ViewPortVM.UpdateCabinetXYPosition(result.IPAddress, result.IPAddress);
                                }
                            }

                            // Diagonal inversion values are applied only to the UHD model when
                            // IGResolution equals 3.
                            if (result.ModelType == ModelType.WithCabinetIPUHD && result.IGResolution == 3)
                            {
                                SetOutputDiagonalInversionValues(result);
                            }

                            Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, connection.IPAddress, $"Add connection end.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged, and its message becomes connection.Error, which is
                    // how a failure stays visible, since e.Result is still set to true below.
                    Logger.Log(ex);
                    if (connection != null)
                    {
                        connection.Error = ex.Message;
                        Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, connection.IPAddress, $"Add connection end.");
                    }
                }
            }

            // The worker always reports true; per-connection failures live in connection.Error and
            // the monitor log.
            e.Result = true;

            // The IP filter is refreshed on the UI thread once the attempt is over, whatever its
            // outcome.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Instance.MonitorWindowVM.UpdateIPFilter();
            });
        }

        /// <summary>
        /// Starts one edit worker and shows a localized progress dialog. The six inputs reach
        /// bgworker_EditConnection_DoWork as a single List&lt;object&gt; in exactly this order, so
        /// adding or reordering a parameter means changing both sides.
        /// </summary>
        public void EditConnection(DeviceInfo deviceInfoSBoxToEdit, bool keepExisting, bool sendSetCabinetIPCommand, List<string> updatedDeviceInfoNames, List<string> deletedDeviceInfoIPAddresses, List<DataBackUp> listDataBackUp)
        {
            // The counter is reset so that the dialog is shown only when a worker was really
            // started below.
            this.progressBarCount = 0;
            this.progressBarConnection = new ProgressBarConnection(LanguageHelper.GetString(1046), true);

            using (var bgworker_Edit = new BackgroundWorker())
            {
                if (this.progressBarConnection != null)
                {
                    bgworker_Edit.DoWork += this.bgworker_EditConnection_DoWork;
                    bgworker_Edit.RunWorkerCompleted += this.bgworker_Connection_RunWorkerCompleted;

                    var arguments = new List<object>() { deviceInfoSBoxToEdit, keepExisting, sendSetCabinetIPCommand, updatedDeviceInfoNames, deletedDeviceInfoIPAddresses, listDataBackUp };

                    // RunWorkerAsync returns at once; completion is reported through
                    // bgworker_Connection_RunWorkerCompleted.
                    bgworker_Edit.RunWorkerAsync(arguments);
                    this.progressBarCount++;
                }
            }

            if (this.progressBarCount > 0)
            {
                this.progressBarConnection.ShowProgress();
            }
        }

        /// <summary>
        /// Does nothing while this.progressBar is non-null, so a second call made while that field
        /// still holds a progress bar starts no new worker.
        /// </summary>
        public void SBoxIGResolutionEdit(DeviceInfo deviceInfoSBoxToEdit, List<string> updatedDeviceInfoNames)
        {
            if (this.progressBar == null)
            {
                this.progressBar = new ProgressBar("Set IG Resolution from SBox", true);
                this.progressBarCount = 0;

                using (var bgworker_SetResolution = new BackgroundWorker())
                {
                    if (this.progressBar != null)
                    {
                        bgworker_SetResolution.DoWork += this.bgworker_SBoxIGResolutionEdit_DoWork;
                        bgworker_SetResolution.RunWorkerCompleted += this.bgworker_WorkCompleted;

                        // Index 0 holds the SBox and index 1 the names list, matching the casts in
                        // bgworker_SBoxIGResolutionEdit_DoWork.
                        var arguments = new List<object>() { deviceInfoSBoxToEdit, updatedDeviceInfoNames };

                        bgworker_SetResolution.RunWorkerAsync(arguments);
                        this.progressBarCount++;
                    }
                }

                if (this.progressBarCount > 0)
                {
                    this.progressBar.ShowProgress();
                }
            }
        }

        /// <summary>
        /// Sets the IG resolution on the SBox. On failure it rolls back to the backup resolution;
        /// on success it makes the new value the backup.
        /// </summary>
        private void bgworker_SBoxIGResolutionEdit_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // A missing element or wrong type becomes null through as; an absent list makes
                // the indexing throw, and the catch only logs it.
                var arguments = e.Argument as List<object>;
                var deviceInfoSBoxToEdit = arguments[0] as DeviceInfo;
                List<string> updatedDeviceInfoNames = arguments[1] as List<string>;

                // A null SBox does no work and leaves e.Result unset.
                if (deviceInfoSBoxToEdit != null)
                {
                    deviceInfoSBoxToEdit.IsConnecting = true;

                    var ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
                    // Reverse lookup of the model's display key for the log; with no match it is
                    // the key type's default.
                    string modelType = UIHelpers.ModelTypeDictionary.FirstOrDefault(x => x.Value == deviceInfoSBoxToEdit.ModelType).Key;

                    Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBoxToEdit.IPAddress, $"Set IG Resolution status from SBox start [{modelType}].");

                    var macWithoutColon = deviceInfoSBoxToEdit.MACAddress.Replace(":", "").ToLower(System.Globalization.CultureInfo.InvariantCulture);
                    // Name 0 is the SBox's and the rest go to sub-devices in order.
                    // ["Main","A","B"] renames the SBox to Main, SubDevices[0] to A and
                    // SubDevices[1] to B, so SubDevices needs at least Count - 1 items.
                    if (updatedDeviceInfoNames != null && updatedDeviceInfoNames.Count > 0)
                    {
                        deviceInfoSBoxToEdit.Name = updatedDeviceInfoNames[0];
                        for (int index = 1; index < updatedDeviceInfoNames.Count; index++)
                        {
                            deviceInfoSBoxToEdit.SubDevices[index - 1].Name = updatedDeviceInfoNames[index];
                        }
                    }

                    // On failure IGResolution reverts to IGResolutionBackup and the HFR flag is
                    // cleared. On success the backup takes the new value, so a later failure
                    // reverts to it.
                    if (!ledWorkflowCLIWrapper.SetIGResolutionFromSBox(deviceInfoSBoxToEdit.Name, deviceInfoSBoxToEdit.IPAddress, deviceInfoSBoxToEdit.IGResolution, deviceInfoSBoxToEdit.PINHelper.PIN))
                    {
                        deviceInfoSBoxToEdit.IGResolution = deviceInfoSBoxToEdit.IGResolutionBackup;
                        deviceInfoSBoxToEdit.IGResolutionHFRChanges = false;
                    }
                    else
                    {
                        deviceInfoSBoxToEdit.IGResolutionBackup = deviceInfoSBoxToEdit.IGResolution;
                    }

                    // The 15-second wait happens only when the HFR flag is still set, which after
                    // the block above means the call succeeded.
                    if (deviceInfoSBoxToEdit.IGResolutionHFRChanges)
                    {
                        Thread.Sleep(15000);
                    }

                    Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoSBoxToEdit.IPAddress, $"Set IG Resolution status from SBox end.");
                    // e.Result is false on the normal path and is never set when an exception is
                    // caught.
                    e.Result = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; the SBox keeps whatever resolution fields were
                // assigned before the throw.
                Logger.Log(ex);
            }
        }
    }
}
