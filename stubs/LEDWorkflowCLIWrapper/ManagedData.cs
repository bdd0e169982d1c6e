/*
 * Stands in for the firmware-version and display-health data classes of the LED workflow wrapper
 * assembly (filled by the native library from controller replies, which are not available here).
 */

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
