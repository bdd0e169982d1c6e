/// <summary>
/// Pairs an int with a bool for each of four HDMI inputs and for DP.
/// </summary>
public class ManagedHDMIUHDColorData
{
    public int HDMI1;
    public bool HDMI1Val;
    public int HDMI2;
    public bool HDMI2Val;
    public int HDMI3;
    public bool HDMI3Val;
    public int HDMI4;
    public bool HDMI4Val;
    public int DP;
    public bool DPVal;
    public ManagedHDMIUHDColorData()
    {
    }
}
