public class ManagedZoneCardData
{
    public int PortIndex;  // 0 ~ 19
    public int PathType;   //0 - Single Route, 1- Redundant Route
    public int RedunPortIndex;  // -1 : Invalid, 0 ~ 19 - valid
    public int ExtId;
    public int SetId;   // 2 ~ 9
    public int ZoneId;  // -1 : Invalid, 0 ~ 255 - Valid
    public int ModelType;  // 0: iCON Primo, 1: iCON Pro
    public int CabinetCount;   // 0 ~ 255
    public int SOCRunTime; //  0 ~ 3600 Seconds
    public bool ConnectionStatus;  // Not Connected - False, Connected - True

    public int TemperatureCompensationWeight; // -3 ~ 3
    public string Name;   // Null or Empty
    public string PIN;    // "****"
    public string IPAddress;   // "ANA" : for Analog Cards,  "0.0.0.0" For Unresolved IP
    public string RedunIPAddress; // "ANA" : for Analog Cards,  "0.0.0.0" For Unresolved IP
    public string AliveIDRange;  // "" if alive ID Length is " " == 45 (Card Not Connected)     "Humidity 32 ºC" if Alive ID Length is -1 (Humidity is above 100%)  
    public ManagedFWVersionData fwVersionData;
    public int LightSensorLuxValue;   // -2 :Health not supported, -1 : Sensor Value Not Received From SBOX, 0~ 65535 :Valid
    public ManagedDisplayHealthStatus displayHealthStatus;

    public ManagedZoneCardData()
    {
        PortIndex = 0;
        PathType = 0;
        RedunPortIndex = -1;
        ExtId = 0;
        SetId = 2;
        ZoneId = 0;
        ModelType = 0;
        CabinetCount = 0;
        SOCRunTime = 0;
        ConnectionStatus = false;
        fwVersionData = new ManagedFWVersionData();
        LightSensorLuxValue = -1;
        displayHealthStatus = new ManagedDisplayHealthStatus();
    }
}
