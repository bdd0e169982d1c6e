/*
 * Stands in for the controller reads and writes of the LED workflow wrapper (see
 * LEDWorkflowCLIWrapper.cs): Set* commands store their value in the send box, card or cabinet
 * record, Update*DB calls store the application's copy, and the Get* calls read the same records.
 * A whole record the application writes (send box, card, cabinet) keeps the settings the controller
 * holds itself, as a real controller does; the rest of it is stored as given.
 * A cabinet reports the name of the connection it belongs to (its send box, or its cabinet group's
 * card), so a rename reaches it; the application shows it with ": <set id>" appended and stores the
 * shown name back, which the stored copy does not take. A log or HSM export writes the held
 * record and the log entries of that address to the path the command carries ({length, characters});
 * a .zip path gets them as one entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace LEDWorkflowCLIWrapper
{
    public partial class LEDWorkflowCLIWrapper
    {
        private void UpdateSBox(string sboxIp, Action<ManagedSBoxData> update)
        {
            lock (sync)
            {
                update(Box(sboxIp).Data);
                Save();
            }
        }

        // setId and zoneId -1 stand for every cabinet of the node (send box or cabinet group) at ipAddress.
        private void UpdateCabinets(int setId, int zoneId, string ipAddress, Action<ManagedCabinetData> update)
        {
            lock (sync)
            {
                IEnumerable<ManagedCabinetData> targets = setId == -1 && zoneId == -1
                    ? cabinets.Values.Where(x => x.SBoxIp == ipAddress || x.Data.IPAddress == ipAddress).Select(x => x.Data)
                    : new[] { FindCabinet(ipAddress, zoneId, setId) }.Where(x => x != null);
                foreach (ManagedCabinetData cabinet in targets.ToList())
                {
                    update(cabinet);
                }
                Save();
            }
        }

        private static void ApplyCabinetSetting(ManagedCabinetSettingCommand command, ManagedCabinetData cabinet, int value)
        {
            bool on = value != 0;
            switch (command)
            {
                case ManagedCabinetSettingCommand.eSET_OSD: cabinet.OSD = on; break;
                case ManagedCabinetSettingCommand.eSET_VIDEO_PHASE_NVM: cabinet.VPHDRMode = on; break;
                case ManagedCabinetSettingCommand.eSET_ENGINEERING_PARAMETERS: cabinet.AutoSource = on; break;
                case ManagedCabinetSettingCommand.eSET_INPUT_SOURCE: cabinet.SourceId = value; break;
                case ManagedCabinetSettingCommand.eSET_GAMUT: cabinet.Gamut = value; break;
                case ManagedCabinetSettingCommand.eSET_PREVIOUS_BACKLIGHT: cabinet.Backlight = value; break;
                case ManagedCabinetSettingCommand.eSET_PWM: cabinet.ScanningRate = value; break;
                case ManagedCabinetSettingCommand.VIDEO_PHASEOFFSET: cabinet.VideoPhaseOffset = value; break;
                case ManagedCabinetSettingCommand.FRAME_RATE_MULTIPLICATION: cabinet.FrameRateMultiplication = value; break;
                case ManagedCabinetSettingCommand.FPGA_SCAN_ORDER: cabinet.FPGAScanOrder = value; break;
                case ManagedCabinetSettingCommand.DITHER_PATTERN: cabinet.bDitherPattern = on; break;
                case ManagedCabinetSettingCommand.POWER_MODE: cabinet.PowerMode = on; break;
                case ManagedCabinetSettingCommand.MCSC_SET_PWCC: cabinet.PixelRGBCC = on; break;
                case ManagedCabinetSettingCommand.MCSC_SET_BWCC: cabinet.BlockRGBCC = on; break;
                case ManagedCabinetSettingCommand.MCSC_SET_PMCC: cabinet.ModuleRGBCC = on; break;
                case ManagedCabinetSettingCommand.SetCabinetRGBCC: cabinet.CabinetRGBCC = on; break;
                case ManagedCabinetSettingCommand.SetCabinetBlockGradationRGBCC: cabinet.BlockGradationRGBCC = on; break;
                case ManagedCabinetSettingCommand.SetCabinetEdgeCorrection: cabinet.ModuleEC = on; break;
                case ManagedCabinetSettingCommand.VideoPath:
                case ManagedCabinetSettingCommand.CTRL_CONFIG: cabinet.VideoPath = value; break;
            }
        }

        // A log or HSM export (see the top of this file); a path that cannot be written throws, as a failed export.
        private bool Export(int[] data, object record, string ipAddress)
        {
            string path = new string(data.Skip(1).Take(data[0]).Select(x => (char)x).ToArray());
            List<string> lines = new List<string> { JsonSerializer.Serialize(record, Json) };
            lines.AddRange(logTable.Rows.Cast<DataRow>().Where(x => x["DeviceAddress"].ToString() == ipAddress).Select(x => string.Join("\t", x.ItemArray)));
            if (string.Equals(Path.GetExtension(path), ".zip", StringComparison.OrdinalIgnoreCase))
            {
                using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry(ipAddress + ".txt").Open()))
                {
                    lines.ForEach(writer.WriteLine);
                }
            }
            else
            {
                File.WriteAllLines(path, lines);
            }
            return true;
        }

        #region Reads

        public ManagedSBoxData GetSBoxData(string sboxIp)
        {
            lock (sync)
            {
                return Copy(Box(sboxIp).Data);
            }
        }

        public ManagedSBoxData GetSboxDataDB(string ipAddress)
        {
            return GetSBoxData(ipAddress);
        }

        public Collection<ManagedZoneCardData> GetZoneCardDataCollection(string sboxIp)
        {
            lock (sync)
            {
                return new Collection<ManagedZoneCardData>(Copy(Box(sboxIp).ZoneCards));
            }
        }

        public Collection<ManagedIGCardData> GetIGCardDataCollection(string sboxIp)
        {
            lock (sync)
            {
                return new Collection<ManagedIGCardData>(Copy(Box(sboxIp).IGCards));
            }
        }

        // A copy of the cabinet as it reports itself: with the name of the connection it belongs to.
        private ManagedCabinetData Report(Cabinet cabinet)
        {
            ManagedCabinetData data = Copy(cabinet.Data);
            SBox sbox;
            if (sboxes.TryGetValue(cabinet.SBoxIp, out sbox))
            {
                ManagedZoneCardData card = sbox.ZoneCards.FirstOrDefault(x => x.IPAddress == data.IPAddress);
                data.Name = data.IPAddress == cabinet.SBoxIp ? sbox.Data.Name : card != null ? card.Name : data.Name;
            }
            return data;
        }

        public Collection<ManagedCabinetData> GetCabinetDataCollection(string sboxIp)
        {
            lock (sync)
            {
                return new Collection<ManagedCabinetData>(cabinets.Values.Where(x => x.SBoxIp == sboxIp).Select(Report).ToList());
            }
        }

        public ManagedCabinetData GetCabinetData(string sboxIp, string cabinetIp, int zoneId, int setId)
        {
            lock (sync)
            {
                Cabinet cabinet;
                return cabinets.TryGetValue(Key(cabinetIp, zoneId, setId), out cabinet) ? Report(cabinet) : null;
            }
        }

        // Asks the cabinet for a value; the answer is then read with GetCabinetData.
        public bool GetCabinetSetting(ManagedCabinetSettingCommand command, string sboxIp, string cabinetIp, int zoneId, int setId)
        {
            lock (sync)
            {
                return FindCabinet(cabinetIp, zoneId, setId) != null;
            }
        }

        public int CustomGetCabinetBacklight(string sboxIp, string cabinetGroupIp)
        {
            lock (sync)
            {
                ManagedCabinetData cabinet = CabinetsOf(sboxIp).FirstOrDefault(x => x.IPAddress == cabinetGroupIp);
                return cabinet != null ? cabinet.Backlight : 0;
            }
        }

        // Only the device counts CRC errors, so the counters stay at a new record's zero.
        public List<int> GetCRCErrorCounterCheckZoneCard(string sboxIp, string zoneCardIp, int zoneId, int setId)
        {
            lock (sync)
            {
                return cabinets.Values.Where(x => x.Data.IPAddress == zoneCardIp).Select(x => x.Data.ZoneId).Distinct().Select(x => 0).ToList();
            }
        }

        public List<int> GetCRCErrorCounterCheckCabinetGroup(string sboxIp, string cabinetGroupIp, List<int> setIds, int zoneId)
        {
            return new List<int>(new int[setIds.Count == 0 ? 0 : setIds.Max() - 1]);
        }

        public void GetColorSpace(string sboxIp, ref int colorSpace)
        {
            lock (sync)
            {
                colorSpace = Box(sboxIp).Data.ColorSpace;
            }
        }

        public void GetColorSpaceCustomData(string sboxIp, ref int color, ref int red, ref int green, ref int blue)
        {
            lock (sync)
            {
                int[] values = Box(sboxIp).ColorSpaceCustom;
                color = values[0];
                red = values[1];
                green = values[2];
                blue = values[3];
            }
        }

        public bool GetDehumidificationStatus(string sboxIp, string cabinetIp, int zoneId, int setId, ref bool isRunning, ref int hourLeft, ref int minLeft)
        {
            lock (sync)
            {
                isRunning = dehumidifying.Contains(Key(cabinetIp, zoneId, setId));
                hourLeft = 0;
                minLeft = 0;
                return true;
            }
        }

        public void SetDehumidificationStatus(string sboxIp, string cabinetIp, int zoneId, int setId, bool run)
        {
            lock (sync)
            {
                if (run)
                {
                    dehumidifying.Add(Key(cabinetIp, zoneId, setId));
                }
                else
                {
                    dehumidifying.Remove(Key(cabinetIp, zoneId, setId));
                }
                Save();
            }
        }

        public Collection<ManagedHolidayData> GetHolidays(string sboxIp)
        {
            lock (sync)
            {
                return new Collection<ManagedHolidayData>(Copy(Box(sboxIp).Holidays.ToList()));
            }
        }

        // One record per module of the cabinet model (ids 1 to columns x rows), derived from the cabinet's serial number
        // and the module id.
        public IEnumerable<ManagedModuleInformation> GetModulesInformation(string sboxIp, string cabinetIp, int zoneId, int setId)
        {
            lock (sync)
            {
                ManagedCabinetData cabinet = FindCabinet(cabinetIp, zoneId, setId);
                if (cabinet == null)
                {
                    return new List<ManagedModuleInformation>();
                }
                string serialNumber = cabinet.SerialNumber ?? string.Empty;
                DateTime produced = new DateTime(2020, 1, 1).AddDays(serialNumber.Sum(x => x) % 365);
                return Enumerable.Range(1, CabinetModel("Columns") * CabinetModel("Rows"))
                    .Select(x => new ManagedModuleInformation(x, serialNumber + "-M" + x.ToString("D2", CultureInfo.InvariantCulture),
                        produced.AddDays(x).ToString("yyyy-MM-dd'T'00:00:00'Z'", CultureInfo.InvariantCulture)))
                    .ToList();
            }
        }

        // Output inversion is set on the device itself; nothing here sets it, so a send box has a new record's 0.
        public int GetOutPortOutputInvert(string sboxIp)
        {
            return 0;
        }

        public bool GetScreenOffScheduling(string sboxIp)
        {
            lock (sync)
            {
                return Box(sboxIp).ScreenOffScheduling;
            }
        }

        public void GetScreenOffSchedulingTime(string sboxIp, ref int startHour, ref int startMinute, ref int endHour, ref int endMinute)
        {
            lock (sync)
            {
                int[] time = Box(sboxIp).ScreenOffTime;
                startHour = time[0];
                startMinute = time[1];
                endHour = time[2];
                endMinute = time[3];
            }
        }

        // Read triggers: the values are then read with GetSBoxData / the card collections.
        public void GetSyncMultiplierFromSBox(string sboxIp)
        {
        }

        public void GetTizenCabinetFirmwareVersions(string sboxIp, string cabinetGroupIp)
        {
        }

        #endregion

        #region Commands

        public bool SetCabinetSetting(ManagedCabinetSettingCommand command, string sboxIp, string cabinetIp, int zoneId, int setId, int[] data)
        {
            lock (sync)
            {
                ManagedCabinetData cabinet = FindCabinet(cabinetIp, zoneId, setId);
                if (cabinet == null)
                {
                    return false;
                }
                if (command == ManagedCabinetSettingCommand.MCSC_GET_LOG_INFO)
                {
                    return Export(data, cabinet, cabinetIp);
                }
                if (data != null && data.Length > 0)
                {
                    bool all = data.Length > 1 && data[1] == 1;
                    foreach (ManagedCabinetData target in all ? cabinets.Values.Where(x => x.Data.IPAddress == cabinetIp).Select(x => x.Data) : new[] { cabinet })
                    {
                        ApplyCabinetSetting(command, target, data[0]);
                    }
                }
                Save();
                return true;
            }
        }

        public bool SetZoneCardSetting(ManagedCabinetSettingCommand command, string sboxIp, string cardIp, int[] data)
        {
            lock (sync)
            {
                SBox sbox = Box(sboxIp);
                ManagedZoneCardData zoneCard = sbox.ZoneCards.FirstOrDefault(x => x.IPAddress == cardIp);
                ManagedIGCardData igCard = sbox.IGCards.FirstOrDefault(x => x.IPAddress == cardIp);
                if (zoneCard == null && igCard == null)
                {
                    return false;
                }
                if (command == ManagedCabinetSettingCommand.MCSC_GET_LOG_INFO)
                {
                    return Export(data, (object)igCard ?? zoneCard, cardIp);
                }
                if (data != null && data.Length > 0)
                {
                    if (command == ManagedCabinetSettingCommand.TEMPERATURE_COMPENSATION_WEIGHT && zoneCard != null)
                    {
                        zoneCard.TemperatureCompensationWeight = data[0];
                    }
                    else if (command == ManagedCabinetSettingCommand.POWER_MODE && igCard != null)
                    {
                        igCard.PowerMode = data[0] != 0;
                    }
                    else if (command == ManagedCabinetSettingCommand.VideoPath || command == ManagedCabinetSettingCommand.CTRL_CONFIG)
                    {
                        foreach (Cabinet cabinet in cabinets.Values.Where(x => x.Data.IPAddress == cardIp))
                        {
                            cabinet.Data.VideoPath = data[0];
                        }
                    }
                }
                Save();
                return true;
            }
        }

        public bool SetCabinetsVideoPath(string sboxIp, string cabinetGroupIp, int zoneId, int videoPath)
        {
            lock (sync)
            {
                List<Cabinet> zone = cabinets.Values.Where(x => x.Data.IPAddress == cabinetGroupIp && x.Data.ZoneId == zoneId).ToList();
                zone.ForEach(x => x.Data.VideoPath = videoPath);
                Save();
                return zone.Count > 0;
            }
        }

        // Each entry: set id, rotation, video wall rotation, x, y, width, height.
        public void SetCabinetsVideoWallPosition(string sboxIp, string cabinetGroupIp, List<List<int>> positions, int zoneId)
        {
            lock (sync)
            {
                foreach (List<int> position in positions)
                {
                    ManagedCabinetData cabinet = FindCabinet(cabinetGroupIp, zoneId, position[0]);
                    if (cabinet != null)
                    {
                        cabinet.Rotation = position[1];
                        cabinet.VWRotation = position[2];
                        cabinet.HorizontalPos = position[3];
                        cabinet.VerticalPos = position[4];
                        cabinet.Width = position[5];
                        cabinet.Height = position[6];
                    }
                }
                Save();
            }
        }

        public bool SetPictureSetting(ManagedPictureSettingCommand command, string ipAddress, bool broadcast, int[] data)
        {
            int value = data[0];
            lock (sync)
            {
                ManagedSBoxData sbox = Box(ipAddress).Data;
                switch (command)
                {
                    case ManagedPictureSettingCommand.BRIGHTNESS: sbox.Brightness = value; break;
                    case ManagedPictureSettingCommand.COLOR: sbox.Color = value; break;
                    case ManagedPictureSettingCommand.COLOR_TONE: sbox.ColorTone = value; break;
                    case ManagedPictureSettingCommand.CONTRAST: sbox.Contrast = value; break;
                    case ManagedPictureSettingCommand.SHARPNESS: sbox.Sharpness = value; break;
                    case ManagedPictureSettingCommand.TINT: sbox.Tint = value; break;
                    case ManagedPictureSettingCommand.MODE: sbox.PictureMode = value; break;
                    case ManagedPictureSettingCommand.SRGB_COLOR_TEMPERATURE: sbox.ColorTemperature = value; break;
                    case ManagedPictureSettingCommand.SRGB_GAMMA: sbox.Gamma = value; break;
                    case ManagedPictureSettingCommand.SRGB_GAMMA_MODE: sbox.GammaMode = value; break;
                    case ManagedPictureSettingCommand.CONTROL_PICTURE_CONTROL_SBOX_FRAMERATE_MULTIPLICATION: sbox.FrameRateMultiplication = value; break;
                    case ManagedPictureSettingCommand.ManagedCmdHDRToneMapping: sbox.HDRToneMapping = value; break;
                    case ManagedPictureSettingCommand.ManagedCmdShadowDetail: sbox.ShadowDetail = value; break;
                    case ManagedPictureSettingCommand.ManagedCmdSyncMultiplier: sbox.genLockSignalInformation.m_nSyncMutiplier = value; break;
                    case ManagedPictureSettingCommand.ePictureSettingCommand_ColorSpaceOption: sbox.ColorSpace = value; break;
                    case ManagedPictureSettingCommand.eSET_PICTURESETTING_BACKLIGHT:
                        foreach (ManagedCabinetData cabinet in CabinetsOf(ipAddress))
                        {
                            cabinet.Backlight = value;
                        }
                        break;
                }
                Save();
                return true;
            }
        }

        public bool SetSystemSetting(ManagedSystemSettingCommand command, string ipAddress, bool broadcast, byte[] data)
        {
            int value = data.Length > 0 ? data[0] : 0;
            bool on = value != 0;
            lock (sync)
            {
                SBox sbox = Box(ipAddress);
                ManagedSBoxData d = sbox.Data;
                switch (command)
                {
                    case ManagedSystemSettingCommand.CONTROL_SYSTEM_CONTROL_SBOX_AUTO_POWER_OFF: d.AutoPowerOff = value; break;
                    case ManagedSystemSettingCommand.CONTROL_SYSTEM_CONTROL_SBOX_AUTO_POWER_ON: d.AutoPowerOn = on; break;
                    case ManagedSystemSettingCommand.CONTROL_SYSTEM_CONTROL_SBOX_NETWORK_STANDBY: d.NetworkStandby = on; break;
                    case ManagedSystemSettingCommand.CONTROL_SYSTEM_CONTROL_SBOX_STANDBY_CONTROL: d.StandbyControl = value; break;
                    case ManagedSystemSettingCommand.Controll_SYSTEM_CONTROL_SBOX_ADAPTIVE_PICTURE_MODE: d.AdaptivePictureMode = on; break;
                    case ManagedSystemSettingCommand.Controll_SYSTEM_CONTROL_SBOX_DICOM_SIMULATION_MODE: d.DICOMSimulationMode = on; break;
                    case ManagedSystemSettingCommand.Controll_SYSTEM_CONTROL_SBOX_DIRECTOR_MODE: d.DirectorMode = on; break;
                    case ManagedSystemSettingCommand.FREEZE: d.Freeze = on; break;
                    case ManagedSystemSettingCommand.SCREEN_MUTE: d.ScreenMute = on; break;
                    case ManagedSystemSettingCommand.SET_ECO_SENSOR: d.EcoSensor = on; break;
                    case ManagedSystemSettingCommand.SET_MINIMUM_BRIGHTNESS_ONOFF: d.MinimumBrightness = value; break;
                    case ManagedSystemSettingCommand.ManagedCmdSetHSMInfoProcessingPath: d.HSMInfoProcessingPath = on; break;
                    case ManagedSystemSettingCommand.ScreenOffSchedule: sbox.ScreenOffScheduling = on; break;
                    case ManagedSystemSettingCommand.ScreenOffScheduleTime:
                        for (int i = 0; i < sbox.ScreenOffTime.Length && i < data.Length; i++)
                        {
                            sbox.ScreenOffTime[i] = data[i];
                        }
                        break;
                }
                Save();
                return true;
            }
        }

        public bool SetDimmingSetting(ManagedDimmingSettingCommand command, string sboxIp, int[] data)
        {
            lock (sync)
            {
                ManagedSBoxData d = Box(sboxIp).Data;
                switch (command)
                {
                    case ManagedDimmingSettingCommand.DIMMING_MODE: d.DimmingMode = data[0]; break;
                    case ManagedDimmingSettingCommand.RAMPING: d.Ramping = data[0] != 0; break;
                    case ManagedDimmingSettingCommand.RAMP_TIME: d.RampTime = data[0]; break;
                    case ManagedDimmingSettingCommand.CURRENT_BRIGHTNESS: d.CurrentBrightness = data[0]; break;
                    case ManagedDimmingSettingCommand.LUMEN:
                        d.LumenMin = data[0];
                        d.LumenMax = data[1];
                        break;
                    case ManagedDimmingSettingCommand.BRIGHTNESS_OUTPUT:
                        d.BrightnessOutputMin = data[0];
                        d.BrightnessOutputMax = data[1];
                        d.BrightnessOutputDefault = data[2];
                        break;
                }
                Save();
                return true;
            }
        }

        public bool SetMonitorSetting(ManagedMonitorSettingCommand command, string sboxIp, bool broadcast, byte[] data)
        {
            UpdateSBox(sboxIp, d =>
            {
                if (command == ManagedMonitorSettingCommand.INPUT_SOURCE)
                {
                    d.InputSource = data[0];
                }
                else
                {
                    d.MenuSize = data[0];
                }
            });
            return true;
        }

        // Deletes a file on the device; nothing of it is kept here.
        public bool SetFileSetting(ManagedFileSettingCommand command, string sboxIp, bool broadcast, byte[] data)
        {
            return true;
        }

        // The device sends its HSM data to the path given: here the send box's record and its log entries.
        public bool SetHSMTransferRequest(string sboxIp, int[] data, ref string log)
        {
            log = string.Empty;
            lock (sync)
            {
                return Export(data, Box(sboxIp).Data, sboxIp);
            }
        }

        // The send box dims by these times itself; no caller reads them back.
        public bool SetSunriseSunsetTimes(string sboxIp, byte[] timings, int count)
        {
            return true;
        }

        public void SetPentileEdgeEnhancement(string sboxIp, int value)
        {
            UpdateSBox(sboxIp, d => d.PentileEdgeEnhancement = value);
        }

        public bool SetColorSpaceCustomData(string sboxIp, ManagedColorSpaceCustomSetting setting, int value)
        {
            lock (sync)
            {
                int[] values = Box(sboxIp).ColorSpaceCustom;
                if (setting == ManagedColorSpaceCustomSetting.eColorSpaceCustomSetting_Reset)
                {
                    Array.Clear(values, 0, values.Length);
                }
                else
                {
                    values[(int)setting] = value;
                }
                Save();
                return true;
            }
        }

        #endregion

        #region Database: send box, cards and cabinets

        // What a controller holds itself: the fields its setting commands set. A database record written for it keeps
        // them as the controller has them; what only the application keeps (name, PIN, location, ...) is taken as given.
        private static readonly string[] SBoxSettings =
        {
            "Brightness", "Color", "ColorTone", "Contrast", "Sharpness", "Tint", "PictureMode", "ColorTemperature", "Gamma", "GammaMode",
            "FrameRateMultiplication", "HDRToneMapping", "ShadowDetail", "genLockSignalInformation", "ColorSpace", "AutoPowerOff",
            "AutoPowerOn", "NetworkStandby", "StandbyControl", "AdaptivePictureMode", "DICOMSimulationMode", "DirectorMode", "Freeze",
            "ScreenMute", "EcoSensor", "MinimumBrightness", "HSMInfoProcessingPath", "DimmingMode", "Ramping", "RampTime",
            "CurrentBrightness", "LumenMin", "LumenMax", "BrightnessOutputMin", "BrightnessOutputMax", "BrightnessOutputDefault",
            "InputSource", "MenuSize", "PentileEdgeEnhancement", "MultiLinkHDR", "MultiLinkHDRDeviceID", "MultiLinkHDRTotalDeviceNum",
            "IGResolution"
        };

        private static readonly string[] CabinetSettings =
        {
            "OSD", "VPHDRMode", "AutoSource", "SourceId", "Gamut", "Backlight", "ScanningRate", "VideoPhaseOffset",
            "FrameRateMultiplication", "FPGAScanOrder", "bDitherPattern", "PowerMode", "PixelRGBCC", "BlockRGBCC", "ModuleRGBCC",
            "CabinetRGBCC", "BlockGradationRGBCC", "ModuleEC", "VideoPath", "Rotation", "VWRotation", "HorizontalPos", "VerticalPos",
            "Width", "Height"
        };

        // The record with the settings fields of held (the controller's current record, if it has one).
        private static T KeepSettings<T>(T record, T held, params string[] settings) where T : class
        {
            if (held != null)
            {
                foreach (FieldInfo field in settings.Select(x => typeof(T).GetField(x)))
                {
                    field.SetValue(record, field.GetValue(held));
                }
            }
            return record;
        }

        public void AddSBoxDataDB(ManagedSBoxData data)
        {
            lock (sync)
            {
                SBox sbox = Box(data.IPAddress);
                sbox.Data = KeepSettings(Copy(data), sbox.Data, SBoxSettings);
                Save();
            }
        }

        public void AddSourceSignalInformationDataDB(string sboxIp, ManagedSourceSignalInformation data)
        {
            UpdateSBox(sboxIp, d => d.sourceSignalInformation = Copy(data));
        }

        public void AddConnectedSourceListDataDB(string sboxIp, int source)
        {
            UpdateSBox(sboxIp, d => d.ConnectedSourceList.Add(source));
        }

        public void AddSupportedSourceListDataDB(string sboxIp, int source)
        {
            UpdateSBox(sboxIp, d => d.SupportedSourceList.Add(source));
        }

        // ipAddressParent is "" for a send box, the send box IP for a card, and the set id for a cabinet.
        public void AddDisplayHealthStatusDB(string ipAddress, string ipAddressParent, string name, ManagedDisplayHealthStatus status, int zoneId)
        {
            lock (sync)
            {
                int setId;
                if (ipAddressParent == string.Empty)
                {
                    Box(ipAddress).Data.displayHealthStatus = Copy(status);
                }
                else if (int.TryParse(ipAddressParent, NumberStyles.Integer, CultureInfo.InvariantCulture, out setId))
                {
                    UpdateCabinets(setId, zoneId, ipAddress, c => c.displayHealthStatus = Copy(status));
                }
                else
                {
                    SBox sbox = Box(ipAddressParent);
                    sbox.ZoneCards.Where(x => x.IPAddress == ipAddress).ToList().ForEach(x => x.displayHealthStatus = Copy(status));
                    sbox.IGCards.Where(x => x.IPAddress == ipAddress).ToList().ForEach(x => x.displayHealthStatus = Copy(status));
                }
                Save();
            }
        }

        // One call per cabinet group and per IG card, both described by the same group; the IG card part carries the
        // address, name, PIN, port and set id.
        public void AddCabinetZCardIGCardDataDB(string sboxIp, ManagedIGCardData igCard, ManagedZoneCardData zoneCard)
        {
            lock (sync)
            {
                SBox sbox = Box(sboxIp);
                igCard = Copy(igCard);
                zoneCard = Copy(zoneCard);
                Save();
                int igIndex = sbox.IGCards.FindIndex(x => x.IPAddress == igCard.IPAddress);
                if (igIndex >= 0)
                {
                    sbox.IGCards[igIndex] = KeepSettings(igCard, sbox.IGCards[igIndex], "PowerMode");
                    return;
                }
                zoneCard.IPAddress = igCard.IPAddress;
                zoneCard.Name = igCard.Name;
                zoneCard.PIN = igCard.PIN;
                zoneCard.PortIndex = igCard.PortIndex;
                zoneCard.SetId = igCard.SetId;
                zoneCard.ConnectionStatus = igCard.ConnectionStatus;
                zoneCard.LightSensorLuxValue = igCard.LightSensorLuxValue;
                KeepSettings(zoneCard, sbox.ZoneCards.FirstOrDefault(x => x.IPAddress == zoneCard.IPAddress), "TemperatureCompensationWeight");
                sbox.ZoneCards.RemoveAll(x => x.IPAddress == zoneCard.IPAddress);
                sbox.ZoneCards.Add(zoneCard);
            }
        }

        public void AddFWVersionDataDB(string cardIp, string main, string fpga, string submicom)
        {
            lock (sync)
            {
                foreach (SBox sbox in sboxes.Values)
                {
                    foreach (ManagedFWVersionData version in sbox.ZoneCards.Where(x => x.IPAddress == cardIp).Select(x => x.fwVersionData)
                        .Concat(sbox.IGCards.Where(x => x.IPAddress == cardIp).Select(x => x.fwVersionData)))
                    {
                        version.FirmwareVersionMain = main;
                        version.FirmwareVersionFPGA = fpga;
                        version.FirmwareVersionSUBMICOM = submicom;
                    }
                }
                Save();
            }
        }

        public void AddCabinetDataDB(string sboxIp, ManagedCabinetData data)
        {
            lock (sync)
            {
                ManagedCabinetData known = FindCabinet(data.IPAddress, data.ZoneId, data.SetId);
                data = KeepSettings(Copy(data), known, CabinetSettings);
                data.Name = known != null ? known.Name : data.Name;
                cabinets[Key(data.IPAddress, data.ZoneId, data.SetId)] = new Cabinet { SBoxIp = sboxIp, Data = data };
                Save();
            }
        }

        // status is the list the application shows, e.g. "1, 4".
        public void AddCabinetModulePowerStatusDB(string cabinetIp, int setId, string status, int zoneId)
        {
            byte[] modules = (status ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => byte.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
            UpdateCabinets(setId, zoneId, cabinetIp, c => c.cabinetModulePowerStatus = modules.ToArray());
        }

        public void AddCabinetMonitoringStatusDB(string cabinetIp, int setId, ManagedCabinetMonitoringStatus status, int zoneId)
        {
            UpdateCabinets(setId, zoneId, cabinetIp, c => c.cabinetMonitoringStatus = Copy(status));
        }

        public void DeleteDisconnectedCabinetsDB(string cabinetGroupIp, int setId, int zoneId)
        {
            lock (sync)
            {
                cabinets.Remove(Key(cabinetGroupIp, zoneId, setId));
                Save();
            }
        }

        public void UpdateDeviceConnectionStatusDB(string ipAddress, bool connected)
        {
            UpdateSBox(ipAddress, d => d.ConnectionStatus = connected);
            UpdateCabinets(-1, -1, ipAddress, c => c.ConnectionStatus = connected);
        }

        public void UpdateSBoxDataForOrsayDB(string sboxIp, int cabinetCount, bool isAutoSetId)
        {
            UpdateSBox(sboxIp, d =>
            {
                d.CabinetCount = cabinetCount;
                d.PerformAutoSetId = isAutoSetId;
            });
        }

        public void UpdateIGCardPowerModeDB(string igCardIp, bool powerMode)
        {
            lock (sync)
            {
                foreach (ManagedIGCardData card in sboxes.Values.SelectMany(x => x.IGCards).Where(x => x.IPAddress == igCardIp))
                {
                    card.PowerMode = powerMode;
                }
                Save();
            }
        }

        public void UpdateZCardTemperatureCompensationWeightDB(string zoneCardIp, int weight)
        {
            lock (sync)
            {
                foreach (ManagedZoneCardData card in sboxes.Values.SelectMany(x => x.ZoneCards).Where(x => x.IPAddress == zoneCardIp))
                {
                    card.TemperatureCompensationWeight = weight;
                }
                Save();
            }
        }

        public void UpdateSBoxNameDB(string sboxIp, string name) { UpdateSBox(sboxIp, d => d.Name = name); }
        public void UpdateSBoxPowerDB(string sboxIp, bool value) { UpdateSBox(sboxIp, d => d.IsPowerOn = value); }
        public void UpdateSBoxBrightnessDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.Brightness = value); }
        public void UpdateSBoxColorDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.Color = value); }
        public void UpdateSBoxContrastDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.Contrast = value); }
        public void UpdateSBoxSharpnessDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.Sharpness = value); }
        public void UpdateSBoxTintDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.Tint = value); }
        public void UpdateSBoxPictureModeDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.PictureMode = value); }
        public void UpdateSBoxColorTemperatureDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.ColorTemperature = value); }
        public void UpdateSBoxGammaDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.Gamma = value); }
        public void UpdateSBoxGammaModeDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.GammaMode = value); }
        public void UpdateSBoxHDRToneMappingDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.HDRToneMapping = value); }
        public void UpdateSBoxShadowDetailDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.ShadowDetail = value); }
        public void UpdateSBoxFrameRateMultiplicationDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.FrameRateMultiplication = value); }
        public void UpdateSBoxInputSourceDB(string sboxIp, byte value) { UpdateSBox(sboxIp, d => d.InputSource = value); }
        public void UpdateSBoxMenuSizeDB(string sboxIp, byte value) { UpdateSBox(sboxIp, d => d.MenuSize = value); }
        public void UpdateSBoxFreezeDB(string sboxIp, bool value) { UpdateSBox(sboxIp, d => d.Freeze = value); }
        public void UpdateSBoxScreenMuteDB(string sboxIp, bool value) { UpdateSBox(sboxIp, d => d.ScreenMute = value); }
        public void UpdateSBoxAutoPowerOffDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.AutoPowerOff = value); }
        public void UpdateSBoxAutoPowerOnDB(string sboxIp, bool value) { UpdateSBox(sboxIp, d => d.AutoPowerOn = value); }
        public void UpdateSBoxNetworkStandByControlDB(string sboxIp, bool value) { UpdateSBox(sboxIp, d => d.NetworkStandby = value); }
        public void UpdateSBoxStandbyControlDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.StandbyControl = value); }
        public void UpdateSBoxAdaptivePictureModeDB(string sboxIp, bool value) { UpdateSBox(sboxIp, d => d.AdaptivePictureMode = value); }
        public void UpdateSBoxDICOMSimulationModeDB(string sboxIp, bool value) { UpdateSBox(sboxIp, d => d.DICOMSimulationMode = value); }
        public void UpdateSBoxDirectorModeDB(string sboxIp, bool value) { UpdateSBox(sboxIp, d => d.DirectorMode = value); }
        public void UpdateSBoxEcoSensorDB(string sboxIp, bool value) { UpdateSBox(sboxIp, d => d.EcoSensor = value); }
        public void UpdateSBoxMinimumBrightnessDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.MinimumBrightness = value); }
        public void UpdateSBoxHSMInfoProcessingPath(string sboxIp, byte value) { UpdateSBox(sboxIp, d => d.HSMInfoProcessingPath = value != 0); }
        public void UpdateSBoxDimmingOptionDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.DimmingMode = value); }
        public void UpdateSBoxRampingDB(string sboxIp, bool value) { UpdateSBox(sboxIp, d => d.Ramping = value); }
        public void UpdateSBoxRampTimeDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.RampTime = value); }
        public void UpdateSBoxLumenMinDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.LumenMin = value); }
        public void UpdateSBoxLumenMaxDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.LumenMax = value); }
        public void UpdateSBoxBrightnessOutputMinDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.BrightnessOutputMin = value); }
        public void UpdateSBoxBrightnessOutputMaxDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.BrightnessOutputMax = value); }
        public void UpdateSBoxBrightnessOutputDefaultDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.BrightnessOutputDefault = value); }
        public void UpdateSBoxCurrentBrightnessDB(string sboxIp, int value) { UpdateSBox(sboxIp, d => d.CurrentBrightness = value); }
        public void UpdateSBoxNotifyLightSensorErrorDB(string sboxIp, bool value) { UpdateSBox(sboxIp, d => d.NotifyLightSensorError = value); }

        public void UpdateCabinetOSDDB(int setId, int zoneId, string ipAddress, bool value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.OSD = value); }
        public void UpdateCabinetVPHDRModeDB(int setId, int zoneId, string ipAddress, bool value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.VPHDRMode = value); }
        public void UpdateCabinetAutoSourceDB(int setId, int zoneId, string ipAddress, bool value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.AutoSource = value); }
        public void UpdateCabinetGamutDB(int setId, int zoneId, string ipAddress, int value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.Gamut = value); }
        public void UpdateCabinetBacklightDB(int setId, int zoneId, string ipAddress, int value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.Backlight = value); }
        public void UpdateCabinetScanningRateDB(int setId, int zoneId, string ipAddress, int value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.ScanningRate = value); }
        public void UpdateCabinetVideoPhaseOffsetDB(int setId, int zoneId, string ipAddress, int value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.VideoPhaseOffset = value); }
        public void UpdateCabinetFrameRateMultiplicationDB(int setId, int zoneId, string ipAddress, int value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.FrameRateMultiplication = value); }
        public void UpdateCabinetFPGAScanOrderDB(int setId, int zoneId, string ipAddress, int value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.FPGAScanOrder = value); }
        public void UpdateCabinetPowerModeDB(int setId, int zoneId, string ipAddress, bool value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.PowerMode = value); }
        public void UpdateCabinetDitherPatternDB(int setId, int zoneId, string ipAddress, bool value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.bDitherPattern = value); }
        public void UpdateCabinetPixelRGBCCDB(int setId, int zoneId, string ipAddress, bool value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.PixelRGBCC = value); }
        public void UpdateCabinetBlockRGBCCDB(int setId, int zoneId, string ipAddress, bool value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.BlockRGBCC = value); }
        public void UpdateCabinetModuleRGBCCDB(int setId, int zoneId, string ipAddress, bool value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.ModuleRGBCC = value); }
        public void UpdateCabinetCabinetRGBCCDB(int setId, int zoneId, string ipAddress, bool value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.CabinetRGBCC = value); }
        public void UpdateCabinetBlockGradationRGBCCDB(int setId, int zoneId, string ipAddress, bool value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.BlockGradationRGBCC = value); }
        public void UpdateCabinetModuleECDB(int setId, int zoneId, string ipAddress, bool value) { UpdateCabinets(setId, zoneId, ipAddress, c => c.ModuleEC = value); }

        #endregion
    }
}
