/*
 * Stands in for the enumerations of the LED workflow wrapper assembly: the module, block and
 * command codes the application passes to the wrapper. Only the names the application uses are
 * declared. Module and block ids carry their number as value (module n = n, block n = n, none = 0);
 * the command codes are the wrapper's own and only need to be distinct.
 */

public enum ManagedModuleID
{
    M00 = 0,
    MODULE_NONE = 0,
    BLOCK_MODULE_ID_00 = 0,
    M01 = 1,
    M02 = 2,
    M03 = 3,
    M04 = 4,
    M05 = 5,
    M06 = 6,
    M07 = 7,
    M08 = 8,
    M09 = 9,
    M10 = 10,
    M11 = 11,
    M12 = 12,
    M13 = 13,
    M14 = 14,
    M15 = 15,
    M16 = 16,
    M17 = 17,
    M18 = 18,
    M19 = 19,
    M20 = 20,
    M21 = 21,
    M22 = 22,
    M23 = 23,
    M24 = 24,
    M25 = 25,
    M26 = 26,
    M27 = 27,
    M28 = 28,
    M29 = 29,
    M30 = 30,
    M31 = 31,
    M32 = 32,
    M33 = 33,
    M34 = 34,
    M35 = 35,
    M36 = 36,
    M37 = 37,
    M38 = 38,
    M39 = 39,
    M40 = 40,
    M41 = 41,
    M42 = 42,
    M43 = 43,
    M44 = 44,
    M45 = 45,
    M46 = 46,
    M47 = 47,
    M48 = 48,
    MODULE_01 = 1,
    MODULE_02 = 2,
    MODULE_03 = 3,
    MODULE_04 = 4,
    MODULE_05 = 5,
    MODULE_06 = 6,
    MODULE_07 = 7,
    MODULE_08 = 8,
    MODULE_09 = 9,
    MODULE_10 = 10,
    MODULE_11 = 11,
    MODULE_12 = 12,
    MODULE_13 = 13,
    MODULE_14 = 14,
    MODULE_15 = 15,
    MODULE_16 = 16,
    MODULE_17 = 17,
    MODULE_18 = 18,
    MODULE_19 = 19,
    MODULE_20 = 20,
    MODULE_21 = 21,
    MODULE_22 = 22,
    MODULE_23 = 23,
    MODULE_24 = 24,
    MODULE_25 = 25,
    MODULE_26 = 26,
    MODULE_27 = 27,
    MODULE_28 = 28,
    MODULE_29 = 29,
    MODULE_30 = 30,
    MODULE_31 = 31,
    MODULE_32 = 32,
    MODULE_33 = 33,
    MODULE_34 = 34,
    MODULE_35 = 35,
    MODULE_36 = 36,
    MODULE_37 = 37,
    MODULE_38 = 38,
    MODULE_39 = 39,
    MODULE_40 = 40,
    MODULE_41 = 41,
    MODULE_42 = 42,
    MODULE_43 = 43,
    MODULE_44 = 44,
    MODULE_45 = 45,
    MODULE_46 = 46,
    MODULE_47 = 47,
    MODULE_48 = 48,
    ModuleCabinet = 0xFF
}

public enum ManagedBlockID
{
    BlockIDNone = 0,
    BlockID1 = 1,
    BlockID2 = 2,
    BlockID3 = 3,
    BlockID4 = 4,
    BlockID5 = 5,
    BlockID6 = 6,
    BlockID7 = 7,
    BlockID8 = 8,
    BlockID9 = 9,
    BlockID10 = 10,
    BlockID11 = 11,
    BlockID12 = 12
}

public enum ManagedCabinetSettingCommand
{
    BlockGradationRGBCoefficientCorrectionTurnOnOff,
    CTRL_CONFIG,
    CabinetBlockRGBCC_GetSwitch,
    DEVICE_GAMMA_COPY,
    DITHER_PATTERN,
    FPGA_SCAN_ORDER,
    FRAME_RATE_MULTIPLICATION,
    GetBlockGradationRGBCC,
    GetBlockRGBCC,
    GetCabinetRGBCC,
    GetCabinetRGBCCOnOff,
    GetDynamicPeaking,
    GetModuleECCC,
    GetModuleRGBCC,
    MCSC_GET_LOG_INFO,
    MCSC_SET_BWCC,
    MCSC_SET_PMCC,
    MCSC_SET_PWCC,
    ManagedCabinetSettingCommand_Pillar,
    ManagedCabinetSettingCommand_PillarCheck,
    ManagedCabinetSettingCommand_PillarRestart,
    ModuleEdgeCorrectionTurnOnOff,
    ModuleRGBCoefficientCorrectionTurnOnOff,
    POWER_MODE,
    SetCabinetBlockGradationRGBCC,
    SetCabinetCalibrationRefresh,
    SetCabinetEdgeCorrection,
    SetCabinetRGBCC,
    SetCabinetRefresh,
    TEMPERATURE_COMPENSATION_WEIGHT,
    VIDEO_PHASEOFFSET,
    VideoPath,
    eSET_ENGINEERING_PARAMETERS,
    eSET_GAMUT,
    eSET_INPUT_SOURCE,
    eSET_OSD,
    eSET_PREVIOUS_BACKLIGHT,
    eSET_PWM,
    eSET_VIDEO_PHASE_NVM
}

public enum ManagedCalibrationSettingCommand
{
    BlockGradationRGB,
    BlockRGB,
    CALIBRATION_PRV_APPLY_ALL_COMMAND,
    CALIBRATION_PRV_APPLY_COMMAND,
    CALIBRATION_PRV_APPLY_RESET_COMMAND,
    CALIBRATION_PRV_IMPORT_COMMAND,
    CALIBRATION_PRV_RESET_ALL_COMMAND,
    CALIBRATION_PRV_SHOT_COMMAND,
    CMD_TYPE_EC_TEST,
    CabinetCalibration_BlockGain,
    CabinetCalibration_BlockGain_Reset,
    CabinetCalibration_BlockGain_ResetAll,
    CabinetRGB,
    ModuleECMSB,
    ModuleRGB,
    ResetAllColorCoefficientCorrection,
    ResetAllEdgeCorrection,
    ResetModuleColorCoefficientCorrection,
    ResetModuleEdgeCorrection,
    SetModuleIndividualEdgeCorrection,
    SetModuleIndividualRGB,
    ColorCoeSetCommand,
    ColorCoeRestoreCommand
}

// Cabinet colour-coefficient commands, sent as (ManagedCalibrationSettingCommand)ExecCommand.X.
public enum ExecCommand
{
    ColorCoeSetCommand = (int)ManagedCalibrationSettingCommand.ColorCoeSetCommand,
    ColorCoeRestoreCommand = (int)ManagedCalibrationSettingCommand.ColorCoeRestoreCommand
}

public enum ManagedSystemSettingCommand
{
    CMD_SSSET_TEST_PATTERN,
    CONTROL_SYSTEM_CONTROL_SBOX_AUTO_POWER_OFF,
    CONTROL_SYSTEM_CONTROL_SBOX_AUTO_POWER_ON,
    CONTROL_SYSTEM_CONTROL_SBOX_NETWORK_STANDBY,
    CONTROL_SYSTEM_CONTROL_SBOX_STANDBY_CONTROL,
    Controll_SYSTEM_CONTROL_SBOX_ADAPTIVE_PICTURE_MODE,
    Controll_SYSTEM_CONTROL_SBOX_DICOM_SIMULATION_MODE,
    Controll_SYSTEM_CONTROL_SBOX_DIRECTOR_MODE,
    FREEZE,
    ManagedCmdSetHSMInfoProcessingPath,
    SCREEN_MUTE,
    SERIES2_SYSTEM_SETTING_CMD_AGINGTEST,
    SET_ECO_SENSOR,
    SET_MINIMUM_BRIGHTNESS_ONOFF,
    SS_CMD_SCREENBLANK_ONOFF,
    ScreenOffSchedule,
    ScreenOffScheduleTime,
    eMPCMD_CMDSET_SYSTEM_QUERY_SENSOR_POLICY_RESP
}

public enum ManagedPictureSettingCommand
{
    BRIGHTNESS,
    COLOR,
    COLOR_TONE,
    CONTRAST,
    CONTROL_PICTURE_CONTROL_SBOX_FRAMERATE_MULTIPLICATION,
    MODE,
    ManagedCmdHDRToneMapping,
    ManagedCmdShadowDetail,
    ManagedCmdSyncMultiplier,
    SHARPNESS,
    SRGB_COLOR_TEMPERATURE,
    SRGB_GAMMA,
    SRGB_GAMMA_MODE,
    TINT,
    ePictureSettingCommand_ColorSpaceOption,
    eSET_PICTURESETTING_BACKLIGHT
}

public enum ManagedDimmingSettingCommand
{
    BRIGHTNESS_OUTPUT,
    CURRENT_BRIGHTNESS,
    DIMMING_MODE,
    LUMEN,
    RAMPING,
    RAMP_TIME,
    SAVE_TO_DISK
}

// Row of the module colour matrix a value triple belongs to (0 = R row, 1 = G row, 2 = B row).
public enum ManagedModuleRGBIndex
{
    SM1StandardRGB,
    SM2HighBrightRGB,
    SM3LowBrightRGB
}

public enum ManagedColorSpaceCustomSetting
{
    eColorSpaceCustomSetting_ColorSpaceColor,
    eColorSpaceCustomSetting_RedDelta,
    eColorSpaceCustomSetting_GreenDelta,
    eColorSpaceCustomSetting_BlueDelta,
    eColorSpaceCustomSetting_Reset
}

public enum ManagedColorSpaceType
{
    eManagedColorSpaceType_EDID
}

public enum ManagedMonitorSettingCommand
{
    INPUT_SOURCE,
    MENU_SIZE
}

public enum ManagedFileSettingCommand
{
    ManagedCmdSetDeleteFile
}

namespace LEDWorkflowCLIWrapper
{
    /// <summary>
    /// Outcome of a calibration import.
    /// </summary>
    public enum Action
    {
        OkCalibrationImportedOk,
        OkCalibrationImportedFailed,
        KoCalibrationImportedFailed
    }
}
