/*
 * Numbers the display calibration command codes. Each value is set explicitly and the values are
 * not contiguous, so changing a member's number changes the code it stands for.
 */
using System;

namespace LEDDisplayManagement.Calibration
{
    public enum LEDCommands
    {
        // Basic Settings and Calibration Action
        InitializeDisplay = 0,
        /// <summary>
        /// The gaps at 1, 2, 0x22, 0x23, 0x27, 0x2b, 0x2d and 0x2f have no member.
        /// </summary>
        KillDisplay = 3,
        SetDisplaySection = 0x20,
        SetDisplaySectionRGB = 0x21,
        WriteCoefficientsToVideoController = 0x24,
        WriteCoefficientsToFlashNotification = 0x25,
        WriteSerialNumber = 0x26,
        WriteCorrectionDate = 0x28,
        WriteTargetInformation = 0x29,
        SendScreenInformation = 0x2a,
        SetDotCorrectionData = 0x2c,
        SetFullSignDotCorrectionData = 0x2e,
        SetupSections = 0x30,
        SetCorrectionMethod = 0x31,
        VersionCheck = 0x32,
        SetDotCorrectionDataWithGear = 0x33,
        FirstTimeIterationSeparator = 0x34,
    }
}
