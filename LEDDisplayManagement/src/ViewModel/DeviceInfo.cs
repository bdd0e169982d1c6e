/*
 * One node of the device tree: a send box (S-Box), a cabinet group (zone card) of a Tizen S-Box,
 * an IG card, or a cabinet. An S-Box holds its cabinet groups (or, without cabinet IP, its
 * cabinets) in SubDevices and its IG cards in SubDevicesIG; a cabinet group holds its cabinets
 * and, when paired with a redundant group, the sibling's cabinets too (SubDevicesOwn filters
 * its own). IPAddressParent names the S-Box of any node below an S-Box. The device values are
 * plain properties that notify on every change; the rest are derived from them.
 */
namespace LEDDisplayManagement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using LEDDisplayManagement.Helpers;
    using LEDDisplayManagement.Model;

    /// <summary>
    /// Most device values are not kept in fields but in one dictionary, keyed by the property name
    /// that CallerMemberName supplies to Get and Set. Adding a value therefore needs only a new
    /// one-line property. Values that are derived are recomputed on each read and do not raise
    /// changes of their own.
    /// </summary>
    public class DeviceInfo : ViewModelBase
    {
        /// <summary>
        /// Get and Set both lock this dictionary. That lets one thread write device values while
        /// another reads them.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// This collection is filled lazily by ModuleInfoCollection and rebuilt whenever the module
        /// count changes.
        /// </summary>
        private readonly ObservableCollection<ModuleInfo> moduleInfoCollection = new ObservableCollection<ModuleInfo>();

        public enum DeviceOutputResolutionTypes
        {
            FHD = 0,
            UHD_4K = 1,
            EightK = 2
        }

        /// <summary>
        /// A value that has never been set reads as the type's default, and a string reads as
        /// empty. Each Set raises the change for its property, even when the value is unchanged.
        /// </summary>
        public string ABL { get => Get<string>(); set => Set(value); }
        public bool AdaptivePictureMode { get => Get<bool>(); set => Set(value); }
        public string AliveIDRange { get => Get<string>(); set => Set(value); }
        public bool AliveStatus { get => Get<bool>(); set => Set(value); }
        public string AspectRatio { get => Get<string>(); set => Set(value); }
        public string AutoMotionPlus { get => Get<string>(); set => Set(value); }
        public string AutoPowerOff { get => Get<string>(); set => Set(value); }
        public string AutoPowerOn { get => Get<string>(); set => Set(value); }
        public string AutoSource { get => Get<string>(); set => Set(value); }
        public int Backlight { get => Get<int>(); set => Set(value); }
        public int BacklightMaxValue { get => Get<int>(); set => Set(value); }
        public string BlackTone { get => Get<string>(); set => Set(value); }
        public bool BlockGradationRGBCC { get => Get<bool>(); set => Set(value); }
        public bool BlockGradationRGBCCSupported { get => Get<bool>(); set => Set(value); }
        public bool BlockRGBCC { get => Get<bool>(); set => Set(value); }
        public bool BlockRGBCCSupported { get => Get<bool>(); set => Set(value); }
        public string BlurReduction { get => Get<string>(); set => Set(value); }
        public int BrightError { get => Get<int>(); set => Set(value); }
        public int Brightness { get => Get<int>(); set => Set(value); }
        public int BrightnessOutputDefault { get => Get<int>(); set => Set(value); }
        public int BrightnessOutputMax { get => Get<int>(); set => Set(value); }
        public int BrightnessOutputMin { get => Get<int>(); set => Set(value); }
        public int CabinetCount { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// CabinetCountOld reads -1 until it is first set, so it differs from any count read from a
        /// device, 0 included.
        /// </summary>
        public int CabinetCountOld { get => Get(-1); set => Set(value); }
        public bool CabinetRGBCC { get => Get<bool>(); set => Set(value); }
        public bool CabinetRGBCCSupported { get => Get<bool>(); set => Set(value); }
        public int Color { get => Get<int>(); set => Set(value); }
        public bool ColorMapping { get => Get<bool>(); set => Set(value); }
        public string ColorSpace { get => Get<string>(); set => Set(value); }
        public int ColorSpaceBlue { get => Get<int>(); set => Set(value); }
        public string ColorSpaceColor { get => Get<string>(); set => Set(value); }
        public int ColorSpaceGreen { get => Get<int>(); set => Set(value); }
        public int ColorSpaceRed { get => Get<int>(); set => Set(value); }
        public int ColorTemperature { get => Get<int>(); set => Set(value); }
        public string ColorTone { get => Get<string>(); set => Set(value); }
        public bool ConnectionStatus { get => Get<bool>(); set => Set(value); }
        public int Contrast { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// The setter also raises CurrentBrightnessPercent, because that property is derived from
        /// this one and would not otherwise refresh.
        /// </summary>
        public int CurrentBrightness { get => Get<int>(); set { Set(value); NotifyPropertyChanged(nameof(CurrentBrightnessPercent)); } }
        public bool DICOMSimulationMode { get => Get<bool>(); set => Set(value); }
        public string DRE { get => Get<string>(); set => Set(value); }
        public int DehumidificationHourLeft { get => Get<int>(); set => Set(value); }
        public int DehumidificationMinLeft { get => Get<int>(); set => Set(value); }
        public bool DehumidificationRunning { get => Get<bool>(); set => Set(value); }
        public string DeviceName { get => Get<string>(); set => Set(value); }
        public int DeviceOutputResolution { get => Get<int>(); set => Set(value); }
        public string DeviceRunTimeTooltipIP { get => Get<string>(); set => Set(value); }
        public DeviceType DeviceType { get => Get<DeviceType>(); set => Set(value); }
        public DiagnosticStatus DiagnosticStatus { get => Get<DiagnosticStatus>(); set => Set(value); }
        public string DigitalNRControl { get => Get<string>(); set => Set(value); }
        public string DimmingLocationCity { get => Get<string>(); set => Set(value); }
        public string DimmingLocationCountry { get => Get<string>(); set => Set(value); }
        public string DimmingLocationCustom { get => Get<string>(); set => Set(value); }
        public string DimmingLocationLatitude { get => Get<string>(); set => Set(value); }
        public string DimmingLocationLongitude { get => Get<string>(); set => Set(value); }
        public string DimmingLocationRegion { get => Get<string>(); set => Set(value); }
        public string DimmingMode { get => Get<string>(); set => Set(value); }
        public bool DirectorMode { get => Get<bool>(); set => Set(value); }
        public string DitherPattern { get => Get<string>(); set => Set(value); }
        public string DynamicContrast { get => Get<string>(); set => Set(value); }
        public int DynamicPeaking { get => Get<int>(); set => Set(value); }
        public bool EcoSensor { get => Get<bool>(); set => Set(value); }
        public bool EcoSensorReponseCommand { get => Get<bool>(); set => Set(value); }
        public bool EcoSensorSupported { get => Get<bool>(); set => Set(value); }
        public int EndRange { get => Get<int>(); set => Set(value); }
        public string EnergySaving { get => Get<string>(); set => Set(value); }
        public int ErrorPixelsModule1 { get => Get<int>(); set => Set(value); }
        public int ErrorPixelsModule10 { get => Get<int>(); set => Set(value); }
        public int ErrorPixelsModule11 { get => Get<int>(); set => Set(value); }
        public int ErrorPixelsModule12 { get => Get<int>(); set => Set(value); }
        public int ErrorPixelsModule2 { get => Get<int>(); set => Set(value); }
        public int ErrorPixelsModule3 { get => Get<int>(); set => Set(value); }
        public int ErrorPixelsModule4 { get => Get<int>(); set => Set(value); }
        public int ErrorPixelsModule5 { get => Get<int>(); set => Set(value); }
        public int ErrorPixelsModule6 { get => Get<int>(); set => Set(value); }
        public int ErrorPixelsModule7 { get => Get<int>(); set => Set(value); }
        public int ErrorPixelsModule8 { get => Get<int>(); set => Set(value); }
        public int ErrorPixelsModule9 { get => Get<int>(); set => Set(value); }
        public string ExpertPattern { get => Get<string>(); set => Set(value); }
        public string FPGAScanOrder { get => Get<string>(); set => Set(value); }
        public bool FPGAStatus { get => Get<bool>(); set => Set(value); }
        public int FWUpdateProtocolVersion { get => Get<int>(); set => Set(value); }
        public int FanError { get => Get<int>(); set => Set(value); }
        public int FaultDevice { get => Get<int>(); set => Set(value); }
        public bool FaultStatus { get => Get<bool>(); set => Set(value); }
        public string FilmMode { get => Get<string>(); set => Set(value); }
        public string FirmwareVersion { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionCheckString { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionDPRX { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionFPGA { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionFPGA2 { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionFPGA3 { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionIGValens1 { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionIGValens2 { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionIGValens3 { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionIGValens4 { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionSUBMICOM { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionValens1 { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionValens2 { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionValens3 { get => Get<string>(); set => Set(value); }
        public string FirmwareVersionValens4 { get => Get<string>(); set => Set(value); }
        public int FleshTone { get => Get<int>(); set => Set(value); }
        public string FrameRateMultiplication { get => Get<string>(); set => Set(value); }
        public bool FrameRateMultiplicationSupported { get => Get<bool>(); set => Set(value); }
        public bool Freeze { get => Get<bool>(); set => Set(value); }
        public string Gamma { get => Get<string>(); set => Set(value); }
        public string GammaMode { get => Get<string>(); set => Set(value); }
        public string Gamut { get => Get<string>(); set => Set(value); }
        public string GenLock { get => Get<string>(); set => Set(value); }
        public string GroupName { get => Get<string>(); set => Set(value); }
        public bool HDBTInputConnected { get => Get<bool>(); set => Set(value); }
        public bool HDBTInputICStatus { get => Get<bool>(); set => Set(value); }
        public bool HDBTInputSignalStatus { get => Get<bool>(); set => Set(value); }
        public bool HDBTOutputConnected { get => Get<bool>(); set => Set(value); }
        public bool HDBTOutputICStatus { get => Get<bool>(); set => Set(value); }
        public bool HDBTOutputSignalStatus { get => Get<bool>(); set => Set(value); }
        public string HDMIBlackLevel { get => Get<string>(); set => Set(value); }
        public string HDRToneMapping { get => Get<string>(); set => Set(value); }
        public bool HSMInfoProcessingPath { get => Get<bool>(); set => Set(value); }
        public int HorizontalResolution { get => Get<int>(); set => Set(value); }
        public bool IGOrder { get => Get<bool>(); set => Set(value); }
        public int IGResolution { get => Get<int>(); set => Set(value); }
        public int IGResolutionBackup { get => Get<int>(); set => Set(value); }
        public bool IGResolutionHFRChanges { get => Get<bool>(); set => Set(value); }
        public string IPAddressParent { get => Get<string>(); set => Set(value); }
        public IRControlState IRControlState { get => Get<IRControlState>(); set => Set(value); }
        public int Illuminance { get => Get<int>(); set => Set(value); }
        public string InputSource { get => Get<string>(); set => Set(value); }
        public bool InverseToneMapping { get => Get<bool>(); set => Set(value); }
        public bool IsAutoSetId { get => Get<bool>(); set => Set(value); }
        public bool IsConnecting { get => Get<bool>(); set => Set(value); }
        public bool IsDefault { get => Get<bool>(); set => Set(value); }
        public bool IsFirmwareVersionCheckOK { get => Get<bool>(); set => Set(value); }
        public bool IsGroupSelected { get => Get<bool>(); set => Set(value); }
        public bool IsHighlighted { get => Get<bool>(); set => Set(value); }
        public bool IsOutputInverted { get => Get<bool>(); set => Set(value); }
        public bool IsSelectedForAutoBrightness { get => Get<bool>(); set => Set(value); }
        public bool IsSelectedForGradation { get => Get<bool>(); set => Set(value); }
        public bool IsSelectedForGrouping { get => Get<bool>(); set => Set(value); }
        public bool IsSelectedForMultipleABL { get => Get<bool>(); set => Set(value); }
        public bool IsSelectedForReporting { get => Get<bool>(); set => Set(value); }
        public bool IsSelectedInTreeView { get => Get<bool>(); set => Set(value); }
        public string JudderReduction { get => Get<string>(); set => Set(value); }
        public bool LED3DLROrder { get => Get<bool>(); set => Set(value); }
        public bool LED3DMode { get => Get<bool>(); set => Set(value); }
        public bool LED3DSettingSupported { get => Get<bool>(); set => Set(value); }
        public int LED3DSyncDelay { get => Get<int>(); set => Set(value); }
        public bool LEDBrightnessFeatureSupported { get => Get<bool>(); set => Set(value); }
        public bool LEDBrightnessSettingSupported { get => Get<bool>(); set => Set(value); }
        public bool LODSupported { get => Get<bool>(); set => Set(value); }
        public int LampError { get => Get<int>(); set => Set(value); }
        public bool LargeModuleInfoSupported { get => Get<bool>(); set => Set(value); }
        public int LayoutIndex { get => Get<int>(); set => Set(value); }
        public int LightSensorLuxValue { get => Get<int>(); set => Set(value); }
        public bool LiveMode { get => Get<bool>(); set => Set(value); }
        public bool LiveModeSupported { get => Get<bool>(); set => Set(value); }
        public string Location { get => Get<string>(); set => Set(value); }
        public bool LowLevelCalibrationSupported { get => Get<bool>(); set => Set(value); }
        public int LumenMax { get => Get<int>(); set => Set(value); }
        public int LumenMin { get => Get<int>(); set => Set(value); }
        public string MACAddress { get => Get<string>(); set => Set(value); }
        public string MPEGNoiseFilter { get => Get<string>(); set => Set(value); }
        public string MenuSize { get => Get<string>(); set => Set(value); }
        public int MinimumBrightness { get => Get<int>(); set => Set(value); }
        public ModelCode ModelCode { get => Get<ModelCode>(); set => Set(value); }
        public string ModelName { get => Get<string>(); set => Set(value); }
        public ModelType ModelType { get => Get<ModelType>(); set => Set(value); }
        public int ModuleColumnCount { get => Get<int>(); set => Set(value); }
        public bool ModuleEC { get => Get<bool>(); set => Set(value); }
        public string ModulePowerStatus { get => Get<string>(); set => Set(value); }
        public bool ModuleRGBCC { get => Get<bool>(); set => Set(value); }
        public int ModuleRowCount { get => Get<int>(); set => Set(value); }
        public string Modules { get => Get<string>(); set => Set(value); }
        public string MotionLighting { get => Get<string>(); set => Set(value); }
        public bool MultiLinkHDR { get => Get<bool>(); set => Set(value); }
        public int MultiLinkHDRDeviceID { get => Get<int>(); set => Set(value); }
        public int MultiLinkHDRTotalDeviceNum { get => Get<int>(); set => Set(value); }
        public bool MultipleEdgeCorrectionSupported { get => Get<bool>(); set => Set(value); }
        public bool Mute { get => Get<bool>(); set => Set(value); }
        public string Name { get => Get<string>(); set => Set(value); }
        public string NetworkStandby { get => Get<string>(); set => Set(value); }
        public int NoSyncError { get => Get<int>(); set => Set(value); }
        public bool NotifyLightSensorError { get => Get<bool>(); set => Set(value); }
        public string OSD { get => Get<string>(); set => Set(value); }
        public int OVCount { get => Get<int>(); set => Set(value); }
        public bool OrientationSupported { get => Get<bool>(); set => Set(value); }
        public int OutPortOutputInversion { get => Get<int>(); set => Set(value); }
        public bool OutputResolutionSupported { get => Get<bool>(); set => Set(value); }
        public int OverlapMode { get => Get<int>(); set => Set(value); }
        public string PIP { get => Get<string>(); set => Set(value); }
        public string PIPPosition { get => Get<string>(); set => Set(value); }
        public string PIPSize { get => Get<string>(); set => Set(value); }
        public string PIPSoundSelect { get => Get<string>(); set => Set(value); }
        public string PIPSource { get => Get<string>(); set => Set(value); }
        public bool PartialCabinetUpdateSupported { get => Get<bool>(); set => Set(value); }
        public int PathType { get => Get<int>(); set => Set(value); }
        public string PentileEdgeEnhancement { get => Get<string>(); set => Set(value); }
        public string PhysicalSize { get => Get<string>(); set => Set(value); }
        public bool PictureEnhancer { get => Get<bool>(); set => Set(value); }
        public string PictureMode { get => Get<string>(); set => Set(value); }
        public string Pitch { get => Get<string>(); set => Set(value); }
        public bool PixelCopySupported { get => Get<bool>(); set => Set(value); }
        public bool PixelRGBCC { get => Get<bool>(); set => Set(value); }
        public string PlayViaMode { get => Get<string>(); set => Set(value); }
        public int PortIndex { get => Get<int>(); set => Set(value); }
        public PortType PortType { get => Get<PortType>(); set => Set(value); }
        public bool Power1_2VStatus { get => Get<bool>(); set => Set(value); }
        public bool Power1_8VStatus { get => Get<bool>(); set => Set(value); }
        public bool Power3_3VStatus { get => Get<bool>(); set => Set(value); }
        public bool Power4_2VStatus { get => Get<bool>(); set => Set(value); }
        public bool Power5VStatus { get => Get<bool>(); set => Set(value); }
        public bool PowerDetectICStatus { get => Get<bool>(); set => Set(value); }
        public bool PowerMode { get => Get<bool>(); set => Set(value); }
        public int PowerOnDelay { get => Get<int>(); set => Set(value); }
        public bool PowerStatus { get => Get<bool>(); set => Set(value); }
        public string RGBOnlyMode { get => Get<string>(); set => Set(value); }
        public int RampTime { get => Get<int>(); set => Set(value); }
        public bool Ramping { get => Get<bool>(); set => Set(value); }
        public string RedunIPAddress { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// RedunPortIndex reads -1 until it is set. PairingType compares it with 2, so an unset
        /// index counts as FBFB.
        /// </summary>
        public int RedunPortIndex { get => Get(-1); set => Set(value); }
        public string Resolution { get => Get<string>(); set => Set(value); }
        public int RotationAngle { get => Get<int>(); set => Set(value); }
        public string SMPSFailure { get => Get<string>(); set => Set(value); }
        public int SOCRunTime { get => Get<int>(); set => Set(value); }
        public bool STM32Status { get => Get<bool>(); set => Set(value); }
        public string ScanningRate { get => Get<string>(); set => Set(value); }
        public bool ScanningRateSupported { get => Get<bool>(); set => Set(value); }
        public bool ScreenMute { get => Get<bool>(); set => Set(value); }
        public string SerialNumber { get => Get<string>(); set => Set(value); }
        public int SetId { get => Get<int>(); set => Set(value); }
        public int ShadowDetail { get => Get<int>(); set => Set(value); }
        public int Sharpness { get => Get<int>(); set => Set(value); }
        public string StandbyControl { get => Get<string>(); set => Set(value); }
        public int StartRange { get => Get<int>(); set => Set(value); }
        public string SyncMultiplier { get => Get<string>(); set => Set(value); }
        public string SyncMultiplierValue { get => Get<string>(); set => Set(value); }
        public int TempError { get => Get<int>(); set => Set(value); }
        public int Temperature { get => Get<int>(); set => Set(value); }
        public bool TemperatureCompensation { get => Get<bool>(); set => Set(value); }
        public int TemperatureCompensationWeight { get => Get<int>(); set => Set(value); }
        public int Tint { get => Get<int>(); set => Set(value); }
        public bool UpdateIsSelectedInViewPort { get => Get<bool>(); set => Set(value); }
        public bool UseIGIP { get => Get<bool>(); set => Set(value); }
        public string VPHDRMode { get => Get<string>(); set => Set(value); }
        public bool VPHDRModeSupported { get => Get<bool>(); set => Set(value); }
        public int VWRotationAngle { get => Get<int>(); set => Set(value); }
        public int VerticalResolution { get => Get<int>(); set => Set(value); }
        public int VideoPath { get => Get<int>(); set => Set(value); }
        public int VideoPhaseOffset { get => Get<int>(); set => Set(value); }
        public bool VideoPhaseOffsetSupported { get => Get<bool>(); set => Set(value); }
        public bool VideoWall { get => Get<bool>(); set => Set(value); }
        public int ViewPortViewMode { get => Get<int>(); set => Set(value); }
        public int Volume { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// XPosition and YPosition also raise their scaled counterparts, which the canvas binds to.
        /// </summary>
        public int XPosition { get => Get<int>(); set { Set(value); NotifyPropertyChanged(nameof(XPositionScaled)); } }
        public int YPosition { get => Get<int>(); set { Set(value); NotifyPropertyChanged(nameof(YPositionScaled)); } }
        public int ZoneId { get => Get<int>(); set => Set(value); }

        public string IPAddress
        {
            // The address is read back from IPAddressHelper, not from the dictionary. The setter
            // keeps both in step, and a null address becomes an empty string in both.
            get => IPAddressHelper.IPAddress;
            set { Set(value); IPAddressHelper.IPAddress = value ?? string.Empty; }
        }

        public string IGIPAddress
        {
            // Unlike IPAddress, IGIPAddress reads from the dictionary; the helper only mirrors it
            // for the IP control.
            get => Get<string>();
            set { Set(value); IGIPAddressHelper.IPAddress = value ?? string.Empty; }
        }

        public bool IsSelectedInViewPort
        {
            get => Get<bool>();
            // Selecting this device makes it ApplicationVM's LastSelectedDevice. Deselecting
            // clears that only if this device still holds it. For example, deselecting A after B
            // was selected leaves B as LastSelectedDevice.
            set
            {
                Set(value);
                if (value)
                {
                    ApplicationVM.Instance.LastSelectedDevice = this;
                }
                else if (ApplicationVM.Instance.LastSelectedDevice == this)
                {
                    ApplicationVM.Instance.LastSelectedDevice = null;
                }
            }
        }

        /// <summary>
        /// The default of 1.0 is a value type, so Get does not store it. It is returned until a
        /// zoom is set.
        /// </summary>
        public double ZoomFactorVP { get => Get(1.0); set => Set(value); }

        public IPControlHelper IPAddressHelper { get; } = new IPControlHelper();

        public IPControlHelper IGIPAddressHelper { get; } = new IPControlHelper();

        public PINHelper PINHelper { get; } = new PINHelper();

        public List<DeviceInfo> SubDevices { get; } = new List<DeviceInfo>();

        public List<DeviceInfo> SubDevicesIG { get; } = new List<DeviceInfo>();

        /// <summary>
        /// These filters build a new list on every read. Adding to or removing from the result does
        /// not change SubDevices.
        /// </summary>
        public List<DeviceInfo> SubDevicesAlive => SubDevices.Where(x => x.AliveStatus).ToList();

        /// <summary>
        /// Only children whose address equals this node's count as its own. Cabinets taken over
        /// from a redundant sibling carry the sibling's address and are left out.
        /// </summary>
        public List<DeviceInfo> SubDevicesOwn => SubDevices.Where(x => x.IPAddress == IPAddress).ToList();

        public List<DeviceInfo> SubDevicesOwnAlive => SubDevicesOwn.Where(x => x.AliveStatus).ToList();

        public List<int> CabinetCountList { get; } = new List<int> { 0, 0, 0, 0, 0 };

        public List<bool> IsAutoSetIdList { get; } = new List<bool> { false, false, false, false, false };

        public List<int> IsUpsideDownSelects { get; } = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// The default list is a reference type, so Get stores it on the first read. Later reads
        /// then return that same instance, and items added to it are kept.
        /// </summary>
        public List<int> ConnectedSourceList { get => Get(new List<int>()); set => Set(value); }

        public List<int> SupportedSourceList { get => Get(new List<int>()); set => Set(value); }

        public ObservableCollection<DeviceFaultItem> DeviceFaultList { get; } = new ObservableCollection<DeviceFaultItem>();

        public List<DeviceDataUpdateItem> DeviceDataUpdateList { get; } = new List<DeviceDataUpdateItem>();

        public ManagedSourceSignalInformation SourceSignalInformationData { get => Get(new ManagedSourceSignalInformation()); set => Set(value); }

        public ManagedGenLockSignalInformation GenLockSignalInformationData { get => Get(new ManagedGenLockSignalInformation()); set => Set(value); }

        /// <summary>
        /// A node with no parent address is its own Parent. Any other node is looked up by that
        /// address.
        /// </summary>
        public DeviceInfo Parent => string.IsNullOrEmpty(IPAddressParent) ? this : DeviceInfoHelper.GetDeviceInfo(IPAddressParent);

        public DeviceInfo DeviceInfoSibling => string.IsNullOrEmpty(RedunIPAddress) || RedunIPAddress == "0.0.0.0" || RedunIPAddress == IPAddress ? null : DeviceInfoHelper.GetDeviceInfo(RedunIPAddress);

        public bool IsPaired => DeviceInfoSibling != null;

        /// <summary>
        /// Both checks exclude the WithoutCabinetIP model type. They differ only in whether a
        /// parent address is set: a top-level node is an S-Box, and a node below one is a cabinet
        /// group.
        /// </summary>
        public bool IsTizenSBox => string.IsNullOrEmpty(IPAddressParent) && ModelType != ModelType.WithoutCabinetIP;

        public bool IsTizenCabinetGroup => !string.IsNullOrEmpty(IPAddressParent) && ModelType != ModelType.WithoutCabinetIP;

        public bool IsGroupMember => !string.IsNullOrEmpty(GroupName);

        public bool IsEnabledForReporting => DeviceType != DeviceType.eMBox;

        /// <summary>
        /// Two levels are counted. An S-Box with 4 cabinet groups of 3 cabinets each gives 4 + 12 =
        /// 16.
        /// </summary>
        public int SBoxAllDevice => SubDevices.Count + SubDevices.Sum(x => x.SubDevices.Count);

        public int SubdevicesColumnCount => SubDevices.Count;

        public int PairingType
        {
            get
            {
                DeviceInfo first = SubDevices.FirstOrDefault(x => x.PortIndex == 0);
                // Only the sub device on port 0 decides the pairing type. FFBB is chosen when its
                // redundant port index is 2. Any other index, the unset -1, or no port-0 device at
                // all gives FBFB.
                return first != null && first.RedunPortIndex == 2 ? PairingTypeConst.FFBB : PairingTypeConst.FBFB;
            }
        }

        public int CabinetGroupCountMax => CabinetGroupCount(ModelType);

        public ModelNameSeries ModelNameSeries
        {
            get
            {
                // Cabinet groups and cabinets are resolved to their S-Box first, so every node of
                // one S-Box reports the same series.
                DeviceInfo sbox = string.IsNullOrEmpty(IPAddressParent) ? this : Parent;
                if (sbox == null || sbox.ModelType == ModelType.WithoutCabinetIP)
                {
                    return ModelNameSeries.eUnknown;
                }

                string series = (sbox.ModelName ?? string.Empty).ToUpperInvariant();
                foreach (ModelNameSeries item in new[] { ModelNameSeries.eCS4BP, ModelNameSeries.eCX4B, ModelNameSeries.eCV4B, ModelNameSeries.eCS4B, ModelNameSeries.eIABH, ModelNameSeries.eIABU, ModelNameSeries.eMMFA, ModelNameSeries.eIAC })
                {
                    // Each series name is matched without its first character, the 'e' prefix,
                    // against the upper-cased model name. Series are tried in the order listed. A
                    // name containing CS4BP also contains CS4B, so CS4BP is listed first, or it
                    // could never match.
                    if (series.Contains(item.ToString().Substring(1)))
                    {
                        return item;
                    }
                }

                // When no series name is found in the model name, the two outdoor 4K model types
                // still count as eCX4B; anything else is eUnknown.
                return sbox.ModelType == ModelType.WithCabinetIP4KOutdoor || sbox.ModelType == ModelType.WithCabinetIP4KOutdoorFascia ? ModelNameSeries.eCX4B : ModelNameSeries.eUnknown;
            }
        }

        // Picture modes for text end in "Standard", those for video in "Movie".
        public bool PicModeText => !PictureMode.EndsWith("Movie", StringComparison.Ordinal) && !(LanguageHelper.GetString("Movie").Length > 0 && PictureMode.EndsWith(LanguageHelper.GetString("Movie"), StringComparison.Ordinal));

        public bool ModuleECSupported => MultipleEdgeCorrectionSupported;

        // The device keeps its current brightness as 0-1000; the settings view shows percent.
        public int CurrentBrightnessPercent => CurrentBrightness * 100 / 1000;

        public bool IsPivot => RotationAngle == 90 || RotationAngle == 270;

        public int DeviceRunTime => SOCRunTime;

        /// <summary>
        /// LastRefreshTime is set only by UpdateConnectedDisconnectedStatus.
        /// </summary>
        public string LastRefreshTime { get => Get<string>(); private set => Set(value); }

        /// <summary>
        /// Zone 2 and set 5 give "2_5".
        /// </summary>
        public string ZoneId_SetId => ZoneId.ToString(CultureInfo.InvariantCulture) + "_" + SetId.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Negative sensor readings pass through as status codes. Every real reading, 0 or more,
        /// maps to status 0. The text below is the dictionary key for that code, or an empty string
        /// when no entry matches.
        /// </summary>
        public int LightSensorStatus => LightSensorLuxValue < 0 ? LightSensorLuxValue : 0;

        public string SLightSensorOrBrightnessSensorStatus => UIHelpers.LightStatusSensorDictionary.FirstOrDefault(x => x.Value == LightSensorStatus).Key ?? string.Empty;

        /// <summary>
        /// A custom location takes priority. Otherwise the non-blank parts are joined in the order
        /// city, region, country: city "A", a blank region and country "B" give "A, B".
        /// </summary>
        public string DimmingLocation => !string.IsNullOrWhiteSpace(DimmingLocationCustom) ? DimmingLocationCustom
            : string.Join(", ", new[] { DimmingLocationCity, DimmingLocationRegion, DimmingLocationCountry }.Where(x => !string.IsNullOrWhiteSpace(x)));

        /// <summary>
        /// Modules "2x3" is parsed as "M2x3". Text that names no ModuleType, empty text included,
        /// falls back to M2x3.
        /// </summary>
        public ModuleType ModuleType => Enum.TryParse("M" + Modules, out ModuleType moduleType) ? moduleType : ModuleType.M2x3;

        /// <summary>
        /// Modules "4x3" gives 4 columns and 3 rows, so 12 modules. Malformed text gives 0 for
        /// both, and so 0 modules.
        /// </summary>
        public int ModuleCount => ModuleColumns * ModuleRows;

        /// <summary>
        /// The zero guards keep a malformed Modules text from causing a division by zero; the
        /// per-module resolution then reads 0.
        /// </summary>
        public int HorizontalResolutionModule => ModuleColumns == 0 ? 0 : HorizontalResolution / ModuleColumns;

        public int VerticalResolutionModule => ModuleRows == 0 ? 0 : VerticalResolution / ModuleRows;

        public bool PositionDataChanged
        {
            get
            {
                DeviceInfo sbox = DeviceInfoHelper.GetDeviceInfo(IPAddressParent);
                // Every read of PositionDataChanged queries the wrapper for the stored cabinet
                // record. If the parent S-Box is not found, the raw parent address is passed
                // instead.
                ManagedCabinetData stored = LEDWorkflowCLIWrapper.LEDWorkflowCLIWrapper.GetInstance().GetCabinetData(sbox?.IPAddress ?? IPAddressParent, IPAddress, ZoneId, SetId);
                // The position counts as changed when nothing is stored, or when either stored
                // coordinate differs from the current one.
                return stored == null || stored.HorizontalPos != XPosition || stored.VerticalPos != YPosition;
            }
        }

        /// <summary>
        /// The viewport registered for this address is used first, then the current viewport. When
        /// both are null, the offsets below fall back to 0 and the scales to 1.
        /// </summary>
        public Viewport DeviceViewport => ApplicationVM.Instance.ViewPortVM.GetViewport(IPAddress) ?? ApplicationVM.Instance.ViewPortVM.CurrentViewPort;

        /// <summary>
        /// XPosition 1920, a viewport X of 960 and a scale of 0.5 give (1920 - 960) * 0.5 = 480
        /// canvas units.
        /// </summary>
        public double XPositionScaled => (XPosition - (DeviceViewport?.ViewportXPostion ?? 0)) * XScale;

        public double YPositionScaled => (YPosition - (DeviceViewport?.ViewportYPostion ?? 0)) * YScale;

        public double DeviceWidth => HorizontalResolution * XScale;

        public double DeviceHeight => VerticalResolution * YScale;

        /// <summary>
        /// The right and bottom edges are in device pixels and are not scaled, unlike the canvas
        /// values above.
        /// </summary>
        public int XPositionRight => XPosition + HorizontalResolution;

        public int YPositionBottom => YPosition + VerticalResolution;

        public ObservableCollection<ModuleInfo> ModuleInfoCollection
        {
            get
            {
                lock (moduleInfoCollection)
                {
                    // The collection is rebuilt whenever its size no longer matches ModuleCount. A
                    // change from "2x3" to "4x3" replaces 6 items with 12 new ones, so all edge
                    // ticks and module data are lost.
                    if (moduleInfoCollection.Count != ModuleCount)
                    {
                        moduleInfoCollection.Clear();
                        for (int id = 1; id <= ModuleCount; id++)
                        {
                            moduleInfoCollection.Add(new ModuleInfo(this, id));
                        }
                    }
                }

                // The collection is returned after the lock is released.
                return moduleInfoCollection;
            }
        }

        /// <summary>
        /// Columns come from the part before the 'x' in Modules and rows from the part after it.
        /// </summary>
        public int ModuleColumns => ModuleSize(0);

        private int ModuleRows => ModuleSize(1);

        private double XScale => DeviceViewport?.XScalingFactor ?? 1;

        private double YScale => DeviceViewport?.YScalingFactor ?? 1;

        public void NotifyUI()
        {
            // An empty property name tells bindings to re-read every property of this node, the
            // derived ones included.
            NotifyPropertyChanged(string.Empty);
        }

        public void NotifyUIVideoPath()
        {
            NotifyPropertyChanged(nameof(VideoPath));
            // SubDevices is a plain List with no change events, so it is raised by hand together
            // with VideoPath.
            NotifyPropertyChanged(nameof(SubDevices));
        }

        public void NotifyIsPaired()
        {
            NotifyPropertyChanged(nameof(IsPaired));
            // Both values depend on RedunIPAddress and on another node's presence. Nothing raises
            // them on its own, so callers use this after pairing changes.
            NotifyPropertyChanged(nameof(DeviceInfoSibling));
        }

        public void NotifyPictureMode()
        {
            NotifyPropertyChanged(nameof(PictureMode));
            // PicModeText is derived from PictureMode and would otherwise not refresh.
            NotifyPropertyChanged(nameof(PicModeText));
            NotifyPropertyChanged(nameof(ColorTone));
        }

        public void NotifyIsAutoSetIdListChanged()
        {
            // Changing an element of IsAutoSetIdList raises nothing. Callers raise the list itself
            // after editing it.
            NotifyPropertyChanged(nameof(IsAutoSetIdList));
        }

        /// <summary>
        /// Takes over the signal path values the device reported for this cabinet.
        /// </summary>
        public void SetVideoPathData(ManagedCabinetData cabinetData)
        {
            // Each of the three assignments raises its own change event.
            VideoPath = cabinetData.VideoPath;
            PathType = cabinetData.PathType;
            AliveStatus = cabinetData.AliveStatus;
        }

        /// <summary>
        /// Marks the end of a refresh of this node and lets the views re-read the connection state
        /// of it and of its sub devices.
        /// </summary>
        public void UpdateConnectedDisconnectedStatus()
        {
            // The time is the PC's local time in 24-hour form. Only direct sub devices are
            // re-read; cabinets two levels down are not.
            LastRefreshTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            SubDevices.ForEach(x => x.NotifyUI());
            NotifyUI();
        }

        /// <summary>
        /// Stores this cabinet's current position as the S-Box's data.
        /// </summary>
        public void UpdateCabinetXYPosition(string sboxIPAddress)
        {
            // The stored record has just changed, so PositionDataChanged is raised for the views
            // to compare against it again.
            ApplicationVM.Instance.AddCabinetDataDB(sboxIPAddress, this);
            NotifyPropertyChanged(nameof(PositionDataChanged));
        }

        /// <summary>
        /// Number of cabinet group ports of an S-Box of this model.
        /// </summary>
        internal static int CabinetGroupCount(ModelType modelType)
        {
            // WithoutCabinetIP gives 1, FHD and both outdoor 4K types give 4, and both 8K types
            // give 16. Any other model type gives 8.
            switch (modelType)
            {
                case ModelType.WithoutCabinetIP: return 1;
                case ModelType.WithCabinetIPFHD:
                case ModelType.WithCabinetIP4KOutdoor:
                case ModelType.WithCabinetIP4KOutdoorFascia: return 4;
                case ModelType.WithCabinetIP8KTWL:
                case ModelType.WithCabinetIP8K: return 16;
                default: return 8;
            }
        }

        private int ModuleSize(int index)
        {
            string[] parts = (Modules ?? string.Empty).Split('x');
            // The value must split into exactly two parts at a lowercase 'x'. "4x3" gives 4 at
            // index 0 and 3 at index 1. Text such as "4X3", "4x3x1" or "ax3" gives 0, and the zero
            // guards on the module values depend on that.
            return parts.Length == 2 && int.TryParse(parts[index], out int size) ? size : 0;
        }

        private T Get<T>(T defaultValue = default(T), [CallerMemberName] string name = null)
        {
            lock (values)
            {
                if (values.TryGetValue(name, out object value))
                {
                    // A stored value is cast back to T. Each property always passes the same type
                    // under its own name, so the stored type matches.
                    return (T)value;
                }

                // A missing string is returned as empty without being stored.
                if (defaultValue == null && typeof(T) == typeof(string))
                {
                    return (T)(object)string.Empty;
                }

                // Only non-null reference-type defaults are stored, so their instance stays the
                // same across reads. Value-type defaults, such as -1 or 1.0, are returned each
                // time until a real value is set.
                if (defaultValue != null && !typeof(T).IsValueType)
                {
                    values[name] = defaultValue;
                }

                return defaultValue;
            }
        }

        private void Set<T>(T value, [CallerMemberName] string name = null)
        {
            lock (values)
            {
                // A null string is stored as empty, so string properties never read back null.
                values[name] = value == null && typeof(T) == typeof(string) ? (object)string.Empty : value;
            }

            // The change is raised after the lock is released. Handlers that read other properties
            // therefore do not run while the dictionary is locked.
            NotifyPropertyChanged(name);
        }

        /// <summary>
        /// One module of a cabinet. Its edge ticks and production data are its own fields, while
        /// its place on the canvas is always computed from the parent cabinet.
        /// </summary>
        public class ModuleInfo : ViewModelBase
        {
            private bool topEdgeSelected;
            private bool leftEdgeSelected;
            private bool bottomEdgeSelected;
            private bool rightEdgeSelected;
            private string projectNumber = string.Empty;
            private string productionDate = string.Empty;

            public ModuleInfo(DeviceInfo deviceInfoParent, int id)
            {
                DeviceInfoParent = deviceInfoParent;
                Id = id;
            }

            public DeviceInfo DeviceInfoParent { get; }

            public int Id { get; }

            public bool TopEdgeSelected { get => topEdgeSelected; set => SetProperty(ref topEdgeSelected, value); }

            public bool LeftEdgeSelected { get => leftEdgeSelected; set => SetProperty(ref leftEdgeSelected, value); }

            public bool BottomEdgeSelected { get => bottomEdgeSelected; set => SetProperty(ref bottomEdgeSelected, value); }

            public bool RightEdgeSelected { get => rightEdgeSelected; set => SetProperty(ref rightEdgeSelected, value); }

            public string ProjectNumber { get => projectNumber; set => SetProperty(ref projectNumber, value); }

            public string ProductionDate { get => productionDate; set => SetProperty(ref productionDate, value); }

            // Modules are numbered row by row from the cabinet's top left corner, in canvas units.
            public double ModuleX => DeviceInfoParent.XPositionScaled + (Column * Width);

            public double ModuleY => DeviceInfoParent.YPositionScaled + (Row * Height);

            public double ModuleXRight => ModuleX + Width;

            public double ModuleYBottom => ModuleY + Height;

            /// <summary>
            /// With zero columns, every module collapses onto the cabinet's corner with no size,
            /// and no division by zero occurs.
            /// </summary>
            private int Column => DeviceInfoParent.ModuleColumns == 0 ? 0 : (Id - 1) % DeviceInfoParent.ModuleColumns;

            private int Row => DeviceInfoParent.ModuleColumns == 0 ? 0 : (Id - 1) / DeviceInfoParent.ModuleColumns;

            private double Width => DeviceInfoParent.ModuleColumns == 0 ? 0 : DeviceInfoParent.DeviceWidth / DeviceInfoParent.ModuleColumns;

            /// <summary>
            /// Height uses the parent's private ModuleRows, which this nested class can read.
            /// </summary>
            private double Height => DeviceInfoParent.ModuleRows == 0 ? 0 : DeviceInfoParent.DeviceHeight / DeviceInfoParent.ModuleRows;

            public void Reset()
            {
                TopEdgeSelected = LeftEdgeSelected = BottomEdgeSelected = RightEdgeSelected = false;
            }

            /// <summary>
            /// Lets the module's view re-read it once the gradation values of its cabinet are dropped.
            /// </summary>
            public void ClearGradationRGBData()
            {
                // An empty property name makes the module's view re-read all of its properties.
                NotifyPropertyChanged(string.Empty);
            }
        }
    }
}
