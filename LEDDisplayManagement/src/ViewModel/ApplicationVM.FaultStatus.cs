/*
 * Turns monitoring readings of an S-box, its zone cards and their cabinets into fault entries, a
 * per-S-box fault count and monitor-window log lines. The Update...Status methods set a device's
 * FaultStatus, append DeviceFaultItem entries to the S-box's DeviceFaultList and add to the
 * S-box's FaultDevice. None of them clears the list, so a caller that runs them again must clear
 * it first or entries repeat, as the edit-connection worker does. UpdateCabinetMonitoringStatus
 * fills the cabinet flags that UpdateCabinetFaultStatus and LogCabinetMonitoringData read. The
 * Log...DataUpdate methods compare new values with a previous copy of the S-box to record changes.
 */
using LEDDisplayManagement.Global;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using DEVICEINFO = LEDDisplayManagement.ViewModel.DeviceInfo;
using System.Globalization;

namespace LEDDisplayManagement.ViewModel
{
    internal partial class ApplicationVM : INotifyPropertyChanged
    {
        #region Public Methods
        /// <summary>
        /// Logs signal and fan state by name, looked up in reverse in the error dictionaries (null
        /// when a code has no entry). Temperature is added for zone cards and for models whose code
        /// is at or after BX115 in the enum order.
        /// </summary>
        public void LogDeviceHealthStatus(DEVICEINFO deviceInfo, bool isZoneCard = false)
        {
            string noSyncError = UIHelpers.NoSyncErrorDictionary.FirstOrDefault(x => x.Value == deviceInfo.NoSyncError).Key;

            string fanError = UIHelpers.FanErrorDictionary.FirstOrDefault(x => x.Value == deviceInfo.FanError).Key;

            string logMessage = "";
            if (isZoneCard || (int)deviceInfo.ModelCode >= (int)ELedModelCode.BX115)
            {
                logMessage = string.Format(CultureInfo.InvariantCulture, "Signal - {0}, Fan - {1}, Temp - {2}(°C).", noSyncError, fanError, deviceInfo.Temperature);
            }
            else
                logMessage = string.Format(CultureInfo.InvariantCulture, "Signal - {0}, Fan - {1}.", noSyncError, fanError);

            Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfo.IPAddress, logMessage, true, true);
        }

        /// <summary>
        /// Checks one S-box: a no-input-signal or FPGA-communication error, an abnormal fan, and
        /// temperature when the S-box alert is on. Above threshold + 5 is NG and above the
        /// threshold only a warning; with threshold 60, 66 is NG, 63 a warning and 60 nothing.
        /// FaultStatus is reset first so it reflects only this call, and FaultDevice grows by one
        /// however many entries were added.
        /// </summary>
        public static void UpdateSBoxFaultStatus(ref DEVICEINFO deviceInfoSBox)
        {
            deviceInfoSBox.FaultStatus = false;

            if (deviceInfoSBox.NoSyncError == (int)NoSyncError.NoInputSignal || deviceInfoSBox.NoSyncError == (int)NoSyncError.FPGACommunicationNG)
            {
                deviceInfoSBox.FaultStatus = true;

                var noSyncError = deviceInfoSBox.NoSyncError;
                string noSyncErrorText = "Signal " + UIHelpers.NoSyncErrorDictionary.FirstOrDefault(x => x.Value == noSyncError).Key;
                // The last argument is 1 for models at or after BX115 and 0 otherwise, the same
                // rule as every other S-box entry here.
                deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoSBox.Name, noSyncErrorText, deviceInfoSBox.IPAddress, (int)deviceInfoSBox.ModelCode >= (int)ELedModelCode.BX115 ? 1 : 0));
            }

            if (deviceInfoSBox.FanError == (int)FanError.Abnormal)
            {
                deviceInfoSBox.FaultStatus = true;

                var fanError = deviceInfoSBox.FanError;
                string fanErrorText = "Fan " + UIHelpers.FanErrorDictionary.FirstOrDefault(x => x.Value == fanError).Key;
                deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoSBox.Name, fanErrorText, deviceInfoSBox.IPAddress, (int)deviceInfoSBox.ModelCode >= (int)ELedModelCode.BX115 ? 1 : 0));
            }

            if (Instance.SupportVM.IsTempAlertSBoxOn)
            {
                if (deviceInfoSBox.Temperature > Instance.SupportVM.TempAlertSBoxValue + 5)
                {
                    deviceInfoSBox.FaultStatus = true;
                    deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoSBox.Name, "Temp Error (NG)", deviceInfoSBox.Temperature.ToString(CultureInfo.InvariantCulture), deviceInfoSBox.IPAddress, (int)deviceInfoSBox.ModelCode >= (int)ELedModelCode.BX115 ? 1 : 0));
                }
                else if (deviceInfoSBox.Temperature > Instance.SupportVM.TempAlertSBoxValue)
                {
                    deviceInfoSBox.FaultStatus = true;
                    deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoSBox.Name, "Temp Error (Warning)", deviceInfoSBox.Temperature.ToString(CultureInfo.InvariantCulture), deviceInfoSBox.IPAddress, (int)deviceInfoSBox.ModelCode >= (int)ELedModelCode.BX115 ? 1 : 0));
                }
            }

            if (deviceInfoSBox.FaultStatus)
            {
                deviceInfoSBox.FaultDevice++;
            }
        }


        /// <summary>
        /// Adds a light-sensor fault when LightSensorStatus is -1 on an In or Daisychain path. The
        /// entry goes to the front of the list and is skipped if one with the same ID, ErrType and
        /// IPAddress is already there. Calling this again for the same S-box therefore neither
        /// repeats the entry nor counts it twice. FaultStatus is not touched.
        /// </summary>
        public static void UpdateSBoxLightSensorStatusFaultStatus(ref DEVICEINFO deviceInfoSBox)
        {
            if (deviceInfoSBox.LightSensorStatus == -1)
            {
                if (deviceInfoSBox.PathType == (int)PathType.In || deviceInfoSBox.PathType == (int)PathType.Daisychain)
                {
                    DeviceFaultItem deviceFaultItem = new DeviceFaultItem(deviceInfoSBox.Name, LanguageHelper.GetString(1989), deviceInfoSBox.IPAddress, (int)deviceInfoSBox.ModelCode >= (int)ELedModelCode.BX115 ? 1 : 0);
                    if (!deviceInfoSBox.DeviceFaultList.Any(x => x.ID == deviceFaultItem.ID && x.ErrType == deviceFaultItem.ErrType && x.IPAddress == deviceFaultItem.IPAddress))
                    {
                        deviceInfoSBox.DeviceFaultList.Insert(0, deviceFaultItem);
                        deviceInfoSBox.FaultDevice++;
                    }
                }
            }
        }

        /// <summary>
        /// Zone-card faults are recorded on the S-box: the entry carries the zone card's name but
        /// the S-box's address, and the S-box's FaultDevice is increased. Unlike the S-box check,
        /// any non-zero NoSyncError counts. The cabinet-group alert switch and threshold are used,
        /// with the same + 5 NG band.
        /// </summary>
        public static void UpdateZoneCardFaultStatus(ref DEVICEINFO deviceInfoSBox, ref DEVICEINFO deviceInfoZoneCard)
        {
            deviceInfoZoneCard.FaultStatus = false;

            if (deviceInfoZoneCard.NoSyncError != 0)
            {
                deviceInfoZoneCard.FaultStatus = true;

                var noSyncError = deviceInfoZoneCard.NoSyncError;
                string noSyncErrorText = "Signal " + UIHelpers.NoSyncErrorDictionary.FirstOrDefault(x => x.Value == noSyncError).Key;
                deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoZoneCard.Name, noSyncErrorText, deviceInfoSBox.IPAddress, (int)deviceInfoSBox.ModelCode >= (int)ELedModelCode.BX115 ? 1 : 0));
            }

            if (Instance.SupportVM.IsTempAlertCGOn)
            {
                if (deviceInfoZoneCard.Temperature > Instance.SupportVM.TempAlertCGValue + 5)
                {
                    deviceInfoZoneCard.FaultStatus = true;
                    deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoZoneCard.Name, "Temp Error (NG)", deviceInfoZoneCard.Temperature.ToString(CultureInfo.InvariantCulture), deviceInfoSBox.IPAddress, (int)deviceInfoSBox.ModelCode >= (int)ELedModelCode.BX115 ? 1 : 0));
                }
                else if (deviceInfoZoneCard.Temperature > Instance.SupportVM.TempAlertCGValue)
                {
                    deviceInfoZoneCard.FaultStatus = true;
                    deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoZoneCard.Name, "Temp Error (Warning)", deviceInfoZoneCard.Temperature.ToString(CultureInfo.InvariantCulture), deviceInfoSBox.IPAddress, (int)deviceInfoSBox.ModelCode >= (int)ELedModelCode.BX115 ? 1 : 0));
                }
            }

            if (deviceInfoZoneCard.FaultStatus)
            {
                deviceInfoSBox.FaultDevice++;
            }
        }

        /// <summary>
        /// Finds the zone card with the same IP in the previous S-box copy and logs a changed
        /// cabinet count. A CabinetCountOld of -1 means there is no earlier count, and no
        /// comparison is made. Alive-range changes are checked for every matched zone card, even
        /// when the count is unchanged. Nothing happens without a previous copy or a match.
        /// </summary>
        public void LogZoneCardDataUpdate(DEVICEINFO deviceInfoZoneCard, DEVICEINFO deviceInfoSBoxOld, DEVICEINFO deviceInfoSBox)
        {
            if (deviceInfoSBoxOld != null)
            {
                DEVICEINFO ZoneInUse = deviceInfoSBoxOld.SubDevices.FirstOrDefault(x => x.IPAddress == deviceInfoZoneCard.IPAddress);
                if (ZoneInUse != null)
                {
                    if (ZoneInUse.CabinetCountOld != -1 && deviceInfoZoneCard.CabinetCount != ZoneInUse.CabinetCountOld)
                    {
                        string logMessage = "DataUpdate - Cabinet count changed from " + ZoneInUse.CabinetCountOld + " to " + deviceInfoZoneCard.CabinetCount + ".";
                        Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoZoneCard.IPAddress, logMessage, true, true);
                        deviceInfoSBox.DeviceDataUpdateList.Add(new DeviceDataUpdateItem(deviceInfoZoneCard.IPAddress, logMessage, "-"));
                    }

                    LogZoneCardAliveDataUpdate(deviceInfoZoneCard, ZoneInUse.AliveIDRange, deviceInfoSBox);
                }
            }
        }

        /// <summary>
        /// Only the two 4K outdoor models are compared, and an empty old range means there is
        /// nothing to compare against. Any textual difference in AliveIDRange adds one log line and
        /// one data-update entry, with "-" in place of a zone/set ID.
        /// </summary>
        public void LogZoneCardAliveDataUpdate(DEVICEINFO deviceInfoZoneCard, string aliveIDRangeOld, DEVICEINFO deviceInfoSBox)
        {
            if (deviceInfoZoneCard.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoZoneCard.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
            {
                if (aliveIDRangeOld.Length > 0 && !deviceInfoZoneCard.AliveIDRange.Equals(aliveIDRangeOld))
                {
                    string logMessage = "DataUpdate - Alive information changed from " + aliveIDRangeOld + " to " + deviceInfoZoneCard.AliveIDRange + ".";
                    Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoZoneCard.IPAddress, logMessage, true, true);
                    deviceInfoSBox.DeviceDataUpdateList.Add(new DeviceDataUpdateItem(deviceInfoZoneCard.IPAddress, logMessage, "-"));
                }
            }
        }

        /// <summary>
        /// Checks one cabinet and records its faults on the S-box. Module power off is checked only
        /// for eCX4B S-boxes, STM32 only for non-Tizen S-boxes, and temperature only when the
        /// cabinet alert is on. FPGA, power-detect IC, 4.2V (reported as Module Power) and 3.3V
        /// (reported as Tcon Power) come from flags set by UpdateCabinetMonitoringStatus. SMPS is
        /// faulted when it differs from UIHelpers.DefaultSMPS. FaultStatus is reset first, and
        /// FaultDevice grows by one per faulted cabinet.
        /// </summary>
        public static void UpdateCabinetFaultStatus(ref DEVICEINFO deviceInfoSBox, ref DEVICEINFO deviceInfoCabinet)
        {
            deviceInfoCabinet.FaultStatus = false;
            
            if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
            {
                if (!string.IsNullOrEmpty(deviceInfoCabinet.ModulePowerStatus))
                {
                    string title = string.Format(CultureInfo.InvariantCulture, "Module Power Off ({0})", deviceInfoCabinet.ModulePowerStatus);

                    deviceInfoCabinet.FaultStatus = true;
                    // For 4K outdoor cabinets the last argument is 4 here, 5 for temperature, 3
                    // for SMPS and 2 for signal faults. Other cabinets, and the FPGA, STM32 and
                    // power entries, pass 0.
                    deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, title, string.Empty, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoorFascia ? 4 : 0));
                }
            }

            if (Instance.SupportVM.IsTempAlertOn)
            {
                if (deviceInfoCabinet.Temperature > Instance.SupportVM.TempAlertValue + 5)
                {
                    deviceInfoCabinet.FaultStatus = true;
                    deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "Temp Error (NG)", deviceInfoCabinet.Temperature.ToString(CultureInfo.InvariantCulture), deviceInfoCabinet.IPAddress, deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoorFascia ? 5 : 0));
                }
                else if (deviceInfoCabinet.Temperature > Instance.SupportVM.TempAlertValue)
                {
                    deviceInfoCabinet.FaultStatus = true;
                    deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "Temp Error (Warning)", deviceInfoCabinet.Temperature.ToString(CultureInfo.InvariantCulture), deviceInfoCabinet.IPAddress, deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoorFascia ? 5 : 0));
                }
            }


            
            if (!deviceInfoCabinet.FPGAStatus)
            {
                deviceInfoCabinet.FaultStatus = true;
                deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "FPGA", deviceInfoCabinet.IPAddress,0));
            }

            if (!deviceInfoSBox.IsTizenSBox)
            {
                if (!deviceInfoCabinet.STM32Status)
                {
                    deviceInfoCabinet.FaultStatus = true;
                    deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "STM32", deviceInfoCabinet.IPAddress, 0));
                }
            }
            if (!deviceInfoCabinet.PowerDetectICStatus)
            {
                deviceInfoCabinet.FaultStatus = true;
                deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "Power Detect IC", deviceInfoCabinet.IPAddress,0));
            }

            if (!deviceInfoCabinet.Power4_2VStatus)
            {
                deviceInfoCabinet.FaultStatus = true;
                deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "Module Power", deviceInfoCabinet.IPAddress,0));
            }

            if (!deviceInfoCabinet.Power3_3VStatus)
            {
                deviceInfoCabinet.FaultStatus = true;
                deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "Tcon Power", deviceInfoCabinet.IPAddress,0));
            }

            if (deviceInfoCabinet.SMPSFailure != UIHelpers.DefaultSMPS)
            {
                deviceInfoCabinet.FaultStatus = true;
                deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "SMPS", deviceInfoCabinet.IPAddress, deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoorFascia ? 3 : 0));
            }

            if (deviceInfoCabinet.FaultStatus)
            {
                deviceInfoSBox.FaultDevice++;
            }
        }

        /// <summary>
        /// Adds a signal fault for a cabinet on an In path that is not alive. The matching cabinet
        /// on the zone card's sibling (same sibling IP, zone ID and set ID) decides the text. If it
        /// is alive and the S-box is paired on an In path, the entry is "Signal from Reverse";
        /// otherwise it is "Signal Not connected", which is also used when there is no sibling or
        /// no match.
        /// </summary>
        public static void UpdateCabinetSignalStatus(ref DEVICEINFO deviceInfoSBox, ref DEVICEINFO deviceInfoZonecard, ref DEVICEINFO deviceInfoCabinet)
        {
            bool signalFaultFound = false;

            if (deviceInfoCabinet.PathType == (int)PathType.In)
            {
                if (!deviceInfoCabinet.AliveStatus)
                {
                    if (deviceInfoZonecard != null && deviceInfoZonecard.DeviceInfoSibling != null)
                    {
                        int setId = deviceInfoCabinet.SetId;
                        int zoneId = deviceInfoCabinet.ZoneId;
                        string ipAddress = deviceInfoZonecard.DeviceInfoSibling.IPAddress;

                        var linkedOutCabinet = deviceInfoZonecard.DeviceInfoSibling.SubDevices.FirstOrDefault(x =>
                                                                        x.IPAddress == ipAddress &&
                                                                        x.ZoneId == zoneId && x.SetId == setId);

                        if (linkedOutCabinet != null)
                        {
                            if (linkedOutCabinet.AliveStatus)
                            {
                                // Cabinet not alive check signal out path cabinets, if there is alive, return reverse signal error
                                if (deviceInfoSBox.IsPaired && deviceInfoSBox.PathType == (int)PathType.In)
                                {
                                    deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "Signal from Reverse", deviceInfoCabinet.IPAddress, deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoorFascia ? 2 : 0));
                                }
                                else
                                    deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "Signal Not connected", deviceInfoCabinet.IPAddress, deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoorFascia ? 2 : 0));
                            }
                            else
                                deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "Signal Not connected", deviceInfoCabinet.IPAddress, deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoorFascia ? 2 : 0));
                        }
                        else
                            deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "Signal Not connected", deviceInfoCabinet.IPAddress, deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoorFascia ? 2 : 0));
                    }
                    else
                        deviceInfoSBox.DeviceFaultList.Add(new DeviceFaultItem(deviceInfoCabinet.Name, "Signal Not connected", deviceInfoCabinet.IPAddress, deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoorFascia ? 2 : 0));

                    signalFaultFound = true;


                }
            }

            // FaultStatus is not reset in this method, and FaultDevice grows only when the cabinet
            // was not already faulted. Running it after UpdateCabinetFaultStatus therefore counts
            // each cabinet once.
            if (signalFaultFound)
            {
                if (!deviceInfoCabinet.FaultStatus)
                {
                    deviceInfoCabinet.FaultStatus = true;
                    deviceInfoSBox.FaultDevice++;
                }
            }
        }

        /// <summary>
        /// Copies a cabinet reading into its DeviceInfo in one of two forms, chosen by the
        /// singleton's isGetNewData. When false, the reading already holds one bool per status.
        /// When true, the statuses are packed into m_bytePower and m_byteHDBTStatus, and an
        /// illuminance of 255 becomes -1, which LogCabinetMonitoringData shows as no sensor.
        /// </summary>
        public static void UpdateCabinetMonitoringStatus(ref DEVICEINFO deviceInfoCabinet, ref ManagedCabinetMonitoringStatus cabinetMonitoringStatus)
        {
            if (!instance.isGetNewData)
            {
                deviceInfoCabinet.Temperature = cabinetMonitoringStatus.m_nTemperature;
                deviceInfoCabinet.Illuminance = cabinetMonitoringStatus.m_nIlluminance;
                deviceInfoCabinet.FPGAStatus = cabinetMonitoringStatus.bFPGAStatus;
                deviceInfoCabinet.STM32Status = cabinetMonitoringStatus.bSTM32Status;
                deviceInfoCabinet.PowerDetectICStatus = cabinetMonitoringStatus.bPowerDetectICStatus;
                deviceInfoCabinet.Power4_2VStatus = cabinetMonitoringStatus.bPower4_2VStatus;
                deviceInfoCabinet.Power5VStatus = cabinetMonitoringStatus.bPower5VStatus;
                deviceInfoCabinet.Power3_3VStatus = cabinetMonitoringStatus.bPower3_3VStatus;
                deviceInfoCabinet.Power1_8VStatus = cabinetMonitoringStatus.bPower1_8VStatus;
                deviceInfoCabinet.Power1_2VStatus = cabinetMonitoringStatus.bPower1_2VStatus;
                deviceInfoCabinet.HDBTOutputICStatus = cabinetMonitoringStatus.bHDBTOutputICStatus;
                deviceInfoCabinet.HDBTOutputSignalStatus = cabinetMonitoringStatus.bHDBTOutputSignalStatus;
                deviceInfoCabinet.HDBTOutputConnected = cabinetMonitoringStatus.bHDBTOutputConnected;
                deviceInfoCabinet.HDBTInputICStatus = cabinetMonitoringStatus.bHDBTInputICStatus;
                deviceInfoCabinet.HDBTInputSignalStatus = cabinetMonitoringStatus.bHDBTInputSignalStatus;
                deviceInfoCabinet.HDBTInputConnected = cabinetMonitoringStatus.bHDBTInputConnected;
                return;
            }

            deviceInfoCabinet.Temperature = cabinetMonitoringStatus.m_nTemperature;
            deviceInfoCabinet.Illuminance = cabinetMonitoringStatus.m_nIlluminance==255? -1: cabinetMonitoringStatus.m_nIlluminance;
            // m_bytePower bits from 0x80 down to 0x01 are FPGA, STM32, power-detect IC, 4.2V, 5V,
            // 3.3V, 1.8V and 1.2V. For example, 0xB0 sets FPGA, power-detect IC and 4.2V to true
            // and the other five to false.
            deviceInfoCabinet.FPGAStatus = (cabinetMonitoringStatus.m_bytePower & 0x80) > 0 ? true : false;
            deviceInfoCabinet.STM32Status = (cabinetMonitoringStatus.m_bytePower & 0x40) > 0 ? true : false;
            deviceInfoCabinet.PowerDetectICStatus = (cabinetMonitoringStatus.m_bytePower & 0x20) > 0 ? true : false;
            deviceInfoCabinet.Power4_2VStatus = (cabinetMonitoringStatus.m_bytePower & 0x10) > 0 ? true : false;
            deviceInfoCabinet.Power5VStatus = (cabinetMonitoringStatus.m_bytePower & 0x08) > 0 ? true : false;
            deviceInfoCabinet.Power3_3VStatus = (cabinetMonitoringStatus.m_bytePower & 0x04) > 0 ? true : false;
            deviceInfoCabinet.Power1_8VStatus = (cabinetMonitoringStatus.m_bytePower & 0x02) > 0 ? true : false;
            deviceInfoCabinet.Power1_2VStatus = (cabinetMonitoringStatus.m_bytePower & 0x01) > 0 ? true : false;
            // m_byteHDBTStatus uses 0x40, 0x20 and 0x10 for the output IC, signal and connection,
            // and 0x04, 0x02 and 0x01 for the input side. Bits 0x80 and 0x08 are not read.
            deviceInfoCabinet.HDBTOutputICStatus = (cabinetMonitoringStatus.m_byteHDBTStatus & 0x40) > 0 ? true : false;
            deviceInfoCabinet.HDBTOutputSignalStatus = (cabinetMonitoringStatus.m_byteHDBTStatus & 0x20) > 0 ? true : false;
            deviceInfoCabinet.HDBTOutputConnected = (cabinetMonitoringStatus.m_byteHDBTStatus & 0x10) > 0 ? true : false;
            deviceInfoCabinet.HDBTInputICStatus = (cabinetMonitoringStatus.m_byteHDBTStatus & 0x04) > 0 ? true : false;
            deviceInfoCabinet.HDBTInputSignalStatus = (cabinetMonitoringStatus.m_byteHDBTStatus & 0x02) > 0 ? true : false;
            deviceInfoCabinet.HDBTInputConnected = (cabinetMonitoringStatus.m_byteHDBTStatus & 0x01) > 0 ? true : false;
        }

        /// <summary>
        /// Looks up the previous zone card by IP, then the cabinet with the same zone and set ID
        /// among that zone card's own cabinets, and logs a position change. Nothing is logged
        /// without a previous copy or a match.
        /// </summary>
        public void LogCabinetDataUpdate(DEVICEINFO deviceInfoCabinet, DEVICEINFO oldSboxDeviceInfo, DEVICEINFO deviceInfoSBox)
        {
            if (oldSboxDeviceInfo != null)
            {
                DEVICEINFO ZoneInUse = oldSboxDeviceInfo.SubDevices.FirstOrDefault(x => x.IPAddress == deviceInfoCabinet.IPAddress);
                if (ZoneInUse != null)
                {
                    DEVICEINFO CabinetInUse = ZoneInUse.SubDevicesOwn.FirstOrDefault(x => x.ZoneId == deviceInfoCabinet.ZoneId && x.SetId == deviceInfoCabinet.SetId);
                    if (CabinetInUse != null)
                    {
                        LogCabinetPositionDataUpdate(deviceInfoCabinet, CabinetInUse.XPosition, CabinetInUse.YPosition, deviceInfoSBox);
                    }
                }
            }
        }

        /// <summary>
        /// Logs when either coordinate changed, e.g. from [0,0] to [0,1]. The data-update entry is
        /// keyed by the cabinet's ZoneId_SetId.
        /// </summary>
        public void LogCabinetPositionDataUpdate(DEVICEINFO deviceInfoCabinet, int oldXPosition, int oldYPosition, DEVICEINFO deviceInfoSBox)
        {
            if (deviceInfoCabinet.XPosition != oldXPosition || deviceInfoCabinet.YPosition != oldYPosition)
            {
                string logMessage = "DataUpdate - Cabinet position changed from [" + oldXPosition + "," + oldYPosition + "] to [" + deviceInfoCabinet.XPosition + "," + deviceInfoCabinet.YPosition + "].";
                Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, deviceInfoCabinet.IPAddress, deviceInfoCabinet.ZoneId, deviceInfoCabinet.SetId, logMessage, true);
                deviceInfoSBox.DeviceDataUpdateList.Add(new DeviceDataUpdateItem(deviceInfoCabinet.IPAddress, logMessage, deviceInfoCabinet.ZoneId_SetId));
            }
        }

        /// <summary>
        /// Writes the cabinet's monitoring state to the monitor log: a module-power-off line when
        /// ModulePowerStatus is set, one power-status line, a temperature line and, for non-Tizen
        /// S-boxes, illuminance.
        /// </summary>
        public void LogCabinetMonitoringData(DEVICEINFO sBoxDeviceInfo, DEVICEINFO cabinetDeviceInfo)
        {
            if (!string.IsNullOrEmpty(cabinetDeviceInfo.ModulePowerStatus))
            {
                string title = string.Format(CultureInfo.InvariantCulture, "Module Power Off ({0})", cabinetDeviceInfo.ModulePowerStatus);
                Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, cabinetDeviceInfo.IPAddress, cabinetDeviceInfo.ZoneId, cabinetDeviceInfo.SetId, title, true);
            }

            var FPGA = string.Format(CultureInfo.InvariantCulture, "{0}", cabinetDeviceInfo.FPGAStatus ? "OK" : "ERROR");
            var STM = string.Format(CultureInfo.InvariantCulture, "{0}", cabinetDeviceInfo.STM32Status ? "OK" : "ERROR");
            var PowerDetector = string.Format(CultureInfo.InvariantCulture, "{0}", cabinetDeviceInfo.PowerDetectICStatus ? "OK" : "ERROR");
            var Module = string.Format(CultureInfo.InvariantCulture, "{0}", cabinetDeviceInfo.Power4_2VStatus ? "OK" : "ERROR");
            var Tcon = string.Format(CultureInfo.InvariantCulture, "{0}", cabinetDeviceInfo.Power3_3VStatus ? "OK" : "ERROR");


            string powerStatus = string.Empty;
            // Tizen S-boxes leave out STM, matching UpdateCabinetFaultStatus, which skips the
            // STM32 check for them.
            if (sBoxDeviceInfo.IsTizenSBox)
            {
                powerStatus = string.Format(CultureInfo.InvariantCulture, "Power Status - FPGA {0} PW Detector {1} Module Power {2} Tcon Power {3}.", FPGA, PowerDetector, Module, Tcon);
            }
            else
            {
                powerStatus = string.Format(CultureInfo.InvariantCulture, "Power Status - FPGA {0} STM {1} PW Detector {2} Module Power {3} Tcon Power {4}.", FPGA, STM, PowerDetector, Module, Tcon);
            }

            Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, cabinetDeviceInfo.IPAddress, cabinetDeviceInfo.ZoneId, cabinetDeviceInfo.SetId, powerStatus, true);


            // The extra true flag is passed at or above the threshold. A cabinet exactly at the
            // threshold gets it here but no temperature entry from UpdateCabinetFaultStatus, which
            // compares strictly.
            if (this.SupportVM.IsTempAlertOn && cabinetDeviceInfo.Temperature >= this.SupportVM.TempAlertValue)
            {
                Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, cabinetDeviceInfo.IPAddress, cabinetDeviceInfo.ZoneId, cabinetDeviceInfo.SetId, string.Format(CultureInfo.InvariantCulture, "Temperature - {0}(°C).", cabinetDeviceInfo.Temperature), true, true);
            }
            else
                Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, cabinetDeviceInfo.IPAddress, cabinetDeviceInfo.ZoneId, cabinetDeviceInfo.SetId, string.Format(CultureInfo.InvariantCulture, "Temperature - {0}(°C).", cabinetDeviceInfo.Temperature), true);
            if (!sBoxDeviceInfo.IsTizenSBox)
            {
                // A negative illuminance, which the new-data path produces from 255, is shown as
                // no sensor connected.
                Instance.MonitorWindowVM.AddLogItem(MonitorWindowVM.LogType.Communications, cabinetDeviceInfo.IPAddress, cabinetDeviceInfo.ZoneId, cabinetDeviceInfo.SetId, string.Format(CultureInfo.InvariantCulture, "Illuminance - {0}.", cabinetDeviceInfo.Illuminance < 0 ? "No Sensor connected" : cabinetDeviceInfo.Illuminance.ToString(CultureInfo.InvariantCulture)), true);
            }
        }
        #endregion Public Methods
    }
}
