public class ManagedIGCardData
{
    public int PortIndex;
    public int SetId;
    public bool PowerMode;          //True - premuim power mode,  False- Default Power Mode
    public bool ConnectionStatus;           // Not Connected - False, Connected - True
    public string Name;
    public string PIN;
    public string IPAddress;
    public ManagedFWVersionData fwVersionData;
    public int LightSensorLuxValue;   // -2 :Health not supported, -1 : Sensor Value Not Received From SBOX, 0~ 65535 :Valid
    public ManagedDisplayHealthStatus displayHealthStatus;

    public ManagedIGCardData()
    {
        PortIndex = 0;
        SetId = 2;
        ConnectionStatus = false;
        fwVersionData = new ManagedFWVersionData();
        LightSensorLuxValue = -1;
        displayHealthStatus = new ManagedDisplayHealthStatus();
    }
}
