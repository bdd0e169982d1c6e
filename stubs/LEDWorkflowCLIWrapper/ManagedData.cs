/*
 * Stands in for the managed data classes of the LED workflow wrapper assembly that are not in
 * its project folder: the records the native library fills from controller replies and from the app's
 * database (send box, cabinet, health, firmware, signal, connection and calibration data). Fields
 * are the ones the application reads or writes; a new object holds the defaults of a new record.
 * The stand-in keeps copies of the records in its database file (JSON), which reads a connection's
 * cabinet group through its private constructor.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

/// <summary>
/// Plain records of public fields, with a send box or cabinet record holding nested signal, health
/// or monitoring records. The parameterless constructors of the send box and cabinet records create
/// those nested records and lists, and give the cabinet an empty power status array, so these
/// members start out non-null. Each module calibration array holds 48 entries, and each cabinet
/// group type has a public constructor plus a private parameterless one marked for JSON
/// deserialization.
/// </summary>
public class ManagedFWVersionData
{
    public string FirmwareVersionMain;
    public string FirmwareVersionFPGA;
    public string FirmwareVersionSUBMICOM;
}

public class ManagedDisplayHealthStatus
{
    public int m_nLampError;
    public int m_nTempError;
    public int m_nBrightError;
    public int m_nNoSyncError;
    public int m_nCurrTemperature;
    public int m_nFanError;
}

public class ManagedSourceSignalInformation
{
    public int m_nSIScanType, m_nSIHSyncPolarity, m_nSIVSyncPolarity, m_nSIColorFormat, m_nSIHResolution, m_nSIVResolution,
        m_nSISyncLock, m_nSIHTotal, m_nSIVTotal, m_nSIHFrequency, m_nSIVFrequency, m_nSIHStart, m_nSIVStart;
}

public class ManagedGenLockSignalInformation
{
    public int m_nSyncMutiplier;
    public int m_nGLSIVFrequency;
}

public class ManagedCabinetMonitoringStatus
{
    public int m_nTemperature;
    public int m_nIlluminance;
    public byte m_bytePower;
    public byte m_byteHDBTStatus;
    public bool bFPGAStatus, bSTM32Status, bPowerDetectICStatus, bPower4_2VStatus, bPower5VStatus, bPower3_3VStatus,
        bPower1_8VStatus, bPower1_2VStatus, bHDBTOutputICStatus, bHDBTOutputSignalStatus, bHDBTOutputConnected,
        bHDBTInputICStatus, bHDBTInputSignalStatus, bHDBTInputConnected;
    public int m_nModuleErrors_1, m_nModuleErrors_2, m_nModuleErrors_3, m_nModuleErrors_4, m_nModuleErrors_5, m_nModuleErrors_6,
        m_nModuleErrors_7, m_nModuleErrors_8, m_nModuleErrors_9, m_nModuleErrors_10, m_nModuleErrors_11, m_nModuleErrors_12;
}

public class ManagedSBoxData
{
    public string Name, PIN, IPAddress, MACAddress, ModelName, DeviceName, SerialNumber, RedunIPAddress;
    public string FirmwareVersion, FirmwareVersionLSBFPGA, FirmwareVersionLSBFPGA2, FirmwareVersionLSBFPGA3, FirmwareVersionLSBSUBMICOM,
        FirmwareVersionLSBDPRX, FirmwareVersionLSBValens1, FirmwareVersionLSBValens2, FirmwareVersionLSBValens3, FirmwareVersionLSBValens4,
        FirmwareVersionLSBIGValens1, FirmwareVersionLSBIGValens2, FirmwareVersionLSBIGValens3, FirmwareVersionLSBIGValens4;
    public string DimmingLocationCountry, DimmingLocationRegion, DimmingLocationCity, DimmingLocationLatitude, DimmingLocationLongitude,
        DimmingLocationCustom;
    public int PathType, CabinetCount, SetId, RowCount, ColumnCount, StartRange, EndRange, ModelCode, ModelType, DeviceType,
        FWUpdateProtocolVersion, IGResolution, SOCRunTime, Volume, PowerOnDelay, OutputResolution;
    public int Contrast, Sharpness, Color, Brightness, Tint, ColorTemperature, FleshTone, ShadowDetail, MotionLighting, InputSource,
        MenuSize, GammaMode, Gamma, HDRToneMapping, PictureMode, BlackTone, DynamicContrast, RGBOnlyMode, ColorSpace, ExpertPattern,
        ColorTone, MPEGNoiseFilter, HDMIBlackLevel, FilmMode, AutoMotionPlus, BlurReduction, JudderReduction, PIPSource, PIPSize,
        PIPPosition, PIPSoundSelect, StandbyControl, EnergySaving, AutoPowerOff, DigitalNRControl, DRE, PlayViaMode, GenLock,
        FrameRateMultiplication, DimmingMode, OverlapMode, PentileEdgeEnhancement, DynamicPeaking, MinimumBrightness, VideoPhaseOffSet,
        MultiLinkHDRTotalDeviceNum, MultiLinkHDRDeviceID, LED3DMode, LED3DLROrder, LED3DSyncDelay;
    public int LumenMin, LumenMax, BrightnessOutputMin, BrightnessOutputMax, BrightnessOutputDefault, RampTime, CurrentBrightness;
    public bool BasicSetting, PictureSetting, PictureOptions, AdvanceSetting, SystemSetting, ConnectionStatus, IsPowerOn, IsMute,
        IsIRControlOn, PerformAutoSetId, IGOrder, IGIPSupported, VideoWall, ScreenMute, Freeze, InverseToneMapping, ColorMapping,
        LiveMode, LiveModeSupported, EcoSensor, EcoSensorSupported, OutputResolutionSupported, OrientationSupported,
        PartialCabinetUpdateSupported, LEDBrightnessSettingSupported, LED3DSettingSupported, DICOMSimulationMode, DirectorMode,
        AdaptivePictureMode, PictureEnhancer, MultiLinkHDR, VideoPhaseOffsetSupported, FrameRateMultiplicationSupported,
        TemperatureCompensation, HSMInfoProcessingPath, NetworkStandby, AutoPowerOn, PIP, Ramping, NotifyLightSensorError;
    public List<int> ConnectedSourceList;
    public List<int> SupportedSourceList;
    public ManagedSourceSignalInformation sourceSignalInformation;
    public ManagedGenLockSignalInformation genLockSignalInformation;
    public ManagedDisplayHealthStatus displayHealthStatus;

    public ManagedSBoxData()
    {
        ConnectedSourceList = new List<int>();
        SupportedSourceList = new List<int>();
        sourceSignalInformation = new ManagedSourceSignalInformation();
        genLockSignalInformation = new ManagedGenLockSignalInformation();
        displayHealthStatus = new ManagedDisplayHealthStatus();
    }
}

public class ManagedCabinetData
{
    public string Name, PIN, IPAddress, RedunIPAddress, ModelName, DeviceName, SerialNumber, FirmwareVersion, FirmwareVersionLSCFPGA,
        FirmwareVersionLSCSUBMICOM;
    public int PortIndex, PathType, RedunPortIndex, CabinetCount, SetId, ZoneId, DeviceType, ModelType, SourceId, Volume, Gamut,
        Backlight, BacklightMaxValue, ScanningRate, Pitch, Resolution, PhySize, AspectRatio, Modules, Rotation, VWRotation,
        HorizontalPos, VerticalPos, Width, Height, OVCount, SMPSFailure, SOCRunTime, VideoPath, FPGAScanOrder, VideoPhaseOffset,
        FrameRateMultiplication, DynamicPeaking;
    public bool ConnectionStatus, AliveStatus, IsPowerOn, IsMute, IsIRControlOn, PowerMode, ABL, OSD, AutoSource, VPHDRMode,
        bDitherPattern, PixelRGBCC, BlockRGBCC, ModuleRGBCC, CabinetRGBCC, BlockGradationRGBCC, ModuleEC;
    public bool ScanningRateSupported, LEDBrightnessSettingSupported, BlockRGBCCSupported, CabinetRGBCCSupported,
        BlockGradationRGBCCSupported, MultipleEdgeCorrectionSupported, PartialCabinetUpdateSupported, LODSupported,
        VideoPhaseOffsetSupported, FrameRateMultiplicationSupported, VPHDRModeSupported, LargeModuleInfoSupported,
        LEDBrightnessFeatureSupported, LowLevelCalibrationSupported, PixelCopySupported;
    public byte[] cabinetModulePowerStatus;
    public ManagedCabinetMonitoringStatus cabinetMonitoringStatus;
    public ManagedDisplayHealthStatus displayHealthStatus;

    public ManagedCabinetData()
    {
        cabinetModulePowerStatus = new byte[0];
        cabinetMonitoringStatus = new ManagedCabinetMonitoringStatus();
        displayHealthStatus = new ManagedDisplayHealthStatus();
    }
}

public class ManagedConnectionDataDB
{
    public string IPAddress, IPAddressParent, ConnectionName, ModelType, MACId, PIN, GroupName, Location;
    public int CabinetCount, PortIndex;
    public bool IsMultipleABL, IsAutoBrightness;
}

public class ManagedAutoBrightnessData
{
    public int m_L1, m_L2, m_L3, m_L4, m_L5, m_L6, m_L7, m_L8, m_L9, m_L10;
}

// One entry per module: index = module id - 1.
public class ManagedModuleCalibrationData
{
    public int[] m_nModuleRR = new int[48], m_nModuleRG = new int[48], m_nModuleRB = new int[48],
        m_nModuleGR = new int[48], m_nModuleGG = new int[48], m_nModuleGB = new int[48],
        m_nModuleBR = new int[48], m_nModuleBG = new int[48], m_nModuleBB = new int[48],
        m_nModuleECTop = new int[48], m_nModuleECLeft = new int[48], m_nModuleECBottom = new int[48], m_nModuleECRight = new int[48];
}

// A cabinet group of a send box, as the connection dialogs describe it.
public class ManagedCGConnectionData
{
    public string Name, IPAddress, IGIPAddress;
    public int PortIndex, CabinetCount;

    public ManagedCGConnectionData(string name, string ipAddress, string igIPAddress, int portIndex, int cabinetCount, bool automatic)
    {
        Name = name;
        IPAddress = ipAddress;
        IGIPAddress = igIPAddress;
        PortIndex = portIndex;
        CabinetCount = cabinetCount;
    }

    [JsonConstructor]
    private ManagedCGConnectionData()
    {
    }
}

// A cabinet group with one cabinet count per zone (pillar).
public class ManagedCGConnectionDataEx
{
    public string Name, IPAddress, PIN;
    public int PortIndex, PathType, RedunPortIndex;
    public List<int> CabinetCounts;

    public ManagedCGConnectionDataEx(string name, string ipAddress, string pin, int portIndex, int pathType, int redunPortIndex, List<int> cabinetCounts, List<bool> automatics)
    {
        Name = name;
        IPAddress = ipAddress;
        PIN = pin;
        PortIndex = portIndex;
        PathType = pathType;
        RedunPortIndex = redunPortIndex;
        CabinetCounts = cabinetCounts;
    }

    [JsonConstructor]
    private ManagedCGConnectionDataEx()
    {
    }
}
