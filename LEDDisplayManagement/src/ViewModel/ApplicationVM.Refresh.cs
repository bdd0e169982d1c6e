/*
 * Pulls the latest state of one send box and everything behind it from the native workflow wrapper
 * and copies it onto the application's DeviceInfo tree. RefreshConnectionData reads the box, zone
 * card, IG card and cabinet data for one IP address, turns numeric setting codes into display
 * labels through the UIHelpers tables, and writes them onto the box and onto the sub-devices it
 * already holds. When the caller asks, fault and health updates and their logging are run on the
 * UI thread through the dispatcher, one device at a time. The box's lux value, illuminance and
 * diagnostic status, and some zone card fields, are filled in from its children as the loops run,
 * so the zone card loop must come before the cabinet loop. It ends by recomputing connected status
 * and passing the box to RefreshDeviceInfoDB.
 */
using LDMSFileUtility;
using LEDDisplayManagement.Helpers;
using LEDWorkflowCLIWrapper;
using MACProtocolCLIWrapper;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace LEDDisplayManagement.ViewModel
{
    internal partial class ApplicationVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Refreshes the DeviceInfo for the box at ipAddress from the wrapper's current data.
        /// updateFaultStatus turns on fault recalculation and health logging for the box and each
        /// connected child. isSetVideoPath changes how cabinet path type, alive status and
        /// connection status are taken. deviceInfoSBoxNew lets a caller supply the DeviceInfo
        /// instead of having it looked up by address. Nothing is returned; all results land on the
        /// DeviceInfo objects and in the database refresh at the end.
        /// </summary>
        public void RefreshConnectionData(string ipAddress, bool updateFaultStatus = false, bool isSetVideoPath = false, DeviceInfo deviceInfoSBoxNew = null)
        {
            // A supplied DeviceInfo wins; only when it is null is the box looked up by IP address.
            // If neither yields one, the method returns before any wrapper call, so an unknown
            // address changes nothing.
            DeviceInfo deviceInfoSBox = deviceInfoSBoxNew ?? DeviceInfoHelper.GetDeviceInfo(ipAddress);
            if (deviceInfoSBox == null)
            {
                return;
            }
            // The wrapper comes from its static GetInstance accessor. When that returns null the
            // whole data copy is skipped and only the steps after this block run.
            LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper ledWorkflowCLIWrapper = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance();
            if (ledWorkflowCLIWrapper != null)
            {
                // Four reads keyed by the same IP address: the box itself and the collections of
                // zone cards, IG cards and cabinets reported behind it. The collections drive the
                // three loops below, and their entries only update DeviceInfo objects that already
                // exist under the box; none are added.
                ManagedSBoxData managedSBoxData = ledWorkflowCLIWrapper.GetSBoxData(ipAddress);
                Collection<ManagedZoneCardData> managedZoneCardDataCollection = ledWorkflowCLIWrapper.GetZoneCardDataCollection(ipAddress);
                Collection<ManagedIGCardData> managedIGCardDataCollection = ledWorkflowCLIWrapper.GetIGCardDataCollection(ipAddress);
                Collection<ManagedCabinetData> managedCabinetDataCollection = ledWorkflowCLIWrapper.GetCabinetDataCollection(ipAddress);
                // SetSystemSetting is called with the sensor policy response command and a
                // one-byte buffer passed as created, so its single byte is zero. Whatever the call
                // returns is kept on the box as EcoSensorReponseCommand.
                byte[] data = new byte[1];
                deviceInfoSBox.EcoSensorReponseCommand = ledWorkflowCLIWrapper.SetSystemSetting(ManagedSystemSettingCommand.eMPCMD_CMDSET_SYSTEM_QUERY_SENSOR_POLICY_RESP, ipAddress, false, data);
                // Each of these lines is a reverse lookup: the UIHelpers tables map a display
                // label to a device code, and FirstOrDefault finds the first label whose code
                // equals the value the box reported. When nothing matches, FirstOrDefault returns
                // the default pair, whose Key is null for these string-keyed tables, and the
                // assignments below replace that null with a UIHelpers default. For example, an
                // input source code missing from the table leaves inputSourceData null, so
                // InputSource becomes DefaultInputSource. If two labels share one code, the first
                // one enumerated is used.
                string inputSourceData = UIHelpers.InputSourceDictionaryCombined.FirstOrDefault(x => x.Value == managedSBoxData.InputSource).Key;
                string menuSizeData = UIHelpers.MenuSizeDictionary.FirstOrDefault(x => x.Value == managedSBoxData.MenuSize).Key;
                string gammaModeData = UIHelpers.GammaModeDictionaryCombined.FirstOrDefault(x => x.Value == managedSBoxData.GammaMode).Key;
                string gammaData = UIHelpers.GammaDictionarySubOpt1.FirstOrDefault(x => x.Value == managedSBoxData.Gamma).Key;
                string hdrToneMappingData = UIHelpers.HDRToneMappingDictionary.FirstOrDefault(x => x.Value == managedSBoxData.HDRToneMapping).Key;
                string picModeData = UIHelpers.PictureModeCombinedDictionary.FirstOrDefault(x => x.Value == managedSBoxData.PictureMode).Key;
                string blackToneData = UIHelpers.BlackToneDictionary.FirstOrDefault(x => x.Value == managedSBoxData.BlackTone).Key;
                string dynamicContrastData = UIHelpers.DynamicContrastDictionary.FirstOrDefault(x => x.Value == managedSBoxData.DynamicContrast).Key;
                string rgbData = UIHelpers.RGBOnlyModeDictionary.FirstOrDefault(x => x.Value == managedSBoxData.RGBOnlyMode).Key;
                string colorSpaceData = UIHelpers.ColorSpaceCombineDictionary.FirstOrDefault(x => x.Value == managedSBoxData.ColorSpace).Key;
                string expertPatternData = UIHelpers.ExpertPatternDictionary.FirstOrDefault(x => x.Value == managedSBoxData.ExpertPattern).Key;
                string motionLightingData = UIHelpers.MotionLightingDictionary.FirstOrDefault(x => x.Value == managedSBoxData.MotionLighting).Key;
                string mPEGNoiseFilterData = UIHelpers.MPEGNoiseFilterDictionary.FirstOrDefault(x => x.Value == managedSBoxData.MPEGNoiseFilter).Key;
                string hdmiBlackLevelData = UIHelpers.HDMIBlackLevelDictionary.FirstOrDefault(x => x.Value == managedSBoxData.HDMIBlackLevel).Key;
                string filmModeData = UIHelpers.FilmModeDictionaryCombined.FirstOrDefault(x => x.Value == managedSBoxData.FilmMode).Key;
                string autoMotionPlus = UIHelpers.AutoMotionPlusDictionary.FirstOrDefault(x => x.Value == managedSBoxData.AutoMotionPlus).Key;
                // Blur and judder reduction share one table, so both are labelled from the same
                // code set and fall back to the same default.
                string blurJudderReductionBlurData = UIHelpers.BlurJudderReductionDictionary.FirstOrDefault(x => x.Value == managedSBoxData.BlurReduction).Key;
                string blurJudderReductionJudderData = UIHelpers.BlurJudderReductionDictionary.FirstOrDefault(x => x.Value == managedSBoxData.JudderReduction).Key;
                // PIP here and several power and noise settings below go through Convert.ToInt32,
                // so the reported value is compared as an int with the table codes; if the
                // property is a bool, true becomes 1 and false 0.
                string pipData = UIHelpers.PIPDictionary.FirstOrDefault(x => x.Value == Convert.ToInt32(managedSBoxData.PIP)).Key;
                string pipSourceData = UIHelpers.PIPSourceDictionary.FirstOrDefault(x => x.Value == managedSBoxData.PIPSource).Key;
                string pipSizeData = UIHelpers.PIPSizeDictionary.FirstOrDefault(x => x.Value == managedSBoxData.PIPSize).Key;
                string pipPositionData = UIHelpers.PIPPositionDictionary.FirstOrDefault(x => x.Value == managedSBoxData.PIPPosition).Key;
                string pipSoundSelectData = UIHelpers.PIPSoundSelectDictionary.FirstOrDefault(x => x.Value == managedSBoxData.PIPSoundSelect).Key;
                string standbyControlData = UIHelpers.StandbyControlDictionary.FirstOrDefault(x => x.Value == managedSBoxData.StandbyControl).Key;
                string energySavingData = UIHelpers.EnergySavingDictionary.FirstOrDefault(x => x.Value == managedSBoxData.EnergySaving).Key;
                string networkStandbyData = UIHelpers.NetworkStandbyDictionary.FirstOrDefault(x => x.Value == Convert.ToInt32(managedSBoxData.NetworkStandby)).Key;
                string automaticPowerOnData = UIHelpers.AutoPowerOnDictionary.FirstOrDefault(x => x.Value == Convert.ToInt32(managedSBoxData.AutoPowerOn)).Key;
                string automaticPowerOffData = UIHelpers.AutoPowerOffCombinedDictionary.FirstOrDefault(x => x.Value == Convert.ToInt32(managedSBoxData.AutoPowerOff)).Key;
                string displayNRData = UIHelpers.DigitalNRControlDictionary.FirstOrDefault(x => x.Value == Convert.ToInt32(managedSBoxData.DigitalNRControl)).Key;
                string displayDREData = UIHelpers.DREDictionary.FirstOrDefault(x => x.Value == managedSBoxData.DRE).Key;
                string playViaModeData = UIHelpers.PlayViaModeDictionary.FirstOrDefault(x => x.Value == managedSBoxData.PlayViaMode).Key;
                string genLockData = UIHelpers.GenLockDictionary.FirstOrDefault(x => x.Value == managedSBoxData.GenLock).Key;
                string frameRateMultiplicationData = UIHelpers.FrameRateMultiplicationDictionary.FirstOrDefault(x => x.Value == managedSBoxData.FrameRateMultiplication).Key;
                string dimmingModeData = UIHelpers.DimmingOptionsDictionary.FirstOrDefault(x => x.Value == managedSBoxData.DimmingMode).Key;
                string pentileEdgeEnhancementData = UIHelpers.PentileEdgeEnhancement.FirstOrDefault(x => x.Value == managedSBoxData.PentileEdgeEnhancement).Key;
                // FaultStatus is cleared on every refresh, so a fault from an earlier refresh does
                // not carry over unless the fault updates further down set it again.
                deviceInfoSBox.FaultStatus = false;
                // The connection status stored here decides below whether the box's fault update
                // runs at all.
                deviceInfoSBox.ConnectionStatus = managedSBoxData.ConnectionStatus;
                deviceInfoSBox.PowerStatus = managedSBoxData.IsPowerOn;
                deviceInfoSBox.Volume = managedSBoxData.Volume;
                deviceInfoSBox.PowerOnDelay = managedSBoxData.PowerOnDelay;
                deviceInfoSBox.Mute = managedSBoxData.IsMute;
                deviceInfoSBox.IRControlState = managedSBoxData.IsIRControlOn ? IRControlState.Active : IRControlState.Inactive;
                deviceInfoSBox.IsAutoSetId = managedSBoxData.PerformAutoSetId;
                // The raw MAC address string is reformatted by the FormatStringForMACAddress
                // extension before it is stored.
                deviceInfoSBox.MACAddress = managedSBoxData.MACAddress.FormatStringForMACAddress();
                // ModelCode and DeviceType are plain casts of the reported numbers; in C# a number
                // with no matching enum member is kept as it is, not rejected.
                deviceInfoSBox.ModelCode = (ModelCode)managedSBoxData.ModelCode;
                deviceInfoSBox.ModelName = managedSBoxData.ModelName;
                deviceInfoSBox.DeviceType = (DeviceType)managedSBoxData.DeviceType;
                deviceInfoSBox.DeviceName = managedSBoxData.DeviceName;
                deviceInfoSBox.SerialNumber = managedSBoxData.SerialNumber;
                deviceInfoSBox.IGOrder = managedSBoxData.IGOrder;
                deviceInfoSBox.IGResolution = managedSBoxData.IGResolution;
                // Modules is built as columns by rows, so a box reporting 4 columns and 3 rows
                // shows "4x3".
                deviceInfoSBox.Modules = string.Format("{0}x{1}", managedSBoxData.ColumnCount, managedSBoxData.RowCount);
                deviceInfoSBox.FirmwareVersion = managedSBoxData.FirmwareVersion;
                deviceInfoSBox.FirmwareVersionFPGA = managedSBoxData.FirmwareVersionLSBFPGA;
                deviceInfoSBox.FirmwareVersionFPGA2 = managedSBoxData.FirmwareVersionLSBFPGA2;
                deviceInfoSBox.FirmwareVersionFPGA3 = managedSBoxData.FirmwareVersionLSBFPGA3;
                deviceInfoSBox.FirmwareVersionSUBMICOM = managedSBoxData.FirmwareVersionLSBSUBMICOM;
                deviceInfoSBox.FirmwareVersionDPRX = managedSBoxData.FirmwareVersionLSBDPRX;
                deviceInfoSBox.FirmwareVersionValens1 = managedSBoxData.FirmwareVersionLSBValens1;
                deviceInfoSBox.FirmwareVersionValens2 = managedSBoxData.FirmwareVersionLSBValens2;
                deviceInfoSBox.FirmwareVersionValens3 = managedSBoxData.FirmwareVersionLSBValens3;
                deviceInfoSBox.FirmwareVersionValens4 = managedSBoxData.FirmwareVersionLSBValens4;
                deviceInfoSBox.FirmwareVersionIGValens1 = managedSBoxData.FirmwareVersionLSBIGValens1;
                deviceInfoSBox.FirmwareVersionIGValens2 = managedSBoxData.FirmwareVersionLSBIGValens2;
                deviceInfoSBox.FirmwareVersionIGValens3 = managedSBoxData.FirmwareVersionLSBIGValens3;
                deviceInfoSBox.FirmwareVersionIGValens4 = managedSBoxData.FirmwareVersionLSBIGValens4;
                deviceInfoSBox.FWUpdateProtocolVersion = managedSBoxData.FWUpdateProtocolVersion;
                deviceInfoSBox.SupportedSourceList = managedSBoxData.SupportedSourceList;
                deviceInfoSBox.ConnectedSourceList = managedSBoxData.ConnectedSourceList;
                deviceInfoSBox.Contrast = managedSBoxData.Contrast;
                deviceInfoSBox.Sharpness = managedSBoxData.Sharpness;
                deviceInfoSBox.Color = managedSBoxData.Color;
                deviceInfoSBox.Brightness = managedSBoxData.Brightness;
                deviceInfoSBox.Tint = managedSBoxData.Tint;
                // The reported colour temperature is converted to int and multiplied by 100, so a
                // reported 65 is stored as 6500.
                deviceInfoSBox.ColorTemperature = Convert.ToInt32(managedSBoxData.ColorTemperature) * 100;
                deviceInfoSBox.InputSource = inputSourceData ?? UIHelpers.DefaultInputSource;
                deviceInfoSBox.MenuSize = menuSizeData ?? UIHelpers.DefaultMenuSize;
                deviceInfoSBox.GammaMode = gammaModeData ?? UIHelpers.DefaultGammaMode;
                deviceInfoSBox.Gamma = gammaData ?? UIHelpers.DefaultGamma;
                deviceInfoSBox.ShadowDetail = managedSBoxData.ShadowDetail;
                deviceInfoSBox.HDRToneMapping = hdrToneMappingData ?? UIHelpers.DefaultHDRToneMapping;
                // For T40 and T60 send boxes an unmatched picture mode falls back to the T40
                // default instead of the general one; colour space below uses the same split. A
                // matched label is used whatever the model.
                deviceInfoSBox.PictureMode = picModeData ?? (deviceInfoSBox.ModelCode == ModelCode.eSendBoxT40 || deviceInfoSBox.ModelCode == ModelCode.eSendBoxT60 ? UIHelpers.DefaultPictureModeT40 : UIHelpers.DefaultPictureMode);
                deviceInfoSBox.BlackTone = blackToneData ?? UIHelpers.DefaultBlackTone;
                deviceInfoSBox.FleshTone = managedSBoxData.FleshTone;
                deviceInfoSBox.DynamicContrast = dynamicContrastData ?? UIHelpers.DefaultDynamicContrast;
                deviceInfoSBox.RGBOnlyMode = rgbData ?? UIHelpers.DefaultRGBOnlyMode;
                deviceInfoSBox.ColorSpace = colorSpaceData ?? (deviceInfoSBox.ModelCode == ModelCode.eSendBoxT40 || deviceInfoSBox.ModelCode == ModelCode.eSendBoxT60 ? UIHelpers.DefaultColorSpaceT40 : UIHelpers.DefaultColorSpace);
                deviceInfoSBox.ExpertPattern = expertPatternData ?? UIHelpers.DefaultExpertPattern;
                deviceInfoSBox.MotionLighting = motionLightingData ?? UIHelpers.DefaultMotionLighting;
                deviceInfoSBox.MPEGNoiseFilter = mPEGNoiseFilterData ?? UIHelpers.DefaultMPEGNoiseFilter;
                deviceInfoSBox.HDMIBlackLevel = hdmiBlackLevelData ?? UIHelpers.DefaultHDMIBlackLevel;
                deviceInfoSBox.FilmMode = filmModeData ?? UIHelpers.DefaultFilmMode;
                deviceInfoSBox.AutoMotionPlus = autoMotionPlus ?? UIHelpers.DefaultAutoMotionPlus;
                deviceInfoSBox.BlurReduction = blurJudderReductionBlurData ?? UIHelpers.DefaultBlurJudderReduction;
                deviceInfoSBox.JudderReduction = blurJudderReductionJudderData ?? UIHelpers.DefaultBlurJudderReduction;
                deviceInfoSBox.PIP = pipData ?? UIHelpers.DefaultPIP;
                deviceInfoSBox.PIPSource = pipSourceData ?? UIHelpers.DefaultPIPSource;
                deviceInfoSBox.PIPSize = pipSizeData ?? UIHelpers.DefaultPIPSize;
                deviceInfoSBox.PIPPosition = pipPositionData ?? UIHelpers.DefaultPIPPosition;
                deviceInfoSBox.PIPSoundSelect = pipSoundSelectData ?? UIHelpers.DefaultPIPSoundSelect;
                deviceInfoSBox.StandbyControl = standbyControlData ?? UIHelpers.DefaultStandbyControl;
                deviceInfoSBox.EnergySaving = energySavingData ?? UIHelpers.DefaultEnergySaving;
                deviceInfoSBox.AutoPowerOn = automaticPowerOnData ?? UIHelpers.DefaultAutoPowerOn;
                deviceInfoSBox.AutoPowerOff = automaticPowerOffData ?? UIHelpers.DefaultAutoPowerOff;
                deviceInfoSBox.NetworkStandby = networkStandbyData ?? UIHelpers.DefaultNetworkStandby;
                deviceInfoSBox.DigitalNRControl = displayNRData ?? UIHelpers.DefaultDigitalNRControl;
                deviceInfoSBox.DRE = displayDREData ?? UIHelpers.DefaultDRE;
                deviceInfoSBox.PlayViaMode = playViaModeData ?? UIHelpers.DefaultPlayViaMode;
                deviceInfoSBox.VideoWall = managedSBoxData.VideoWall;
                deviceInfoSBox.ScreenMute = managedSBoxData.ScreenMute;
                deviceInfoSBox.Freeze = managedSBoxData.Freeze;
                deviceInfoSBox.InverseToneMapping = managedSBoxData.InverseToneMapping;
                deviceInfoSBox.DynamicPeaking = managedSBoxData.DynamicPeaking;
                deviceInfoSBox.ColorMapping = managedSBoxData.ColorMapping;
                deviceInfoSBox.LiveMode = managedSBoxData.LiveMode;
                deviceInfoSBox.EcoSensor = managedSBoxData.EcoSensor;
                deviceInfoSBox.MinimumBrightness = managedSBoxData.MinimumBrightness;
                deviceInfoSBox.DICOMSimulationMode = managedSBoxData.DICOMSimulationMode;
                deviceInfoSBox.DirectorMode = managedSBoxData.DirectorMode;
                deviceInfoSBox.AdaptivePictureMode = managedSBoxData.AdaptivePictureMode;
                deviceInfoSBox.PictureEnhancer = managedSBoxData.PictureEnhancer;
                deviceInfoSBox.MultiLinkHDR = managedSBoxData.MultiLinkHDR;
                deviceInfoSBox.MultiLinkHDRTotalDeviceNum = managedSBoxData.MultiLinkHDRTotalDeviceNum;
                deviceInfoSBox.MultiLinkHDRDeviceID = managedSBoxData.MultiLinkHDRDeviceID;
                deviceInfoSBox.LiveModeSupported = managedSBoxData.LiveModeSupported;
                deviceInfoSBox.OutputResolutionSupported = managedSBoxData.OutputResolutionSupported;
                deviceInfoSBox.DeviceOutputResolution = managedSBoxData.OutputResolution;
                deviceInfoSBox.EcoSensorSupported = managedSBoxData.EcoSensorSupported;
                deviceInfoSBox.OrientationSupported = managedSBoxData.OrientationSupported;
                deviceInfoSBox.PartialCabinetUpdateSupported = managedSBoxData.PartialCabinetUpdateSupported;
                deviceInfoSBox.OverlapMode = managedSBoxData.OverlapMode;
                // Pentile edge enhancement falls back to the literal "High" rather than to a
                // UIHelpers default.
                deviceInfoSBox.PentileEdgeEnhancement = pentileEdgeEnhancementData ?? "High";
                deviceInfoSBox.GenLock = genLockData ?? UIHelpers.DefaultGenLock;
                deviceInfoSBox.VideoPhaseOffset = managedSBoxData.VideoPhaseOffSet;
                deviceInfoSBox.FrameRateMultiplication = frameRateMultiplicationData ?? UIHelpers.DefaultFrameRateMultiplication;
                deviceInfoSBox.VideoPhaseOffsetSupported = managedSBoxData.VideoPhaseOffsetSupported;
                deviceInfoSBox.FrameRateMultiplicationSupported = managedSBoxData.FrameRateMultiplicationSupported;
                // The two 3D values arrive as numbers and are stored as flags: any nonzero value
                // gives true, so 1 and 2 both give true and only 0 gives false.
                deviceInfoSBox.LED3DMode = managedSBoxData.LED3DMode != 0;
                deviceInfoSBox.LED3DLROrder = managedSBoxData.LED3DLROrder != 0;
                deviceInfoSBox.LED3DSyncDelay = managedSBoxData.LED3DSyncDelay;
                deviceInfoSBox.DimmingMode = dimmingModeData ?? UIHelpers.DefaultDimmingMode;
                deviceInfoSBox.Ramping = managedSBoxData.Ramping;
                deviceInfoSBox.LumenMin = managedSBoxData.LumenMin;
                deviceInfoSBox.LumenMax = managedSBoxData.LumenMax;
                deviceInfoSBox.BrightnessOutputMin = managedSBoxData.BrightnessOutputMin;
                deviceInfoSBox.BrightnessOutputMax = managedSBoxData.BrightnessOutputMax;
                deviceInfoSBox.BrightnessOutputDefault = managedSBoxData.BrightnessOutputDefault;
                deviceInfoSBox.RampTime = managedSBoxData.RampTime;
                deviceInfoSBox.CurrentBrightness = managedSBoxData.CurrentBrightness;
                deviceInfoSBox.DimmingLocationCountry = managedSBoxData.DimmingLocationCountry;
                deviceInfoSBox.DimmingLocationRegion = managedSBoxData.DimmingLocationRegion;
                deviceInfoSBox.DimmingLocationCity = managedSBoxData.DimmingLocationCity;
                deviceInfoSBox.DimmingLocationLatitude = managedSBoxData.DimmingLocationLatitude;
                deviceInfoSBox.DimmingLocationLongitude = managedSBoxData.DimmingLocationLongitude;
                deviceInfoSBox.DimmingLocationCustom = managedSBoxData.DimmingLocationCustom;
                deviceInfoSBox.SourceSignalInformationData = managedSBoxData.sourceSignalInformation;
                deviceInfoSBox.GenLockSignalInformationData = managedSBoxData.genLockSignalInformation;
                // Health counters come from the displayHealthStatus block; zone cards and IG cards
                // below copy the same six fields the same way.
                deviceInfoSBox.LampError = managedSBoxData.displayHealthStatus.m_nLampError;
                deviceInfoSBox.TempError = managedSBoxData.displayHealthStatus.m_nTempError;
                deviceInfoSBox.BrightError = managedSBoxData.displayHealthStatus.m_nBrightError;
                deviceInfoSBox.NoSyncError = managedSBoxData.displayHealthStatus.m_nNoSyncError;
                deviceInfoSBox.Temperature = managedSBoxData.displayHealthStatus.m_nCurrTemperature;
                deviceInfoSBox.FanError = managedSBoxData.displayHealthStatus.m_nFanError;
                deviceInfoSBox.SOCRunTime = managedSBoxData.SOCRunTime;
                // Colour tone codes are labelled from one of two tables depending on PicModeText,
                // each with its own default, so one code can yield different labels in text and
                // video picture modes.
                if (deviceInfoSBox.PicModeText)
                {
                    string colorToneData = UIHelpers.ColorTonePicModeTextDictionary.FirstOrDefault(x => x.Value == managedSBoxData.ColorTone).Key;
                    deviceInfoSBox.ColorTone = colorToneData ?? UIHelpers.DefaultColorToneForPicModeText;
                }
                else
                {
                    string colorToneData = UIHelpers.ColorTonePicModeVideoDictionary.FirstOrDefault(x => x.Value == managedSBoxData.ColorTone).Key;
                    deviceInfoSBox.ColorTone = colorToneData ?? UIHelpers.DefaultColorToneForPicModeVideo;
                }

                // Fault state is rebuilt only when the caller asks for it and the box is
                // connected; otherwise the existing fault list is left as it is. Dispatcher.Invoke
                // runs each delegate on the UI thread and blocks until it finishes, so the list is
                // emptied and FaultDevice zeroed before the update and health log start.
                if (updateFaultStatus && deviceInfoSBox.ConnectionStatus)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        deviceInfoSBox.DeviceFaultList.Clear();
                        deviceInfoSBox.FaultDevice = 0;
                    });

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // deviceInfoSBox is passed by ref from inside the lambda; because the
                        // lambda captures the local, any reassignment made by the callee is also
                        // seen by the rest of this method.
                        UpdateSBoxFaultStatus(ref deviceInfoSBox);
                        LogDeviceHealthStatus(deviceInfoSBox);
                    });
                }

                // -1 marks the box's lux value as not yet taken. The zone card loop, and after it
                // the IG card loop, copy a child's value only while the box still holds -1, so the
                // first child whose value is not -1 wins. For example, zone cards reporting -1 and
                // then 250 leave the box at 250, because the first copy writes -1 and keeps the
                // slot open; a card reporting 0 would win, since 0 is not -1.
                deviceInfoSBox.LightSensorLuxValue = -1;
                foreach (ManagedZoneCardData managedZoneCardData in managedZoneCardDataCollection)
                {
                    // Zone cards are matched to existing sub-devices by IP address; a reported
                    // card with no matching DeviceInfo is ignored.
                    DeviceInfo deviceInfoZoneCard = deviceInfoSBox.SubDevices.FirstOrDefault(x => x.IPAddress == managedZoneCardData.IPAddress);
                    if (deviceInfoZoneCard != null)
                    {
                        // The previous alive ID range is kept before it is overwritten and is
                        // passed, together with the updated card, to the alive data log below.
                        string aliveIDRangeOld = deviceInfoZoneCard.AliveIDRange;
                        // Group name and parent address come from the box, not from the wrapper's
                        // card data.
                        deviceInfoZoneCard.GroupName = deviceInfoSBox.GroupName;
                        deviceInfoZoneCard.IPAddressParent = deviceInfoSBox.IPAddress;
                        deviceInfoZoneCard.ConnectionStatus = managedZoneCardData.ConnectionStatus;
                        deviceInfoZoneCard.Name = managedZoneCardData.Name;
                        deviceInfoZoneCard.IPAddress = managedZoneCardData.IPAddress;
                        deviceInfoZoneCard.PINHelper.PIN = managedZoneCardData.PIN;
                        deviceInfoZoneCard.ZoneId = managedZoneCardData.ZoneId;
                        deviceInfoZoneCard.SetId = managedZoneCardData.SetId;
                        deviceInfoZoneCard.PortIndex = managedZoneCardData.PortIndex;
                        deviceInfoZoneCard.PathType = managedZoneCardData.PathType;
                        deviceInfoZoneCard.CabinetCount = managedZoneCardData.CabinetCount;
                        deviceInfoZoneCard.RedunPortIndex = managedZoneCardData.RedunPortIndex;
                        deviceInfoZoneCard.RedunIPAddress = managedZoneCardData.RedunIPAddress;
                        // Zone card firmware versions come from the nested fwVersionData block,
                        // not from top-level fields as for the box.
                        deviceInfoZoneCard.FirmwareVersion = managedZoneCardData.fwVersionData.FirmwareVersionMain;
                        deviceInfoZoneCard.FirmwareVersionFPGA = managedZoneCardData.fwVersionData.FirmwareVersionFPGA;
                        deviceInfoZoneCard.FirmwareVersionSUBMICOM = managedZoneCardData.fwVersionData.FirmwareVersionSUBMICOM;
                        deviceInfoZoneCard.TemperatureCompensationWeight = managedZoneCardData.TemperatureCompensationWeight;
                        deviceInfoZoneCard.LightSensorLuxValue = managedZoneCardData.LightSensorLuxValue;
                        deviceInfoZoneCard.LampError = managedZoneCardData.displayHealthStatus.m_nLampError;
                        deviceInfoZoneCard.TempError = managedZoneCardData.displayHealthStatus.m_nTempError;
                        deviceInfoZoneCard.BrightError = managedZoneCardData.displayHealthStatus.m_nBrightError;
                        deviceInfoZoneCard.NoSyncError = managedZoneCardData.displayHealthStatus.m_nNoSyncError;
                        deviceInfoZoneCard.Temperature = managedZoneCardData.displayHealthStatus.m_nCurrTemperature;
                        deviceInfoZoneCard.FanError = managedZoneCardData.displayHealthStatus.m_nFanError;
                        deviceInfoZoneCard.AliveIDRange = managedZoneCardData.AliveIDRange;
                        deviceInfoZoneCard.SOCRunTime = managedZoneCardData.SOCRunTime;
                        // While a video path is being set on a box whose path type is HYBRID,
                        // every sub-device under this card is marked alive. For cabinets matched
                        // in the cabinet loop below, the hybrid case then overwrites AliveStatus
                        // with the reported value.
                        if (isSetVideoPath && deviceInfoSBox.PathType == PathTypeConst.HYBRID)
                        {
                            deviceInfoZoneCard.SubDevices.ForEach(x => x.AliveStatus = true);
                        }
                        if (deviceInfoSBox.LightSensorLuxValue == -1)
                        {
                            deviceInfoSBox.LightSensorLuxValue = deviceInfoZoneCard.LightSensorLuxValue;
                        }
                        // The card's fault update, health log and alive range log run on the UI
                        // thread, only for connected cards and only when fault updates were
                        // requested.
                        if (updateFaultStatus && deviceInfoZoneCard.ConnectionStatus)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                UpdateZoneCardFaultStatus(ref deviceInfoSBox, ref deviceInfoZoneCard);
                                LogDeviceHealthStatus(deviceInfoZoneCard, true);
                                LogZoneCardAliveDataUpdate(deviceInfoZoneCard, aliveIDRangeOld, deviceInfoSBox);
                            });

                        }
                    }
                }

                foreach (ManagedIGCardData managedIGCardData in managedIGCardDataCollection)
                {
                    // IG cards are kept in SubDevicesIG, a list separate from the zone cards and
                    // cabinets, and are matched by IP address the same way; unmatched entries are
                    // skipped.
                    DeviceInfo deviceInfoIGCard = deviceInfoSBox.SubDevicesIG.FirstOrDefault(x => x.IPAddress == managedIGCardData.IPAddress);
                    if (deviceInfoIGCard != null)
                    {
                        deviceInfoIGCard.ConnectionStatus = managedIGCardData.ConnectionStatus;
                        deviceInfoIGCard.IPAddress = managedIGCardData.IPAddress;
                        deviceInfoIGCard.PINHelper.PIN = managedIGCardData.PIN;
                        deviceInfoIGCard.SetId = managedIGCardData.SetId;
                        deviceInfoIGCard.PortIndex = managedIGCardData.PortIndex;
                        deviceInfoIGCard.PowerMode = managedIGCardData.PowerMode;
                        deviceInfoIGCard.FirmwareVersion = managedIGCardData.fwVersionData.FirmwareVersionMain;
                        deviceInfoIGCard.FirmwareVersionFPGA = managedIGCardData.fwVersionData.FirmwareVersionFPGA;
                        deviceInfoIGCard.FirmwareVersionSUBMICOM = managedIGCardData.fwVersionData.FirmwareVersionSUBMICOM;
                        deviceInfoIGCard.LightSensorLuxValue = managedIGCardData.LightSensorLuxValue;
                        deviceInfoIGCard.LampError = managedIGCardData.displayHealthStatus.m_nLampError;
                        deviceInfoIGCard.TempError = managedIGCardData.displayHealthStatus.m_nTempError;
                        deviceInfoIGCard.BrightError = managedIGCardData.displayHealthStatus.m_nBrightError;
                        deviceInfoIGCard.NoSyncError = managedIGCardData.displayHealthStatus.m_nNoSyncError;
                        deviceInfoIGCard.Temperature = managedIGCardData.displayHealthStatus.m_nCurrTemperature;
                        deviceInfoIGCard.FanError = managedIGCardData.displayHealthStatus.m_nFanError;
                        if (deviceInfoSBox.LightSensorLuxValue == -1)
                        {
                            // An IG card fills the box's lux value only if no zone card did, since
                            // the zone card loop has already run. The value is taken straight from
                            // the wrapper data, which equals what was just stored on the card.
                            deviceInfoSBox.LightSensorLuxValue = managedIGCardData.LightSensorLuxValue;
                        }
                        if (updateFaultStatus && deviceInfoIGCard.ConnectionStatus)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                            });
                        }
                    }
                }

                foreach (ManagedCabinetData cabinetData in managedCabinetDataCollection)
                {
                    // How a cabinet is found depends on the box type. On a Tizen box it sits under
                    // the zone card with the same IP address and is matched on IP address, zone ID
                    // and set ID. Otherwise it is a direct sub-device of the box matched on set ID
                    // alone, and deviceInfoZoneCard stays null for the rest of this iteration,
                    // which the null checks below allow for.
                    DeviceInfo deviceInfoCabinet = null;
                    DeviceInfo deviceInfoZoneCard = null;
                    if (deviceInfoSBox.IsTizenSBox)
                    {
                        deviceInfoZoneCard = deviceInfoSBox.SubDevices.FirstOrDefault(x => x.IPAddress == cabinetData.IPAddress);
                        // With no matching zone card, or one with no sub-devices,
                        // deviceInfoCabinet stays null and this cabinet entry is ignored.
                        if (deviceInfoZoneCard != null && deviceInfoZoneCard.SubDevices.Count > 0)
                        {
                            deviceInfoCabinet = deviceInfoZoneCard.SubDevices.FirstOrDefault(x => x.IPAddress == cabinetData.IPAddress && x.ZoneId == cabinetData.ZoneId && x.SetId == cabinetData.SetId);
                        }
                    }
                    else
                    {
                        deviceInfoCabinet = deviceInfoSBox.SubDevices.FirstOrDefault(x => x.SetId == cabinetData.SetId);
                    }
                    if (deviceInfoCabinet != null)
                    {
                        // Lookups that compare x.Value are reverse ones like the box's, finding
                        // the label for a code. Those that compare x.Key (pitch, resolution,
                        // physical size, aspect ratio, modules and the OnOffDictionary flags) are
                        // keyed by the device code and return the label from Value. Either way an
                        // unmatched code yields null, which the assignments below replace with a
                        // default or an empty string.
                        string cabinetInputSourceData = UIHelpers.CabinetInputSourceDictionary.FirstOrDefault(x => x.Value == cabinetData.SourceId).Key;
                        string gamutData = UIHelpers.GamutDictionary.FirstOrDefault(x => x.Value == cabinetData.Gamut).Key;
                        string scanningRateData = UIHelpers.ScanningRateDictionary.FirstOrDefault(x => x.Value == cabinetData.ScanningRate).Key;
                        string pitchData = UIHelpers.PitchDictionary.FirstOrDefault(x => x.Key == cabinetData.Pitch).Value;
                        string resolutionData = UIHelpers.ResolutionDictionary.FirstOrDefault(x => x.Key == cabinetData.Resolution).Value;
                        string physicalSizeData = UIHelpers.PhysicalSizeDictionary.FirstOrDefault(x => x.Key == cabinetData.PhySize).Value;
                        string aspectRatioData = UIHelpers.AspectRatioDictionary.FirstOrDefault(x => x.Key == cabinetData.AspectRatio).Value;
                        string modulesData = UIHelpers.ModulesDictionary.FirstOrDefault(x => x.Key == cabinetData.Modules).Value;
                        string abl = UIHelpers.OnOffDictionary.FirstOrDefault(x => x.Key == Convert.ToInt32(cabinetData.ABL)).Value;
                        string osd = UIHelpers.OnOffDictionary.FirstOrDefault(x => x.Key == Convert.ToInt32(cabinetData.OSD)).Value;
                        string autoSource = UIHelpers.OnOffDictionary.FirstOrDefault(x => x.Key == Convert.ToInt32(cabinetData.AutoSource)).Value;
                        string sMPSFailureData = UIHelpers.SMPSDictionary.FirstOrDefault(x => x.Value == Convert.ToInt32(cabinetData.SMPSFailure)).Key;
                        string frameRateMultiplicationDataCabinet = UIHelpers.FrameRateMultiplicationDictionaryCabinet.FirstOrDefault(x => x.Value == cabinetData.FrameRateMultiplication).Key;
                        string fpgaScanOrderData = UIHelpers.FPGAScanOrderDictionary.FirstOrDefault(x => x.Value == cabinetData.FPGAScanOrder).Key;
                        string vpHDRModeData = UIHelpers.OnOffDictionary.FirstOrDefault(x => x.Key == Convert.ToInt32(cabinetData.VPHDRMode)).Value;
                        string ditherPatternData = UIHelpers.DitherPatternDictionary.FirstOrDefault(x => x.Value == Convert.ToInt32(cabinetData.bDitherPattern)).Key;
                        // The old position is saved before the reported one overwrites it and is
                        // passed with the new position to the position log in the fault block
                        // below.
                        int xPositionOld = deviceInfoCabinet.XPosition;
                        int yPositionOld = deviceInfoCabinet.YPosition;
                        // The condition reduces to: not setting the video path, or the box's path
                        // type is HYBRID. So only while a video path is being set on a non-hybrid
                        // box are the path type and alive status already on the cabinet kept.
                        if(!isSetVideoPath || (isSetVideoPath && deviceInfoSBox.PathType == PathTypeConst.HYBRID))
                        {
                            deviceInfoCabinet.PathType = cabinetData.PathType;
                            deviceInfoCabinet.AliveStatus = cabinetData.AliveStatus;
                        }
                        // Set ID, zone ID and IP address are rewritten from the report even though
                        // they served as match keys; on the non-Tizen path only the set ID was
                        // matched, so the address and zone ID can change here.
                        deviceInfoCabinet.SetId = cabinetData.SetId;
                        deviceInfoCabinet.ZoneId = cabinetData.ZoneId;
                        deviceInfoCabinet.IPAddress = cabinetData.IPAddress;
                        deviceInfoCabinet.ModelType = (ModelType)cabinetData.ModelType;
                        deviceInfoCabinet.DeviceType = (DeviceType)cabinetData.DeviceType;
                        // The display name appends the set ID, so a cabinet named "Cabinet" with
                        // set ID 5 is shown as "Cabinet: 5".
                        deviceInfoCabinet.Name = cabinetData.Name + ": " + cabinetData.SetId.ToString();
                        deviceInfoCabinet.CabinetCount = cabinetData.CabinetCount;
                        deviceInfoCabinet.ModelName = cabinetData.ModelName;
                        deviceInfoCabinet.DeviceName = cabinetData.DeviceName;
                        deviceInfoCabinet.SerialNumber = cabinetData.SerialNumber;
                        deviceInfoCabinet.InputSource = cabinetInputSourceData ?? UIHelpers.DefaultCabinetInputSource;
                        deviceInfoCabinet.Volume = cabinetData.Volume;
                        deviceInfoCabinet.Gamut = gamutData ?? UIHelpers.DefaultGamut;
                        deviceInfoCabinet.Backlight = cabinetData.Backlight;
                        deviceInfoCabinet.BacklightMaxValue = cabinetData.BacklightMaxValue;
                        deviceInfoCabinet.ScanningRate = scanningRateData ?? UIHelpers.DefaultScanningRate;
                        deviceInfoCabinet.ScanningRateSupported = cabinetData.ScanningRateSupported;
                        deviceInfoCabinet.DitherPattern = ditherPatternData ?? UIHelpers.DefaultDitherPattern;
                        // Descriptive fields with no matching table entry become empty strings
                        // rather than a default label.
                        deviceInfoCabinet.Pitch = pitchData ?? string.Empty;
                        deviceInfoCabinet.Resolution = resolutionData ?? string.Empty;
                        deviceInfoCabinet.PhysicalSize = physicalSizeData ?? string.Empty;
                        deviceInfoCabinet.AspectRatio = aspectRatioData ?? string.Empty;
                        deviceInfoCabinet.Modules = modulesData ?? string.Empty;
                        deviceInfoCabinet.RotationAngle = cabinetData.Rotation;
                        deviceInfoCabinet.VWRotationAngle = cabinetData.VWRotation;
                        deviceInfoCabinet.XPosition = cabinetData.HorizontalPos;
                        deviceInfoCabinet.YPosition = cabinetData.VerticalPos;
                        // A reported width or height of 0 leaves that stored resolution unchanged;
                        // for example width 0 and height 270 changes only VerticalResolution, to
                        // 270.
                        deviceInfoCabinet.HorizontalResolution = cabinetData.Width == 0 ? deviceInfoCabinet.HorizontalResolution : cabinetData.Width;
                        deviceInfoCabinet.VerticalResolution = cabinetData.Height == 0 ? deviceInfoCabinet.VerticalResolution : cabinetData.Height;
                        deviceInfoCabinet.OVCount = cabinetData.OVCount;
                        deviceInfoCabinet.SMPSFailure = sMPSFailureData ?? UIHelpers.DefaultSMPS;
                        deviceInfoCabinet.PixelRGBCC = cabinetData.PixelRGBCC;
                        deviceInfoCabinet.BlockRGBCC = cabinetData.BlockRGBCC;
                        deviceInfoCabinet.ModuleRGBCC = cabinetData.ModuleRGBCC;
                        deviceInfoCabinet.CabinetRGBCC = cabinetData.CabinetRGBCC;
                        deviceInfoCabinet.BlockGradationRGBCC = cabinetData.BlockGradationRGBCC;
                        deviceInfoCabinet.ModuleEC = cabinetData.ModuleEC;
                        deviceInfoCabinet.BlockRGBCCSupported = cabinetData.BlockRGBCCSupported;
                        deviceInfoCabinet.CabinetRGBCCSupported = cabinetData.CabinetRGBCCSupported;
                        deviceInfoCabinet.BlockGradationRGBCCSupported = cabinetData.BlockGradationRGBCCSupported;
                        deviceInfoCabinet.MultipleEdgeCorrectionSupported = cabinetData.MultipleEdgeCorrectionSupported;
                        deviceInfoCabinet.PartialCabinetUpdateSupported = cabinetData.PartialCabinetUpdateSupported;
                        deviceInfoCabinet.LODSupported = cabinetData.LODSupported;
                        deviceInfoCabinet.VideoPhaseOffsetSupported = cabinetData.VideoPhaseOffsetSupported;
                        deviceInfoCabinet.FrameRateMultiplicationSupported = cabinetData.FrameRateMultiplicationSupported;
                        deviceInfoCabinet.VPHDRModeSupported = cabinetData.VPHDRModeSupported;
                        deviceInfoCabinet.LargeModuleInfoSupported = cabinetData.LargeModuleInfoSupported;
                        deviceInfoCabinet.LEDBrightnessFeatureSupported = cabinetData.LEDBrightnessFeatureSupported;
                        deviceInfoCabinet.LowLevelCalibrationSupported = cabinetData.LowLevelCalibrationSupported;
                        deviceInfoCabinet.PixelCopySupported = cabinetData.PixelCopySupported;
                        deviceInfoCabinet.VideoPhaseOffset = cabinetData.VideoPhaseOffset;
                        deviceInfoCabinet.FrameRateMultiplication = frameRateMultiplicationDataCabinet ?? UIHelpers.DefaultFrameRateMultiplication;
                        deviceInfoCabinet.PowerMode = cabinetData.PowerMode;
                        deviceInfoCabinet.FPGAScanOrder = fpgaScanOrderData ?? UIHelpers.DefaultFPGAScanOrder;
                        deviceInfoCabinet.ABL = abl ?? UIHelpers.DefaultOnOff;
                        deviceInfoCabinet.OSD = osd ?? UIHelpers.DefaultOnOff;
                        deviceInfoCabinet.VPHDRMode = vpHDRModeData ?? UIHelpers.DefaultOnOff;
                        deviceInfoCabinet.Mute = cabinetData.IsMute;
                        deviceInfoCabinet.AutoSource = autoSource ?? UIHelpers.DefaultOnOff;
                        deviceInfoCabinet.IRControlState = cabinetData.IsIRControlOn ? IRControlState.Active : IRControlState.Inactive;
                        deviceInfoCabinet.FirmwareVersion = cabinetData.FirmwareVersion;
                        deviceInfoCabinet.FirmwareVersionFPGA = cabinetData.FirmwareVersionLSCFPGA;
                        deviceInfoCabinet.FirmwareVersionSUBMICOM = cabinetData.FirmwareVersionLSCSUBMICOM;
                        deviceInfoCabinet.NoSyncError = cabinetData.displayHealthStatus.m_nNoSyncError;
                        // The cabinet's monitoring block is passed by ref to
                        // UpdateCabinetMonitoringStatus before the module error fields below are
                        // set.
                        UpdateCabinetMonitoringStatus(ref deviceInfoCabinet, ref cabinetData.cabinetMonitoringStatus);
                        // While a video path is being set, the cabinet counts as connected when it
                        // is alive; otherwise its reported connection status is used. This value
                        // gates the SOC run time copy, the zone card connection update and the
                        // fault update below.
                        deviceInfoCabinet.ConnectionStatus = isSetVideoPath ? cabinetData.AliveStatus : cabinetData.ConnectionStatus;
                        // For each of the twelve modules, a negative error count in the monitoring
                        // block sets the field to -1; any other count leaves the value the cabinet
                        // holds at this point, after the monitoring status call above. So a
                        // reported -1 or -5 both give -1, while a reported 3 does not write 3
                        // here.
                        deviceInfoCabinet.ErrorPixelsModule1 = cabinetData.cabinetMonitoringStatus.m_nModuleErrors_1 < 0 ? -1 : deviceInfoCabinet.ErrorPixelsModule1;
                        deviceInfoCabinet.ErrorPixelsModule2 = cabinetData.cabinetMonitoringStatus.m_nModuleErrors_2 < 0 ? -1 : deviceInfoCabinet.ErrorPixelsModule2;
                        deviceInfoCabinet.ErrorPixelsModule3 = cabinetData.cabinetMonitoringStatus.m_nModuleErrors_3 < 0 ? -1 : deviceInfoCabinet.ErrorPixelsModule3;
                        deviceInfoCabinet.ErrorPixelsModule4 = cabinetData.cabinetMonitoringStatus.m_nModuleErrors_4 < 0 ? -1 : deviceInfoCabinet.ErrorPixelsModule4;
                        deviceInfoCabinet.ErrorPixelsModule5 = cabinetData.cabinetMonitoringStatus.m_nModuleErrors_5 < 0 ? -1 : deviceInfoCabinet.ErrorPixelsModule5;
                        deviceInfoCabinet.ErrorPixelsModule6 = cabinetData.cabinetMonitoringStatus.m_nModuleErrors_6 < 0 ? -1 : deviceInfoCabinet.ErrorPixelsModule6;
                        deviceInfoCabinet.ErrorPixelsModule7 = cabinetData.cabinetMonitoringStatus.m_nModuleErrors_7 < 0 ? -1 : deviceInfoCabinet.ErrorPixelsModule7;
                        deviceInfoCabinet.ErrorPixelsModule8 = cabinetData.cabinetMonitoringStatus.m_nModuleErrors_8 < 0 ? -1 : deviceInfoCabinet.ErrorPixelsModule8;
                        deviceInfoCabinet.ErrorPixelsModule9 = cabinetData.cabinetMonitoringStatus.m_nModuleErrors_9 < 0 ? -1 : deviceInfoCabinet.ErrorPixelsModule9;
                        deviceInfoCabinet.ErrorPixelsModule10 = cabinetData.cabinetMonitoringStatus.m_nModuleErrors_10 < 0 ? -1 : deviceInfoCabinet.ErrorPixelsModule10;
                        deviceInfoCabinet.ErrorPixelsModule11 = cabinetData.cabinetMonitoringStatus.m_nModuleErrors_11 < 0 ? -1 : deviceInfoCabinet.ErrorPixelsModule11;
                        deviceInfoCabinet.ErrorPixelsModule12 = cabinetData.cabinetMonitoringStatus.m_nModuleErrors_12 < 0 ? -1 : deviceInfoCabinet.ErrorPixelsModule12;
                        // The per-module power bytes are joined with ", ", so bytes 1, 0 and 1
                        // give "1, 0, 1" and an empty array gives an empty string.
                        deviceInfoCabinet.ModulePowerStatus = string.Join<byte>(", ", cabinetData.cabinetModulePowerStatus);
                        if (deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                        {
                            // For the two outdoor IP 4K models this replaces the SMPS label from
                            // the table: an empty power status string gives "Normal", and any
                            // entry at all, whatever its byte value, gives "Fail".
                            deviceInfoCabinet.SMPSFailure = string.IsNullOrEmpty(deviceInfoCabinet.ModulePowerStatus) ? "Normal" : "Fail";
                        }
                        // On eCX4B boxes the cabinet takes its SOC run time from the zone card
                        // matched in the Tizen branch above, so deviceInfoZoneCard is expected to
                        // be set here. On other series the cabinet keeps its own reported value,
                        // and a connected cabinet with set ID 2 copies it up to its zone card when
                        // one was matched.
                        if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCX4B)
                        {
                            deviceInfoCabinet.SOCRunTime = deviceInfoZoneCard.SOCRunTime;
                        }
                        else
                        {
                            deviceInfoCabinet.SOCRunTime = cabinetData.SOCRunTime;

                            if (deviceInfoZoneCard != null && deviceInfoCabinet.ConnectionStatus && deviceInfoCabinet.SetId == 2)
                            {
                                deviceInfoZoneCard.SOCRunTime = deviceInfoCabinet.SOCRunTime;
                            }
                        }
                        // A cabinet illuminance other than -1 is copied to the box; when several
                        // cabinets have one, the last in the collection wins.
                        if (deviceInfoCabinet.Illuminance != -1)
                        {
                            deviceInfoSBox.Illuminance = deviceInfoCabinet.Illuminance;
                        }
                        // Outside eCX4B, on a Tizen box, a connected cabinet marks its
                        // disconnected zone card as connected. This runs after the zone card loop
                        // has set the card's status, which is why that loop must come first; it
                        // never marks a card disconnected.
                        if (deviceInfoSBox.ModelNameSeries != ModelNameSeries.eCX4B)
                        {
                            if (deviceInfoSBox.IsTizenSBox && deviceInfoCabinet.ConnectionStatus && deviceInfoZoneCard != null && !deviceInfoZoneCard.ConnectionStatus)
                            {
                                deviceInfoZoneCard.ConnectionStatus = deviceInfoCabinet.ConnectionStatus;
                            }
                        }
                        // For the outdoor models the signal status update runs whenever fault
                        // updates are requested, even for a disconnected cabinet. The zone card is
                        // looked up again by the cabinet's IP address instead of reusing
                        // deviceInfoZoneCard, and is null when no sub-device of the box has that
                        // address.
                        if (updateFaultStatus)
                        {
                            if (deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoor || deviceInfoCabinet.ModelType == ModelType.WithCabinetIP4KOutdoorFascia)
                            {
                                DeviceInfo deviceInfoZoneCardForSignalMonitoringStatus = deviceInfoSBox.SubDevices.FirstOrDefault(x => x.IPAddress == deviceInfoCabinet.IPAddress);
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    UpdateCabinetSignalStatus(ref deviceInfoSBox, ref deviceInfoZoneCardForSignalMonitoringStatus, ref deviceInfoCabinet);
                                });
                            }
                        }
                        // Connected cabinets get a fault update, a monitoring log and a position
                        // log on the UI thread. Because Invoke waits for the delegate, the
                        // FaultStatus read right after reflects that update; a faulty cabinet sets
                        // the box's diagnostic status to LedModuleFailure, and nothing in this
                        // loop sets it back.
                        if (updateFaultStatus && deviceInfoCabinet.ConnectionStatus)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                UpdateCabinetFaultStatus(ref deviceInfoSBox, ref deviceInfoCabinet);
                                Instance.LogCabinetMonitoringData(deviceInfoSBox, deviceInfoCabinet);
                                LogCabinetPositionDataUpdate(deviceInfoCabinet, xPositionOld, yPositionOld, deviceInfoSBox);
                            });

                            if (deviceInfoCabinet.FaultStatus)
                            {
                                deviceInfoSBox.DiagnosticStatus = DiagnosticStatus.LedModuleFailure;
                            }
                        }
                    }
                }
                // Once all children are processed, the box's light sensor fault is updated when
                // error notification is on and the sensor status string is anything other than
                // "OK", null included.
                if (deviceInfoSBox.NotifyLightSensorError && deviceInfoSBox.SLightSensorOrBrightnessSensorStatus != "OK")
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        UpdateSBoxLightSensorStatusFaultStatus(ref deviceInfoSBox);
                    });

                }
            }

            // This runs whether or not the wrapper was available, and after every change made
            // above.
            deviceInfoSBox.UpdateConnectedDisconnectedStatus();
            // Only eCS4B boxes with IGResolution 3 read the per-port output inversion from the
            // wrapper. SetOutputDiagonalInversionValues is then called on the same box after
            // OutPortOutputInversion has been stored.
            if (deviceInfoSBox.ModelNameSeries == ModelNameSeries.eCS4B && deviceInfoSBox.IGResolution == 3)
            {
                deviceInfoSBox.OutPortOutputInversion = ledWorkflowCLIWrapper.GetOutPortOutputInvert(deviceInfoSBox.IPAddress);

                SetOutputDiagonalInversionValues(deviceInfoSBox);
            }
            // A linked sibling DeviceInfo, when present, has its connected and disconnected status
            // recomputed as well.
            if(deviceInfoSBox.DeviceInfoSibling != null)
            {
                deviceInfoSBox.DeviceInfoSibling.UpdateConnectedDisconnectedStatus();
            }
            // The box is passed to RefreshDeviceInfoDB as the last step, only after every field
            // above has been updated.
            RefreshDeviceInfoDB(deviceInfoSBox);
        }
    }
}
