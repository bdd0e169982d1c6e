/*
 * Rebuilds the connection tree from stored connection records and writes device state back to
 * storage through the object returned by LEDWorkflowCLIWrapper.GetInstance().
 * LoadConnectionsFromDB reads every connection record plus the auto-brightness levels, turns each
 * record into a DeviceInfo, and files it under a named group, under a Tizen parent's SubDevices,
 * or at the top level of the tree view. It then refreshes per-device IGIP support, may switch tabs
 * and start threads, and reloads the brightness list. The Add methods flatten a DeviceInfo into
 * managed records. AddCabinetDataDB and AddZCardIGCardDataDB write their main record first and
 * then call sibling Add methods keyed by the device's own IP address and zone.
 */
using LDMSFileUtility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using LEDDisplayManagement.Helpers;

using Microsoft.Win32;

namespace LEDDisplayManagement.ViewModel
{
    partial class ApplicationVM : INotifyPropertyChanged
    {
        #region PublicMethods

        /// <summary>
        /// Static, so all state goes through Instance. Only NewConnectionList is cleared here. The
        /// tree view collections are not cleared, so records are appended to whatever they already
        /// hold.
        /// </summary>
        public static void LoadConnectionsFromDB()
        {
            Instance.NewConnectionList.Clear();

            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();


            // Both reads happen once, before any device is built. The auto-brightness data is only
            // used at the end, to refill BrightnessValues.
            Collection<ManagedConnectionDataDB> connDBList = wrapper.GetAllConnectionDataList();
            ManagedAutoBrightnessData ABLDataDB = wrapper.GetAutoBrightnessDataDB();

            // Holds Tizen cabinets whose parent could not be found during the main loop. They get
            // a second lookup after every record has been placed.
            List<DeviceInfo> lstOfTizenCabinet = new List<DeviceInfo>();
            foreach (ManagedConnectionDataDB connDB in connDBList)
            {
                // Enum.Parse is case-sensitive and throws on a ModelType string that names no
                // ModelType member, so one bad record stops the whole load partway through.
                DeviceInfo deviceInfoSBoxOrCabinetGroup = new DeviceInfo()
                {
                    PortIndex = connDB.PortIndex,
                    CabinetCount = connDB.CabinetCount,
                    IsSelectedForMultipleABL = connDB.IsMultipleABL,
                    IsSelectedForAutoBrightness = connDB.IsAutoBrightness,
                    MACAddress = connDB.MACId,
                    Location = connDB.Location,
                    GroupName = connDB.GroupName,
                    IPAddress = connDB.IPAddress,
                    ModelType = (ModelType)Enum.Parse(typeof(ModelType), connDB.ModelType),
                    Name = connDB.ConnectionName,
                    IPAddressParent = connDB.IPAddressParent,
                    IsAutoSetId = false
                };

                if (deviceInfoSBoxOrCabinetGroup != null)
                {
                    string strIP = "";
                    if (deviceInfoSBoxOrCabinetGroup.IPAddressParent == "")
                    {
                        strIP = deviceInfoSBoxOrCabinetGroup.IPAddress;
                    }
                    else
                    {
                        strIP = deviceInfoSBoxOrCabinetGroup.IPAddressParent;
                    }

                    ManagedSBoxData sboxDataDB = wrapper.GetSboxDataDB(strIP);
                    // The PIN goes both into the record and into PINHelper. The Add methods later
                    // read it back from PINHelper.PIN when saving.
                    connDB.PIN = sboxDataDB.PIN;
                    deviceInfoSBoxOrCabinetGroup.PINHelper.PIN = connDB.PIN;

                    // Every device's own address is registered with the monitor window here,
                    // whichever branch below places it. UpdateIPFilter at the end runs after all
                    // of these calls.
                    ApplicationVM.Instance.MonitorWindowVM.UpdateIPAddressCollection(deviceInfoSBoxOrCabinetGroup.IPAddress, true, true);

                    // Three placements. A non-Tizen group member goes into a named group. A Tizen
                    // cabinet goes under its parent device. Anything else is a top-level entry.
                    if (deviceInfoSBoxOrCabinetGroup.IsGroupMember && !deviceInfoSBoxOrCabinetGroup.IsTizenCabinetGroup)
                    {
                        // GroupInfoCollection also holds plain DeviceInfo entries (see the
                        // top-level branch), so OfType keeps only groups. The name match is an
                        // exact string comparison.
                        var group = Instance.TreeViewVM.GroupInfoCollection.OfType<GroupInfo>().FirstOrDefault(x => x.Name == deviceInfoSBoxOrCabinetGroup.GroupName);
                        if (group != null)
                        {
                            group.SubDevices.Add(deviceInfoSBoxOrCabinetGroup);
                            // The stored PortIndex is replaced by the device's position inside its
                            // group. For example, the third device loaded into group "A" gets
                            // PortIndex 2, whatever its record held.
                            deviceInfoSBoxOrCabinetGroup.PortIndex = group.SubDevices.IndexOf(deviceInfoSBoxOrCabinetGroup);
                            Instance.TreeViewVM.DeviceInfoCollection.Add(deviceInfoSBoxOrCabinetGroup);
                        }
                        else
                        {
                            // The first member seen for a group name creates the group. Later
                            // members with the same name take the branch above.
                            group = new GroupInfo(deviceInfoSBoxOrCabinetGroup.GroupName);
                            group.SubDevices.Add(deviceInfoSBoxOrCabinetGroup);
                            deviceInfoSBoxOrCabinetGroup.PortIndex = group.SubDevices.IndexOf(deviceInfoSBoxOrCabinetGroup);
                            Instance.TreeViewVM.GroupInfoCollection.Add(group);
                            Instance.TreeViewVM.DeviceInfoCollection.Add(deviceInfoSBoxOrCabinetGroup);
                        }
                    }
                    else if (deviceInfoSBoxOrCabinetGroup.IsTizenCabinetGroup)
                    {
                        // Tizen cabinets are attached only to their parent's SubDevices and are
                        // never added to DeviceInfoCollection.
                        DeviceInfo tizenDeviceInfo = DeviceInfoHelper.GetDeviceInfo(deviceInfoSBoxOrCabinetGroup.IPAddressParent);
                        if (tizenDeviceInfo != null)
                        {
                            // The cabinet is added here as a child only, not to any tree view
                            // collection.
                            tizenDeviceInfo.SubDevices.Add(deviceInfoSBoxOrCabinetGroup);
                        }
                        else
                        {
                            // create later
                            lstOfTizenCabinet.Add(deviceInfoSBoxOrCabinetGroup);
                        }
                    }
                    else
                    {
                        // A top-level device is added to both collections. GroupInfoCollection
                        // places it in the tree, and DeviceInfoCollection lets the later passes
                        // see it.
                        Instance.TreeViewVM.GroupInfoCollection.Add(deviceInfoSBoxOrCabinetGroup);
                        Instance.TreeViewVM.DeviceInfoCollection.Add(deviceInfoSBoxOrCabinetGroup);
                    }
                }
            }

            // Second pass, so a parent placed later in the main loop can still be found. A cabinet
            // whose parent is still missing is not attached anywhere.
            foreach (DeviceInfo tizenDeviceInfo in lstOfTizenCabinet)
            {
                DeviceInfo tizenParent = DeviceInfoHelper.GetDeviceInfo(tizenDeviceInfo.IPAddressParent);
                if (tizenParent != null)
                {
                    tizenParent.SubDevices.Add(tizenDeviceInfo);
                }
            }
            // Unlike the PIN lookup, this queries by each device's own address. Tizen cabinets are
            // not in DeviceInfoCollection, so their UseIGIP is not set here.
            foreach (var device in Instance.TreeViewVM.DeviceInfoCollection)
            {
                ManagedSBoxData sboxDataDB = wrapper.GetSboxDataDB(device.IPAddress);
                device.UseIGIP = sboxDataDB.IGIPSupported;
            }

            //Layout Editing
            if (Instance.SupportVM.UsePasswordChk)
            {
                // This runs after the tree is filled, so the count reflects the loaded records.
                // With no devices, only the new-connection tab is shown. When UsePasswordChk is
                // off, no tab changes at all.
                if (Instance.TreeViewVM.DeviceInfoCollection.Count > 0)
                {
                    Instance.ShowHideMainWindowTabs(MainWindowTabs.HomeTab);
                    // Order matters here: the home tab is shown and recorded as the layout
                    // editor's parent before connections are loaded and the threads started.
                    Instance.ViewPortVM.EditLayoutParentTab = MainWindowTabs.HomeTab;
                    Instance.LoadConnections();
                    Instance.SupportVM.StartThreads();
                }
                else
                {
                    Instance.ShowHideMainWindowTabs(MainWindowTabs.NewConnectionTab);
                }
            }

            // The list is cleared and refilled in level order, so index 0 holds m_L1 and index 9
            // holds m_L10. That gives ten entries after each load.
            Instance.AutoBrightnessVM.BrightnessValues.Clear();
            Instance.AutoBrightnessVM.BrightnessValues.Add(ABLDataDB.m_L1);
            Instance.AutoBrightnessVM.BrightnessValues.Add(ABLDataDB.m_L2);
            Instance.AutoBrightnessVM.BrightnessValues.Add(ABLDataDB.m_L3);
            Instance.AutoBrightnessVM.BrightnessValues.Add(ABLDataDB.m_L4);
            Instance.AutoBrightnessVM.BrightnessValues.Add(ABLDataDB.m_L5);
            Instance.AutoBrightnessVM.BrightnessValues.Add(ABLDataDB.m_L6);
            Instance.AutoBrightnessVM.BrightnessValues.Add(ABLDataDB.m_L7);
            Instance.AutoBrightnessVM.BrightnessValues.Add(ABLDataDB.m_L8);
            Instance.AutoBrightnessVM.BrightnessValues.Add(ABLDataDB.m_L9);
            Instance.AutoBrightnessVM.BrightnessValues.Add(ABLDataDB.m_L10);

            // Runs last, after every address has been passed to UpdateIPAddressCollection in the
            // loop above.
            Instance.MonitorWindowVM.UpdateIPFilter();
        }

        /// <summary>
        /// The cabinet record is stored under strIPAddressParent. The three follow-up writes are
        /// keyed by the cabinet's own IPAddress together with its SetId and ZoneId.
        /// </summary>
        public void AddCabinetDataDB(string strIPAddressParent, DeviceInfo deviceInfoCabinet)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            ManagedCabinetData managedCabinetData = new ManagedCabinetData();
            managedCabinetData.PortIndex = deviceInfoCabinet.PortIndex;
            managedCabinetData.PathType = deviceInfoCabinet.PathType;
            managedCabinetData.RedunPortIndex = deviceInfoCabinet.RedunPortIndex;
            managedCabinetData.CabinetCount = deviceInfoCabinet.CabinetCount;
            managedCabinetData.SetId = deviceInfoCabinet.SetId;
            managedCabinetData.ZoneId = deviceInfoCabinet.ZoneId;
            managedCabinetData.DeviceType = (int)deviceInfoCabinet.DeviceType;
            managedCabinetData.ModelType = (int)deviceInfoCabinet.ModelType;
            // FirstOrDefault on a dictionary with no matching key returns a default KeyValuePair.
            // An unknown InputSource therefore stores the value type's default instead of
            // throwing. The other lookups below behave the same way.
            managedCabinetData.SourceId = UIHelpers.CabinetInputSourceDictionary.FirstOrDefault(x => x.Key == deviceInfoCabinet.InputSource).Value;

            managedCabinetData.Volume = deviceInfoCabinet.Volume;

            managedCabinetData.Gamut = UIHelpers.GamutDictionary.FirstOrDefault(x => x.Key == deviceInfoCabinet.Gamut).Value;
            managedCabinetData.Backlight = deviceInfoCabinet.Backlight;
            managedCabinetData.BacklightMaxValue = deviceInfoCabinet.BacklightMaxValue;
            managedCabinetData.LEDBrightnessSettingSupported = deviceInfoCabinet.LEDBrightnessSettingSupported;
            managedCabinetData.ScanningRate = UIHelpers.ScanningRateDictionary.FirstOrDefault(x => x.Key == deviceInfoCabinet.ScanningRate).Value;
            managedCabinetData.ScanningRateSupported = deviceInfoCabinet.ScanningRateSupported;
            // The looked-up value is converted to bool. A missing entry yields the default, which
            // Convert.ToBoolean maps to false when it is null or zero.
            managedCabinetData.bDitherPattern = Convert.ToBoolean(UIHelpers.DitherPatternDictionary.FirstOrDefault(x => x.Key == deviceInfoCabinet.DitherPattern).Value);
            // These lookups run in reverse: they search by Value and store the Key. If two keys
            // share the displayed value, the first one enumerated wins. If none match, the key
            // type's default is stored.
            managedCabinetData.Pitch = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Value == deviceInfoCabinet.Pitch).Key;
            managedCabinetData.Resolution = UIHelpers.ResolutionDictionary.FirstOrDefault(x => x.Value == deviceInfoCabinet.Resolution).Key;
            managedCabinetData.PhySize = UIHelpers.PhysicalSizeDictionary.FirstOrDefault(x => x.Value == deviceInfoCabinet.PhysicalSize).Key;
            managedCabinetData.AspectRatio = UIHelpers.AspectRatioDictionary.FirstOrDefault(x => x.Value == deviceInfoCabinet.AspectRatio).Key;
            managedCabinetData.Modules = UIHelpers.ModulesDictionary.FirstOrDefault(x => x.Value == deviceInfoCabinet.Modules).Key;
            managedCabinetData.Rotation = deviceInfoCabinet.RotationAngle;
            managedCabinetData.VWRotation = deviceInfoCabinet.VWRotationAngle;
            managedCabinetData.HorizontalPos = deviceInfoCabinet.XPosition;
            managedCabinetData.VerticalPos = deviceInfoCabinet.YPosition;
            managedCabinetData.Width = deviceInfoCabinet.HorizontalResolution;
            managedCabinetData.Height = deviceInfoCabinet.VerticalResolution;
            managedCabinetData.OVCount = deviceInfoCabinet.OVCount;
            managedCabinetData.SMPSFailure = UIHelpers.SMPSDictionary.FirstOrDefault(x => x.Key == deviceInfoCabinet.SMPSFailure).Value;
            managedCabinetData.SOCRunTime = deviceInfoCabinet.SOCRunTime;
            managedCabinetData.PixelRGBCC = deviceInfoCabinet.PixelRGBCC;
            managedCabinetData.BlockRGBCC = deviceInfoCabinet.BlockRGBCC;
            managedCabinetData.ModuleRGBCC = deviceInfoCabinet.ModuleRGBCC;
            managedCabinetData.CabinetRGBCC = deviceInfoCabinet.CabinetRGBCC;
            managedCabinetData.BlockGradationRGBCC = deviceInfoCabinet.BlockGradationRGBCC;
            managedCabinetData.ModuleEC = deviceInfoCabinet.ModuleEC;
            managedCabinetData.BlockRGBCCSupported = deviceInfoCabinet.BlockRGBCCSupported;
            managedCabinetData.CabinetRGBCCSupported = deviceInfoCabinet.CabinetRGBCCSupported;
            managedCabinetData.BlockGradationRGBCCSupported = deviceInfoCabinet.BlockGradationRGBCCSupported;
            managedCabinetData.MultipleEdgeCorrectionSupported = deviceInfoCabinet.MultipleEdgeCorrectionSupported;
            managedCabinetData.PartialCabinetUpdateSupported = deviceInfoCabinet.PartialCabinetUpdateSupported;
            managedCabinetData.LODSupported = deviceInfoCabinet.LODSupported;
            managedCabinetData.VideoPhaseOffsetSupported = deviceInfoCabinet.VideoPhaseOffsetSupported;
            managedCabinetData.FrameRateMultiplicationSupported = deviceInfoCabinet.FrameRateMultiplicationSupported;
            managedCabinetData.VPHDRModeSupported = deviceInfoCabinet.VPHDRModeSupported;
            managedCabinetData.LargeModuleInfoSupported = deviceInfoCabinet.LargeModuleInfoSupported;
            managedCabinetData.LEDBrightnessFeatureSupported = deviceInfoCabinet.LEDBrightnessFeatureSupported;
            managedCabinetData.LowLevelCalibrationSupported = deviceInfoCabinet.LowLevelCalibrationSupported;
            managedCabinetData.PixelCopySupported = deviceInfoCabinet.PixelCopySupported;
            managedCabinetData.VideoPath = deviceInfoCabinet.VideoPath;
            managedCabinetData.FPGAScanOrder = UIHelpers.FPGAScanOrderDictionary.FirstOrDefault(x => x.Key == deviceInfoCabinet.FPGAScanOrder).Value;
            managedCabinetData.VideoPhaseOffset = deviceInfoCabinet.VideoPhaseOffset;
            managedCabinetData.FrameRateMultiplication = UIHelpers.FrameRateMultiplicationDictionaryCabinet.FirstOrDefault(x => x.Key == deviceInfoCabinet.FrameRateMultiplication).Value;

            // OnOffDictionary is searched by Value, and the matching Key is converted to bool. The
            // same pattern is used for OSD, AutoSource and VPHDRMode.
            managedCabinetData.ABL = Convert.ToBoolean(UIHelpers.OnOffDictionary.FirstOrDefault(x => x.Value == deviceInfoCabinet.ABL).Key);
            managedCabinetData.OSD = Convert.ToBoolean(UIHelpers.OnOffDictionary.FirstOrDefault(x => x.Value == deviceInfoCabinet.OSD).Key);
            managedCabinetData.IsMute = deviceInfoCabinet.Mute;
            managedCabinetData.IsPowerOn = deviceInfoCabinet.PowerStatus;
            managedCabinetData.AutoSource = Convert.ToBoolean(UIHelpers.OnOffDictionary.FirstOrDefault(x => x.Value == deviceInfoCabinet.AutoSource).Key);
            // IRControlState is converted directly, without a dictionary lookup.
            managedCabinetData.IsIRControlOn = Convert.ToBoolean(deviceInfoCabinet.IRControlState);
            managedCabinetData.ConnectionStatus = deviceInfoCabinet.ConnectionStatus;
            managedCabinetData.AliveStatus = deviceInfoCabinet.AliveStatus;
            managedCabinetData.PowerMode = deviceInfoCabinet.PowerMode;
            managedCabinetData.VPHDRMode = Convert.ToBoolean(UIHelpers.OnOffDictionary.FirstOrDefault(x => x.Value == deviceInfoCabinet.VPHDRMode).Key);
            managedCabinetData.DynamicPeaking = deviceInfoCabinet.DynamicPeaking;
            managedCabinetData.Name = deviceInfoCabinet.Name;
            // Reads the PIN from PINHelper, where LoadConnectionsFromDB placed it after the SBox
            // lookup.
            managedCabinetData.PIN = deviceInfoCabinet.PINHelper.PIN;
            managedCabinetData.IPAddress = deviceInfoCabinet.IPAddress;
            managedCabinetData.RedunIPAddress = deviceInfoCabinet.RedunIPAddress;
            managedCabinetData.ModelName = deviceInfoCabinet.ModelName;
            managedCabinetData.FirmwareVersion = deviceInfoCabinet.FirmwareVersion;
            managedCabinetData.FirmwareVersionLSCFPGA = deviceInfoCabinet.FirmwareVersionFPGA;
            managedCabinetData.FirmwareVersionLSCSUBMICOM = deviceInfoCabinet.FirmwareVersionSUBMICOM;
            managedCabinetData.SerialNumber = deviceInfoCabinet.SerialNumber;
            managedCabinetData.DeviceName = deviceInfoCabinet.DeviceName;


            // The cabinet record is written before the module power, monitoring and health rows
            // that share its address, SetId and ZoneId.
            wrapper.AddCabinetDataDB(strIPAddressParent, managedCabinetData);
            AddCabinetModulePowerStatusDB(managedCabinetData.IPAddress, managedCabinetData.SetId, deviceInfoCabinet.ModulePowerStatus, managedCabinetData.ZoneId);
            AddCabinetMonitoringStatusDB(managedCabinetData.IPAddress, managedCabinetData.SetId, deviceInfoCabinet, managedCabinetData.ZoneId);
            // The cabinet's SetId, as text, fills the parameter that AddZCardIGCardDataDB fills
            // with the parent address.
            AddDisplayHealthStatusDB(managedCabinetData.IPAddress, managedCabinetData.SetId.ToString(), managedCabinetData.Name, deviceInfoCabinet, managedCabinetData.ZoneId);
        }

        /// <summary>
        /// Passes its arguments straight through to the wrapper method of the same name, adding
        /// nothing.
        /// </summary>
        public void AddCabinetModulePowerStatusDB(string strIPParrent, int nSetID, string strCabinetModulePowerStatus, int nZoneID)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            wrapper.AddCabinetModulePowerStatusDB(strIPParrent, nSetID, strCabinetModulePowerStatus, nZoneID);
        }

        /// <summary>
        /// Copies temperature, illuminance, the component and power-rail status flags, and twelve
        /// per-module error counts into one record. ErrorPixelsModule1 through ErrorPixelsModule12
        /// map in order to m_nModuleErrors_1 through m_nModuleErrors_12.
        /// </summary>
        public void AddCabinetMonitoringStatusDB(string strIPParent, int nSetID, DeviceInfo deviceInfoCabinet, int nZoneID)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            ManagedCabinetMonitoringStatus managedCabinetMonitoringStatus = new ManagedCabinetMonitoringStatus();
            managedCabinetMonitoringStatus.m_nTemperature = deviceInfoCabinet.Temperature;
            managedCabinetMonitoringStatus.m_nIlluminance = deviceInfoCabinet.Illuminance;
            managedCabinetMonitoringStatus.bFPGAStatus = deviceInfoCabinet.FPGAStatus;
            managedCabinetMonitoringStatus.bSTM32Status = deviceInfoCabinet.STM32Status;
            managedCabinetMonitoringStatus.bPowerDetectICStatus = deviceInfoCabinet.PowerDetectICStatus;
            managedCabinetMonitoringStatus.bPower4_2VStatus = deviceInfoCabinet.Power4_2VStatus;
            managedCabinetMonitoringStatus.bPower5VStatus = deviceInfoCabinet.Power5VStatus;
            managedCabinetMonitoringStatus.bPower3_3VStatus = deviceInfoCabinet.Power3_3VStatus;
            managedCabinetMonitoringStatus.bPower1_8VStatus = deviceInfoCabinet.Power1_8VStatus;
            managedCabinetMonitoringStatus.bPower1_2VStatus = deviceInfoCabinet.Power1_2VStatus;
            managedCabinetMonitoringStatus.bHDBTOutputICStatus = deviceInfoCabinet.HDBTOutputICStatus;
            managedCabinetMonitoringStatus.bHDBTOutputConnected = deviceInfoCabinet.HDBTOutputConnected;
            managedCabinetMonitoringStatus.bHDBTInputICStatus = deviceInfoCabinet.HDBTInputICStatus;
            managedCabinetMonitoringStatus.bHDBTInputConnected = deviceInfoCabinet.HDBTInputConnected;
            managedCabinetMonitoringStatus.bHDBTOutputSignalStatus = deviceInfoCabinet.HDBTOutputSignalStatus;
            managedCabinetMonitoringStatus.bHDBTInputSignalStatus = deviceInfoCabinet.HDBTInputSignalStatus;
            managedCabinetMonitoringStatus.m_nModuleErrors_1 = deviceInfoCabinet.ErrorPixelsModule1;
            managedCabinetMonitoringStatus.m_nModuleErrors_2 = deviceInfoCabinet.ErrorPixelsModule2;
            managedCabinetMonitoringStatus.m_nModuleErrors_3 = deviceInfoCabinet.ErrorPixelsModule3;
            managedCabinetMonitoringStatus.m_nModuleErrors_4 = deviceInfoCabinet.ErrorPixelsModule4;
            managedCabinetMonitoringStatus.m_nModuleErrors_5 = deviceInfoCabinet.ErrorPixelsModule5;
            managedCabinetMonitoringStatus.m_nModuleErrors_6 = deviceInfoCabinet.ErrorPixelsModule6;
            managedCabinetMonitoringStatus.m_nModuleErrors_7 = deviceInfoCabinet.ErrorPixelsModule7;
            managedCabinetMonitoringStatus.m_nModuleErrors_8 = deviceInfoCabinet.ErrorPixelsModule8;
            managedCabinetMonitoringStatus.m_nModuleErrors_9 = deviceInfoCabinet.ErrorPixelsModule9;
            managedCabinetMonitoringStatus.m_nModuleErrors_10 = deviceInfoCabinet.ErrorPixelsModule10;
            managedCabinetMonitoringStatus.m_nModuleErrors_11 = deviceInfoCabinet.ErrorPixelsModule11;
            managedCabinetMonitoringStatus.m_nModuleErrors_12 = deviceInfoCabinet.ErrorPixelsModule12;

            wrapper.AddCabinetMonitoringStatusDB(strIPParent, nSetID, managedCabinetMonitoringStatus, nZoneID);
        }

        /// <summary>
        /// Shared by the cabinet path and the ZCard/IG card path. Only six health fields are
        /// copied, and Temperature is the same value the monitoring record receives.
        /// </summary>
        public void AddDisplayHealthStatusDB(string strIPParent, string strIPAddressParent, string strName, DeviceInfo deviceInfo, int nZoneID)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            ManagedDisplayHealthStatus managedDisplayHealthStatus = new ManagedDisplayHealthStatus();
            managedDisplayHealthStatus.m_nLampError = deviceInfo.LampError;
            managedDisplayHealthStatus.m_nTempError = deviceInfo.TempError;
            managedDisplayHealthStatus.m_nBrightError = deviceInfo.BrightError;
            managedDisplayHealthStatus.m_nNoSyncError = deviceInfo.NoSyncError;
            managedDisplayHealthStatus.m_nCurrTemperature = deviceInfo.Temperature;
            managedDisplayHealthStatus.m_nFanError = deviceInfo.FanError;

            wrapper.AddDisplayHealthStatusDB(strIPParent, strIPAddressParent, strName, managedDisplayHealthStatus, nZoneID);
        }

        /// <summary>
        /// One DeviceInfo is split into an IG card record and a zone card record, which go to
        /// storage in a single call. Firmware and health are then written keyed by the card's own
        /// address.
        /// </summary>
        public void AddZCardIGCardDataDB(string strIPAddressParent, DeviceInfo deviceInfoCabinetGroup)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            ManagedIGCardData managedIGCardData = new ManagedIGCardData();
            managedIGCardData.PortIndex = deviceInfoCabinetGroup.PortIndex;
            managedIGCardData.SetId = deviceInfoCabinetGroup.SetId;
            managedIGCardData.ConnectionStatus = deviceInfoCabinetGroup.ConnectionStatus;
            managedIGCardData.PowerMode = deviceInfoCabinetGroup.PowerMode;
            managedIGCardData.Name = deviceInfoCabinetGroup.Name;
            // As with cabinets, the PIN comes from PINHelper rather than from a DeviceInfo field.
            managedIGCardData.PIN = deviceInfoCabinetGroup.PINHelper.PIN;
            managedIGCardData.IPAddress = deviceInfoCabinetGroup.IPAddress;
            managedIGCardData.LightSensorLuxValue = deviceInfoCabinetGroup.LightSensorLuxValue;

            ManagedZoneCardData managedZoneCardData = new ManagedZoneCardData();
            managedZoneCardData.PathType = deviceInfoCabinetGroup.PathType;
            managedZoneCardData.RedunPortIndex = deviceInfoCabinetGroup.RedunPortIndex;
            managedZoneCardData.ZoneId = deviceInfoCabinetGroup.ZoneId;
            managedZoneCardData.ModelType = (int)deviceInfoCabinetGroup.ModelType;
            managedZoneCardData.CabinetCount = deviceInfoCabinetGroup.CabinetCount;
            managedZoneCardData.SOCRunTime = deviceInfoCabinetGroup.SOCRunTime;
            managedZoneCardData.RedunIPAddress = deviceInfoCabinetGroup.RedunIPAddress;
            managedZoneCardData.AliveIDRange = deviceInfoCabinetGroup.AliveIDRange;

            #region Extended
            // TemperatureCompensationWeight is set only on the zone card record, not the IG card
            // record.
            managedZoneCardData.TemperatureCompensationWeight = deviceInfoCabinetGroup.TemperatureCompensationWeight;
            #endregion


            // The combined record is written first, so the firmware and health rows follow the
            // card data they belong to.
            wrapper.AddCabinetZCardIGCardDataDB(strIPAddressParent, managedIGCardData, managedZoneCardData);
            AddFWVerionDataDB(managedIGCardData.IPAddress, deviceInfoCabinetGroup);
            AddDisplayHealthStatusDB(managedIGCardData.IPAddress, strIPAddressParent, managedIGCardData.Name, deviceInfoCabinetGroup, managedZoneCardData.ZoneId);
        }




        /// <summary>
        /// Stores the three firmware strings in their own call keyed by IPParent. Cabinets do not
        /// use this; they carry the same strings inside ManagedCabinetData.
        /// </summary>
        public void AddFWVerionDataDB(string IPParent, DeviceInfo deviceInfoCabinetGroup)
        {
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper wrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();

            string strFirmwareVersion = deviceInfoCabinetGroup.FirmwareVersion;
            string strFirmwareVersionFPGA = deviceInfoCabinetGroup.FirmwareVersionFPGA;
            string strFirmwareVersionSUBMICOM = deviceInfoCabinetGroup.FirmwareVersionSUBMICOM;

            wrapper.AddFWVersionDataDB(IPParent, strFirmwareVersion, strFirmwareVersionFPGA, strFirmwareVersionSUBMICOM);
        }


#endregion
    }
}
